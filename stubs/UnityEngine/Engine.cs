// Stand-in for the Unity engine: time, input, screen, application, log, PlayerPrefs, camera, layers,
// coroutine waits and Social, as far as the game's scripts use them.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        internal static double scaledTime;
        internal static double realTime;

        public static float timeScale = 1f;
        public static float time { get { return (float)scaledTime; } }
        /// <summary>
        /// Unity multiplies the step by timeScale; here any positive scale gives the same full
        /// step, and zero or below gives 0.
        /// </summary>
        public static float deltaTime { get { return timeScale > 0f ? PlayerLoop.StepSeconds : 0f; } }
        public static float realtimeSinceStartup { get { return (float)realTime; } }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    // Set by the player's typed input.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseButton;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>
        /// Only button 0 can read as pressed here, whereas Unity reports buttons 1 and 2 too.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseButton; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
    }

    public static class Screen
    {
        public static int sleepTimeout;
        /// <summary>
        /// Empty here, while Unity changes the resolution.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static bool quitRequested;

        public static void Quit() { quitRequested = true; }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    // Kept in memory; read from and written to a file when the player is given one.
    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();
        static string filePath;
        static bool dirty;

        public static void Open(string path)
        {
            filePath = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int split = line.LastIndexOf('=');
                if (split > 0) values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            dirty = true;
        }

        public static void Save()
        {
            if (!dirty || filePath == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(filePath, lines);
            dirty = false;
        }
    }

    // Maps screen to world 1:1.
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                // Unity returns the enabled camera tagged MainCamera; this returns the first
                // active scene object with any Camera and ignores tags.
                foreach (GameObject go in PlayerLoop.SceneObjects)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && go.activeInHierarchy) return camera;
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "UI", 5 } };

        public static void SetLayerName(int layer, string name) { layers[name] = layer; }

        public static int NameToLayer(string layerName)
        {
            int layer;
            return layers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal double resumeAt;
        internal long resumeStep;
        internal bool done;
        internal string methodName;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class Social
    {
        public static ISocialPlatform Active = new LocalPlatform();
        public static ILocalUser localUser { get { return Active.localUser; } }

        class LocalPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser { get { return this; } }
            public bool authenticated { get { return false; } }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
    }
}
