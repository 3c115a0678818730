// Stand-in for Unity's services: Debug, Time, Application, Screen, Cursor, QualitySettings,
// PlayerPrefs (a plain text file in the working directory), Resources and audio (blank clips whose
// sources record what they play), TextAsset and LayerMask.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Always the fixed step here, unlike Unity, where deltaTime is the measured time of the
        /// last frame.
        /// </summary>
        public static float deltaTime => fixedDeltaTime;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = string.Empty;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// The working directory here, unlike Unity, where dataPath points into the game's own data
        /// folder.
        /// </summary>
        public static string dataPath => Path.GetFullPath(".");
        public static void LoadLevel(string name) => Engine.pendingLoad = name;
        public static void LoadLevel(int index) => Engine.pendingLoad = index;
        public static void Quit() { Engine.QuitRequested = true; PlayerPrefs.Save(); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
    }

    /// <summary>Kept in playerprefs.txt in the working directory: read at start, written by Save().</summary>
    public static class PlayerPrefs
    {
        public static string FilePath = "playerprefs.txt";
        static Dictionary<string, object> prefs;

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length < 3) continue;
                        prefs[p[0]] = p[1] == "i" ? int.Parse(p[2]) : p[1] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
                    }
                return prefs;
            }
        }

        /// <summary>Drops what was read, so the file is read again (a new run).</summary>
        public static void Reload() => prefs = null;

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) => Prefs.Remove(key);
        public static int GetInt(string key, int def = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : def;
        public static float GetFloat(string key, float def = 0) => Prefs.TryGetValue(key, out object v) && v is float f ? f : def;
        public static string GetString(string key, string def = "") => Prefs.TryGetValue(key, out object v) && v is string s ? s : def;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void SetString(string key, string value) => Prefs[key] = value;

        public static void Save()
        {
            if (prefs == null) return;
            File.WriteAllLines(FilePath, prefs.OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv =>
                kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }
    }

    /// <summary>Missing sound: Load gives a blank clip of that name.</summary>
    public static class Resources
    {
        /// <summary>
        /// Any path, found or not, gives a new AudioClip here, unlike Unity, which loads the asset
        /// at that path and gives null where there is none.
        /// </summary>
        public static Object Load(string path) => new AudioClip { name = path };
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool isPlaying { get; private set; }
        /// <summary>The last clip played as a one-shot, for the screen.</summary>
        public string lastShot { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where it turns false by itself when the
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip c) => lastShot = c?.name;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }
}
