// Stand-in for UnityEngine's Application, Debug, PlayerPrefs and Resources (Unity is not available
// here): logging and OpenURL/Quit print through Engine.Log; PlayerPrefs is a dictionary written
// through to the file at PlayerPrefs.path (memory only when null); Resources.Load returns what the
// driver registered.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        public static void LoadLevel(string name) => SceneManager.LoadScene(name, LoadSceneMode.Single);
        public static void OpenURL(string url) => Engine.Log("OpenURL: " + url);
        public static void Quit()
        {
            Engine.quitRequested = true;
            Engine.Log("Quit");
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Engine.Log("Warning: " + message);
        /// <summary>
        /// Warnings and errors become ordinary log lines marked only by a text prefix, whereas
        /// Unity records them in the console with their own warning and error log types and no
        /// added prefix.
        /// </summary>
        public static void LogError(object message) => Engine.Log("Error: " + message);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static string file;

        // Driver hook: the file the prefs live in (loaded when set); null keeps them in memory.
        public static string path
        {
            get => file;
            set
            {
                file = value;
                prefs.Clear();
                if (file == null || !File.Exists(file)) return;
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string key = Unescape(p[1]);
                    if (p[0] == "i") prefs[key] = int.Parse(p[2], CultureInfo.InvariantCulture);
                    else if (p[0] == "f") prefs[key] = float.Parse(p[2], CultureInfo.InvariantCulture);
                    else prefs[key] = Unescape(p[2]);
                }
            }
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue) => prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue) => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static void DeleteAll() { prefs.Clear(); Save(); }

        static void Set(string key, object value) { prefs[key] = value; Save(); }
        static void Save()
        {
            if (file == null) return;
            var sb = new StringBuilder();
            foreach (var kv in prefs)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string val = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                    : kv.Value is int i ? i.ToString(CultureInfo.InvariantCulture) : Escape((string)kv.Value);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(val).Append('\n');
            }
            File.WriteAllText(file, sb.ToString());
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
        internal static void ResetAll() { file = null; prefs.Clear(); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;
        /// <summary>
        /// The returned operation is already done with progress 1 when it is handed back, whereas
        /// Unity's unloading runs asynchronously and completes on a later frame.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { done = true, progressValue = 1 };

        // Driver hook: what Load answers for that path (GameObjects become assets).
        public static void Register(string path, Object obj)
        {
            if (obj is GameObject go) Engine.MakeAsset(go);
            assets[path] = obj;
        }
        internal static void Clear() => assets.Clear();
    }

    public abstract class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : PropertyAttribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponentAttribute : Attribute
    {
        internal readonly Type type;
        public RequireComponentAttribute(Type requiredComponent) { type = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditModeAttribute : Attribute { }
}
