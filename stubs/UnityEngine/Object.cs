// A stand-in for the Unity engine: the scene objects and their components, only the members the
// game's scripts call, with Unity's behaviour for them.
using System.Collections.Generic;

namespace UnityEngine {
    public class Object {
        public string name;

        /// <summary>
        /// Clones a GameObject into the scene: name + "(Clone)", tag, scale, and each component as
        /// a shallow copy of its fields, now belonging to the clone and not yet started.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            GameObject source = (GameObject)original;
            GameObject clone = new GameObject(source.name + "(Clone)");
            clone.tag = source.tag;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components) {
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                if (copy is MonoBehaviour behaviour) {
                    behaviour.started = false;
                }
                clone.components.Add(copy);
            }
            return clone;
        }

        /// <summary>
        /// The GameObject and its children leave the scene at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) {
            if (obj is GameObject gameObject) {
                Engine.destroyed.Add(gameObject);
            }
        }
    }

    public class GameObject : Object {
        public Transform transform;
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();

        /// <summary>
        /// A new object joins the scene, as in Unity.
        /// </summary>
        public GameObject(string name) {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            Engine.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component {
            foreach (Component component in components) {
                if (component is T found) {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds a live scene object only, never a prefab.
        /// </summary>
        public static GameObject Find(string name) {
            foreach (GameObject gameObject in Engine.scene) {
                if (gameObject.name == name) {
                    return gameObject;
                }
            }
            return null;
        }
    }

    public class Component : Object {
        public GameObject gameObject;

        public Transform transform {
            get { return gameObject.transform; }
        }

        public string tag {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>() where T : Component {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component {
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;
    }

    public class Transform : Component {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        /// <summary>
        /// Groups objects only: nothing moves with its parent in this game.
        /// </summary>
        public Transform parent {
            get { return parentTransform; }
            set {
                if (parentTransform != null) {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null) {
                    value.children.Add(this);
                }
            }
        }

        public int childCount {
            get { return children.Count; }
        }

        /// <summary>
        /// Moves along the object's own axes.
        /// </summary>
        public void Translate(Vector3 translation) {
            position = position + rotation * translation;
        }

        /// <summary>
        /// Turns by Euler angles in degrees about the object's own axes.
        /// </summary>
        public void Rotate(Vector3 eulers) {
            rotation = (rotation * Quaternion.Euler(eulers)).normalized;
        }
    }

    public class Renderer : Component {
        public bool enabled = true;
        public Material material;
    }

    /// <summary>
    /// A blank placeholder: nothing is drawn here, so a material is only its name.
    /// </summary>
    public class Material : Object {
        public Material(string name) {
            this.name = name;
        }
    }

    /// <summary>
    /// A box the size of the object's scale, for triggers and clicks.
    /// </summary>
    public class Collider : Component {
    }

    public class Camera : Behaviour {
    }
}
