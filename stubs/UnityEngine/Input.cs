// A stand-in for the Unity engine: input, time, random numbers and quitting, only the members the
// game's scripts call. The engine's own part (Engine.cs) feeds them.
using System.Collections.Generic;

namespace UnityEngine {
    public enum KeyCode {
        Space,
        W,
        A,
        S,
        D,
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow,
        Escape
    }

    public static class Input {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool clicked;

        public static bool GetKeyDown(KeyCode key) {
            return keysDown.Contains(key);
        }

        /// <summary>
        /// Only the left button (0) is ever pressed here.
        /// </summary>
        public static bool GetMouseButtonDown(int button) {
            return button == 0 && clicked;
        }
    }

    public static class Time {
        internal static double now;

        public static float time {
            get { return (float)now; }
        }
    }

    public static class Random {
        internal static System.Random generator = new System.Random();

        /// <summary>
        /// The upper bound is left out, as Unity does for whole numbers.
        /// </summary>
        public static int Range(int min, int max) {
            return generator.Next(min, max);
        }
    }

    public static class Application {
        internal static bool quitCalled;

        public static void Quit() {
            quitCalled = true;
        }
    }
}
