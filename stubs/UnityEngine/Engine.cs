// Stand-in for the Unity player loop: frames, time, input, contacts and scene loads, driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// What the host does: each Step runs one frame of 1/60 s.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyed = new List<Object>();
        internal static int pendingScene = -1;

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Time.Advance();
                Input.NextFrame();
                MonoBehaviour[] behaviours = Behaviours();
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (Running(behaviour) && !behaviour.started)
                    {
                        Start(behaviour);
                    }
                }
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (Running(behaviour))
                    {
                        Call(behaviour, "Update");
                    }
                }
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    RunInvokes(behaviour);
                    foreach (KeyValuePair<IEnumerator, double> routine in new List<KeyValuePair<IEnumerator, double>>(behaviour.coroutines))
                    {
                        // A coroutine on an inactive object waits here and resumes once the object
                        // is active again; Unity stops such coroutines for good when the object is
                        // deactivated.
                        if (routine.Value <= Time.now && behaviour.gameObject.activeInHierarchy)
                        {
                            Resume(behaviour, routine.Key);
                        }
                    }
                }
                EndFrame();
            }
        }

        internal static void Start(MonoBehaviour behaviour)
        {
            behaviour.started = true;
            Call(behaviour, "Start");
        }

        /// <summary>
        /// Calls the named method, private ones too, passing value where it takes one argument.
        /// </summary>
        internal static void Call(Component target, string methodName, object value = null)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        internal static void Resume(MonoBehaviour behaviour, IEnumerator routine)
        {
            if (!routine.MoveNext())
            {
                behaviour.coroutines.Remove(routine);
                return;
            }
            // Any yielded value other than WaitForSeconds, including a nested coroutine, counts as
            // one step. Because the wait uses scaled time, a plain yield does not resume while
            // timeScale is 0, whereas Unity resumes it on the next frame.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            // A plain yield waits for the next frame.
            behaviour.coroutines[routine] = Time.now + (wait == null ? 1e-9 : wait.seconds);
        }

        static bool Running(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static MonoBehaviour[] Behaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component component in go.components)
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        behaviours.Add(behaviour);
                    }
                }
            }
            return behaviours.ToArray();
        }

        static void RunInvokes(MonoBehaviour behaviour)
        {
            foreach (KeyValuePair<string, double> invoke in behaviour.invokes.ToArray())
            {
                if (invoke.Value <= Time.now)
                {
                    behaviour.invokes.Remove(invoke);
                    Call(behaviour, invoke.Key);
                }
            }
        }

        static void EndFrame()
        {
            foreach (Object obj in destroyed.ToArray())
            {
                if (obj is GameObject go)
                {
                    Remove(go);
                }
                else if (obj is Component component)
                {
                    component.gameObject.components.Remove(component);
                }
            }
            destroyed.Clear();
            if (pendingScene >= 0)
            {
                int scene = pendingScene;
                pendingScene = -1;
                foreach (GameObject go in objects.ToArray())
                {
                    Remove(go);
                }
                SceneManager.Loaded(scene);
            }
        }

        /// <summary>
        /// The object and its children leave the list without any call to OnDisable or OnDestroy,
        /// which Unity sends to the scripts of destroyed active objects.
        /// </summary>
        static void Remove(GameObject go)
        {
            foreach (Transform child in go.transform)
            {
                Remove(child.gameObject);
            }
            go.transform.SetParent(null);
            objects.Remove(go);
        }
    }

    /// <summary>
    /// Scaled time: waits and Invoke stop while timeScale is 0.
    /// </summary>
    public static class Time
    {
        internal static double now;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;

        public static float time
        {
            get { return (float)now; }
        }

        public static float deltaTime { get; private set; }

        internal static void Advance()
        {
            // Every frame is a fixed 1/60 s times timeScale; Unity takes deltaTime from the
            // measured frame time.
            deltaTime = timeScale / 60f;
            now += deltaTime;
        }
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3], wasHeld = new bool[3], down = new bool[3];
        static List<KeyCode> pressed = new List<KeyCode>(), keysDown = new List<KeyCode>();

        public static bool GetMouseButton(int button)
        {
            return held[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return down[button];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>
        /// Host: holds or releases a button; it is down on the first frame held.
        /// </summary>
        public static void SetMouseButton(int button, bool isHeld)
        {
            held[button] = isHeld;
        }

        /// <summary>
        /// Host: the key is down for the next frame only.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        internal static void NextFrame()
        {
            for (int i = 0; i < held.Length; i++)
            {
                down[i] = held[i] && !wasHeld[i];
                wasHeld[i] = held[i];
            }
            keysDown = pressed;
            pressed = new List<KeyCode>();
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Host: reports what the physics engine reports when the mover's collider meets the other's.
        /// </summary>
        public static void Contact(GameObject mover, GameObject other)
        {
            Collider moverCollider = mover.GetComponent<Collider>(), otherCollider = other.GetComponent<Collider>();
            if (!moverCollider.enabled || !otherCollider.enabled)
            {
                return;
            }
            // Only the mover's scripts receive the contact; Unity sends the message to the scripts
            // on both objects.
            foreach (Component component in mover.components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    if (!behaviour.started)
                    {
                        Engine.Start(behaviour);
                    }
                    if (moverCollider.isTrigger || otherCollider.isTrigger)
                    {
                        Engine.Call(behaviour, "OnTriggerEnter", otherCollider);
                    }
                    else
                    {
                        Engine.Call(behaviour, "OnCollisionEnter", new Collision(other));
                    }
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return active;
        }

        /// <summary>
        /// At the end of the frame every object goes, then sceneLoaded lets the host build the scene.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }

        internal static void Loaded(int sceneBuildIndex)
        {
            active = new Scene { buildIndex = sceneBuildIndex };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
