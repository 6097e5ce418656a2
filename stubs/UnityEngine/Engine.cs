// Stand-in for Unity 4's player loop (host) and its services: Time, Application, PlayerPrefs, Screen and Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // host: steps one frame over the active objects, as the engine does.
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wakeTime;
            public int frame;
        }

        static readonly List<Routine> routines = new List<Routine>();

        public static void Step(float seconds)
        {
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                // Only Start is called on a new behaviour; Awake and OnEnable never run here,
                // unlike in Unity.
                IEnumerator routine = Call(behaviour, "Start") as IEnumerator;
                if (routine != null)
                    behaviour.StartCoroutine(routine);
            }
            // FixedUpdate runs exactly once per stepped frame with that frame's deltaTime, whereas
            // Unity runs it zero or more times on a fixed timestep.
            Each("FixedUpdate");
            foreach (Rigidbody body in Active<Rigidbody>())
                body.transform.position += body.velocity * Time.deltaTime;
            Each("Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.owner.gameObject.activeInHierarchy)
                    routines.Remove(routine);
                else if (routine.frame < Time.frameCount && Time.time >= routine.wakeTime)
                {
                    routines.Remove(routine);
                    Resume(routine);
                }
            }
            Each("OnGUI");
        }

        internal static IEnumerable<T> Active<T>() where T : Component
        {
            return GameObject.all.ToArray().SelectMany(g => g.allComponents.OfType<T>()).Where(c => c.gameObject.activeInHierarchy);
        }

        static void Each(string methodName)
        {
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => b.started))
                Call(behaviour, methodName);
        }

        internal static object Call(Component target, string methodName, object value = null)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return null;
            return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            Resume(new Routine { owner = owner, body = body });
        }

        static void Resume(Routine routine)
        {
            if (!routine.body.MoveNext())
                return;
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.wakeTime = Time.time + (wait == null ? 0 : wait.seconds);
            routine.frame = Time.frameCount;
            routines.Add(routine);
        }

        internal static void Clear()
        {
            routines.Clear();
        }
    }

    public static class Time
    {
        internal static int frameCount;

        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Application
    {
        public static string loadedLevelName { get; private set; }

        // Building the scene of that name is the host's part.
        public static void LoadLevel(string name)
        {
            foreach (GameObject g in GameObject.all)
                g.destroyed = true;
            GameObject.all.Clear();
            Engine.Clear();
            loadedLevelName = name;
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL " + url);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and only ints are kept, so nothing survives the process,
        /// unlike Unity, which stores them between runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        // host
        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 800;
        public static int height { get; private set; } = 480;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> downFrames = new Dictionary<KeyCode, int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => downFrames.ContainsKey(key);

        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return downFrames.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        public static float GetAxis(string axisName)
        {
            float value;
            // The set value is returned at once, unlike Unity, which smooths keyboard and joystick
            // axes toward it over several frames.
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }

        // host: a key goes down in the next frame stepped.
        public static void SetKey(KeyCode key, bool down)
        {
            if (!down)
                downFrames.Remove(key);
            else if (!downFrames.ContainsKey(key))
                downFrames[key] = Time.frameCount + 1;
        }

        // host
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        // host
        public static void ResetInputAxes()
        {
            downFrames.Clear();
            axes.Clear();
        }
    }
}
