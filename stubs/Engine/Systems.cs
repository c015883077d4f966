// Stand-in for the engine's services: Time (1/60 s frames scaled by timeScale), Screen (1280 x
// 720), Input (keys and one touch, reported through the mouse calls), Debug, Application (scene
// loads; Quit and OpenURL printed), PlayerPrefs (kept in a file the player names) and Resources
// (what the player registered for a path, or null).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)s_Time; } }
        public static int frameCount { get; private set; }

        internal static void Reset() { s_Time = 0; timeScale = 1f; deltaTime = 0f; frameCount = 0; }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = 1f / 60f * timeScale;
            s_Time += deltaTime;
        }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static ScreenOrientation orientation { get; set; }
    }

    public enum KeyCode { None = 0, Escape = 27, Home = 278 }

    /// <summary>Keys, and one touch reported through the mouse calls (screen points, y up).</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static bool s_TouchDown, s_TouchUp;

        public static Vector3 mousePosition { get; private set; }
        public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.LandscapeLeft; } }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_TouchDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_TouchUp; }

        /// <summary>The device's part: a key goes down or up before the next frame.</summary>
        public static void PressKey(KeyCode key) { s_Held.Add(key); s_Down.Add(key); }
        public static void ReleaseKey(KeyCode key) { s_Held.Remove(key); s_Up.Add(key); }
        public static void TouchDown(float x, float y) { mousePosition = new Vector3(x, y, 0); s_TouchDown = true; }
        public static void TouchUp() { s_TouchUp = true; }

        internal static void EndFrame() { s_Down.Clear(); s_Up.Clear(); s_TouchDown = false; s_TouchUp = false; }
        internal static void Reset() { s_Held.Clear(); EndFrame(); mousePosition = Vector3.zero; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log("[log] " + message); }
        public static void LogError(object message) { Engine.Log("[error] " + message); }
        public static void LogException(Exception e) { Engine.LogException(e); }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Application
    {
        public static void LoadLevel(int index) { Engine.LoadLevel(index); }
        /// <summary>The scene is built at the end of the frame; the operation is done then.</summary>
        public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadLevel(index); }
        public static void Quit() { Engine.Log("[app] Quit"); }
        public static void OpenURL(string url) { Engine.Log("[url] " + url); }
    }

    /// <summary>Saved settings, kept in the file that the player names in <see cref="path"/>.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_Path;

        public static string path
        {
            get { return s_Path; }
            set { s_Path = value; s_Values = null; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, string>();
                if (s_Path != null && File.Exists(s_Path))
                    foreach (string line in File.ReadAllLines(s_Path))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0) s_Values[line.Substring(0, eq)] = line.Substring(eq + 1);
                    }
                return s_Values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v;
            int i;
            return Values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
        }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }

        public static void Save()
        {
            if (s_Path == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in Values) lines.Add(kv.Key + "=" + kv.Value);
            File.WriteAllLines(s_Path, lines);
        }

        /// <summary>Every saved setting, sorted by key (for the player's prefs command).</summary>
        public static SortedDictionary<string, string> All() { return new SortedDictionary<string, string>(Values); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> s_Builders = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        /// <summary>The player's part: what a path holds, built the first time it is loaded.</summary>
        public static void Register(string path, Func<Object> build) { s_Builders[path] = build; s_Loaded.Remove(path); }

        public static Object Load(string path)
        {
            Object asset;
            if (s_Loaded.TryGetValue(path, out asset)) return asset;
            Func<Object> build;
            if (!s_Builders.TryGetValue(path, out build)) return null;
            asset = Engine.BuildAsset(build);
            if (asset != null && asset.name == "") asset.name = path.Substring(path.LastIndexOf('/') + 1);
            s_Loaded[path] = asset;
            return asset;
        }

        internal static void Reset() { s_Builders.Clear(); s_Loaded.Clear(); }
    }

    public static class LayerMask
    {
        /// <summary>The project's layers: the engine's built-in ones and "Particles".</summary>
        static readonly string[] s_Layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Particles" };
        public static int NameToLayer(string layerName) { return Array.IndexOf(s_Layers, layerName); }
    }
}
