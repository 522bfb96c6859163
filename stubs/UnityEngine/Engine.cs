// A plain stand-in for the Unity engine (see README.md): what the host needs to play the engine's
// part. It registers scene builders, loads scenes and runs frames with keys held.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        internal static double realtime;
        internal static string pendingScene;
        private static double fixedTime;
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static string sceneName { get; private set; }
        public static bool quitRequested;

        /// <summary>Told the name of each scene that loads.</summary>
        public static Action<string> sceneLoaded;

        public static void Register(string name, Action build) => builders[name] = build;

        /// <summary>Keeps PlayerPrefs in this file (null: in memory only), reading what it holds.</summary>
        public static void UsePrefsFile(string path) => PlayerPrefs.Use(path);

        public static void Load(string name)
        {
            if (!builders.TryGetValue(name, out Action build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded: no such scene");
                return;
            }
            objects.Clear();
            coroutines.Clear();
            Physics2D.contacts.Clear();
            sceneName = name;
            build();
            sceneLoaded?.Invoke(name);
        }

        /// <summary>One frame of 0.02 s real time with these keys held.</summary>
        public static void Frame(params KeyCode[] keys)
        {
            frame++;
            realtime += 0.02;
            Input.Hold(keys);
            double scaled = 0.02 * Time.timeScale;
            Time.now += scaled;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                if (Call(behaviour, "Start") is IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            for (fixedTime += scaled; fixedTime >= Time.fixedDeltaTime - 1e-6; fixedTime -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
            }
            Time.deltaTime = (float)scaled;
            Broadcast("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.Ready())
                {
                    coroutine.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
            if (pendingScene != null)
            {
                string next = pendingScene;
                pendingScene = null;
                Load(next);
            }
        }

        /// <summary>Back to a fresh engine with no scene, for tests.</summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            Physics2D.contacts.Clear();
            Physics2D.gravity = new Vector2(0, -9.81f);
            Input.Hold(new KeyCode[0]);
            PlayerPrefs.Use(null);
            Time.now = fixedTime = realtime = frame = 0;
            Time.timeScale = 1;
            Cursor.visible = true;
            pendingScene = sceneName = null;
            quitRequested = false;
            sceneLoaded = null;
        }

        /// <summary>Sends a message to each behaviour of an active object that has a method by that name.</summary>
        internal static void Send(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
            {
                if (target.activeInHierarchy)
                {
                    Call(behaviour, message, argument);
                }
            }
        }

        /// <summary>Calls a method by name, private ones too; an exception is logged, as Unity does.</summary>
        internal static object Call(MonoBehaviour target, string name, params object[] arguments)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                method = methods[(type, name)] = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                return method?.Invoke(target, method.GetParameters().Length == 0 ? null : arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        private static List<MonoBehaviour> Behaviours() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, message);
                }
            }
        }
    }
}
