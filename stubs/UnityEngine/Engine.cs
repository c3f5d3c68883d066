// A stand-in for the Unity engine: its own part, which the example and the tests drive in place of
// the Unity player. It keeps the scene and runs frames, calling the scripts' messages by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static HashSet<GameObject> destroyed = new HashSet<GameObject>();
        static HashSet<(GameObject, GameObject)> lastOverlaps = new HashSet<(GameObject, GameObject)>();
        static Vector3? click;

        public static IReadOnlyList<GameObject> LiveObjects {
            get { return scene; }
        }

        public static bool QuitCalled {
            get { return Application.quitCalled; }
        }

        /// <summary>
        /// An empty scene at time 0, for a new load.
        /// </summary>
        public static void StartAfresh() {
            scene.Clear();
            destroyed.Clear();
            lastOverlaps.Clear();
            Input.keysDown.Clear();
            click = null;
            Time.now = 0;
            Application.quitCalled = false;
        }

        /// <summary>
        /// Takes the object out of the scene, so that it serves only as a prefab.
        /// </summary>
        public static GameObject KeepOutOfScene(GameObject gameObject) {
            scene.Remove(gameObject);
            return gameObject;
        }

        /// <summary>
        /// The key is down in the next frame.
        /// </summary>
        public static void PressKey(KeyCode key) {
            Input.keysDown.Add(key);
        }

        /// <summary>
        /// The mouse button goes down on the world point (x, y) in the next frame.
        /// </summary>
        public static void Click(float x, float y) {
            click = new Vector3(x, y, 0f);
        }

        public static void RunFrame(float seconds) {
            Time.now += seconds;
            List<GameObject> objects = new List<GameObject>(scene);
            foreach (GameObject gameObject in objects) {
                foreach (MonoBehaviour behaviour in Behaviours(gameObject)) {
                    if (!behaviour.started) {
                        behaviour.started = true;
                        Send(behaviour, "Start");
                    }
                }
            }

            // Triggers: each pair of colliders that overlap now and did not in the last frame.
            List<GameObject> colliders = objects.FindAll(o => o.GetComponent<Collider>() != null);
            HashSet<(GameObject, GameObject)> overlaps = new HashSet<(GameObject, GameObject)>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    GameObject a = colliders[i];
                    GameObject b = colliders[j];
                    float reach = (a.transform.localScale.x + b.transform.localScale.x) / 2f;
                    Vector3 p = a.transform.position;
                    Vector3 q = b.transform.position;
                    if (Math.Abs(p.x - q.x) < reach && Math.Abs(p.y - q.y) < reach && Math.Abs(p.z - q.z) < reach) {
                        overlaps.Add((a, b));
                        if (!lastOverlaps.Contains((a, b))) {
                            SendAll(a, "OnTriggerEnter", b.GetComponent<Collider>());
                            SendAll(b, "OnTriggerEnter", a.GetComponent<Collider>());
                        }
                    }
                }
            }
            lastOverlaps = overlaps;

            // A click goes to the collider whose box holds the point; the nearest centre wins.
            if (click.HasValue) {
                GameObject hit = null;
                float nearest = float.MaxValue;
                foreach (GameObject gameObject in colliders) {
                    Vector3 p = gameObject.transform.position;
                    Vector3 size = gameObject.transform.localScale;
                    float dx = Math.Abs(p.x - click.Value.x);
                    float dy = Math.Abs(p.y - click.Value.y);
                    if (dx <= size.x / 2f && dy <= size.y / 2f && dx * dx + dy * dy < nearest) {
                        nearest = dx * dx + dy * dy;
                        hit = gameObject;
                    }
                }
                Input.clicked = true;
                if (hit != null) {
                    SendAll(hit, "OnMouseDown");
                }
            }

            foreach (GameObject gameObject in objects) {
                foreach (MonoBehaviour behaviour in Behaviours(gameObject)) {
                    if (behaviour.started) {
                        Send(behaviour, "Update");
                    }
                }
            }

            foreach (GameObject gameObject in destroyed) {
                Remove(gameObject.transform);
            }
            destroyed.Clear();
            Input.keysDown.Clear();
            Input.clicked = false;
            click = null;
        }

        /// <summary>
        /// The object and its children leave the scene, and it leaves its parent's count.
        /// </summary>
        static void Remove(Transform transform) {
            scene.Remove(transform.gameObject);
            foreach (Transform child in transform.children.ToArray()) {
                Remove(child);
            }
            transform.parent = null;
        }

        static List<MonoBehaviour> Behaviours(GameObject gameObject) {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (Component component in gameObject.components) {
                if (component is MonoBehaviour behaviour) {
                    behaviours.Add(behaviour);
                }
            }
            return behaviours;
        }

        static void SendAll(GameObject gameObject, string message, params object[] args) {
            foreach (MonoBehaviour behaviour in Behaviours(gameObject)) {
                Send(behaviour, message, args);
            }
        }

        /// <summary>
        /// Calls the script's method of that name, if it has one; what it throws is not caught.
        /// </summary>
        static void Send(MonoBehaviour behaviour, string message, params object[] args) {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) {
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
            }
        }
    }
}
