// A stand-in for the Unity engine: a UI text only holds its string; nothing is drawn here.
namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text;
    }
}
