// Stand-in for UnityEngine platform services: Application, PlayerPrefs (a file in persistentDataPath),
// Resources (the game's Resources folder and host-made prefabs), Debug, Screen, QualitySettings, AudioListener.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        /// <summary>The save folder (the host sets it). PlayerPrefs lives in a file there.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "persistent");
        /// <summary>Set by Quit(): the host stops.</summary>
        public static bool quitRequested;
        internal static Action s_quitting;
        /// <summary>Raised by Quit() before OnApplicationQuit; Engine.Reset drops its handlers.</summary>
        public static event Action quitting { add { s_quitting += value; } remove { s_quitting -= value; } }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>Settable here so the host can take the machine off line.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>Sets quitRequested, raises quitting, sends OnApplicationQuit to the behaviours of active objects, saves PlayerPrefs.</summary>
        public static void Quit() { Engine.Quit(); }
    }

    /// <summary>Key/value store, written through to "PlayerPrefs.json" in the persistentDataPath it was read from.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> s_data;
        static string s_file;

        static Dictionary<string, object> Data
        {
            get
            {
                if (s_data != null) return s_data;
                s_file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                s_data = new Dictionary<string, object>();
                if (File.Exists(s_file))
                {
                    var raw = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(s_file));
                    foreach (var kv in raw)
                    {
                        string type = kv.Value[0], v = kv.Value[1];
                        if (type == "i") s_data[kv.Key] = int.Parse(v, CultureInfo.InvariantCulture);
                        else s_data[kv.Key] = v;
                    }
                }
                return s_data;
            }
        }

        static void Write()
        {
            var raw = new Dictionary<string, string[]>();
            foreach (var kv in Data)
            {
                if (kv.Value is int i) raw[kv.Key] = new[] { "i", i.ToString(CultureInfo.InvariantCulture) };
                else raw[kv.Key] = new[] { "s", (string)kv.Value };
            }
            Directory.CreateDirectory(Path.GetDirectoryName(s_file));
            string tmp = s_file + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(raw));
            File.Move(tmp, s_file, true);
        }

        /// <summary>
        /// Each SetInt, SetString, DeleteKey and DeleteAll in this stub rewrites the file at once,
        /// whereas Unity keeps changes in memory until Save or quitting.
        /// </summary>
        public static void SetInt(string key, int value) { Data[key] = value; Write(); }
        public static void SetString(string key, string value) { Data[key] = value ?? ""; Write(); }
        public static int GetInt(string key, int defaultValue = 0) { return Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Data.Remove(key)) Write(); }
        public static void DeleteAll() { Data.Clear(); Write(); }
        public static void Save() { if (s_data != null) Write(); }
    }

    public static class Resources
    {
        /// <summary>The folder Load reads.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Set by the host: builds the prefab of that Resources path (objects it creates are assets:
        /// outside the scene, never run). Each path is asked once; Load returns the same object after.</summary>
        public static Func<string, GameObject> PrefabProvider;

        internal static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            if (type == typeof(TextAsset)) return LoadText(path);
            if (type == typeof(Sprite))
            {
                // In this stub any path yields a Sprite, made empty and cached under that path
                // even when no such image exists; Unity's Load returns null for a missing asset.
                if (!s_assets.TryGetValue("sprite:" + path, out Object s))
                    s_assets["sprite:" + path] = s = new Sprite { name = Path.GetFileName(path) };
                return s;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object))
            {
                GameObject go = LoadPrefab(path);
                if (go != null) return type == typeof(GameObject) || type == typeof(Object) ? go : (Object)go.GetComponent(type);
                return type == typeof(Object) ? LoadText(path) : null;
            }
            return null;
        }

        static GameObject LoadPrefab(string path)
        {
            if (s_prefabs.TryGetValue(path, out GameObject go) && go != null) return go;
            if (PrefabProvider == null) return null;
            Engine.s_assetMode++;
            try { go = PrefabProvider(path); }
            finally { Engine.s_assetMode--; }
            if (go != null) s_prefabs[path] = go;
            return go;
        }

        static TextAsset LoadText(string path)
        {
            if (s_assets.TryGetValue("text:" + path, out Object cached)) return (TextAsset)cached;
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            string found = null;
            foreach (string ext in new[] { ".txt", ".xml", ".json", ".bytes", ".csv" })
                if (File.Exists(Path.Combine(dir, name + ext))) { found = Path.Combine(dir, name + ext); break; }
            if (found == null)
                foreach (string f in Directory.GetFiles(dir, name + ".*"))
                    if (!f.EndsWith(".meta")) { found = f; break; }
            if (found == null) return null;
            TextAsset ta = new TextAsset(File.ReadAllBytes(found)) { name = name };
            s_assets["text:" + path] = ta;
            return ta;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Log drops its message in this stub, while Unity prints it to the console and the log;
        /// only warnings, errors and exceptions reach standard error here.
        /// </summary>
        public static void Log(object message) { }
        public static void LogWarning(object message) { Console.Error.WriteLine("[Warning] " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("[Error] " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("[Exception] " + exception); }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        /// <summary>
        /// This stub always reports 1080 x 1920 at 60 Hz, whatever the display; Unity reports the
        /// screen's actual resolution.
        /// </summary>
        public static Resolution currentResolution { get { return new Resolution { width = 1080, height = 1920, refreshRate = 60 }; } }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class QualitySettings
    {
        // The player keeps the chosen level between runs in its PlayerPrefs, as Unity's player does.
        const string LevelKey = "UnityGraphicsQuality";
        public static void SetQualityLevel(int index) { PlayerPrefs.SetInt(LevelKey, index); }
        public static int GetQualityLevel() { return PlayerPrefs.GetInt(LevelKey); }
        public static float resolutionScalingFixedDPIFactor { get; set; } = 1f;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }
}
