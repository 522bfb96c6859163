// A plain stand-in for the Unity engine (see README.md): time, input, settings and the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;

        public static float time => (float)now;

        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        A = 97,
        D = 100,
        E = 101,
        RightArrow = 275,
        LeftArrow = 276,
        LeftShift = 304,
        LeftControl = 306
    }

    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> before = new HashSet<KeyCode>();

        internal static void Hold(IEnumerable<KeyCode> keys)
        {
            before = held;
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);

        /// <summary>
        /// Gives -1, 0 or 1 at once with no smoothing, where Unity's GetAxis eases toward the
        /// target value over several frames; any axis name other than Horizontal gives 0 here.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            if (axisName != "Horizontal")
            {
                return 0;
            }
            return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Application
    {
        /// <summary>
        /// Only sets Engine.quitRequested, unlike Unity, where Quit closes the running player.
        /// </summary>
        public static void Quit() => Engine.quitRequested = true;
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);

        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);

        /// <summary>
        /// Draws nothing in this stub; Unity draws the ray as a line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default)
        {
        }
    }

    /// <summary>Kept in memory, and in a plain file (key, type, value a line) when the host names one.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string file;

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetFloat(string key, float value) => Set(key, value);

        private static void Set(string key, object value)
        {
            values[key] = value;
            if (file != null)
            {
                File.WriteAllLines(file, values.Select(p => string.Join("\t", p.Key, p.Value is int ? "int" : "float", Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
            }
        }

        internal static void Use(string path)
        {
            values.Clear();
            file = path;
            foreach (string[] line in path != null && File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')) : new string[0][])
            {
                values[line[0]] = line[1] == "int" ? int.Parse(line[2]) : (object)float.Parse(line[2], CultureInfo.InvariantCulture);
            }
        }
    }
}
