// Stand-in for UnityEngine.PlayerPrefs: plain, only what the game calls. Values live in memory and Save writes
// them to <Application.persistentDataPath>/PlayerPrefs.json; the file is read on first use.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each value is kept with its kind: "i:", "f:" or "s:" before it.
        static Dictionary<string, string> prefs;
        static string file;

        static Dictionary<string, string> Prefs
        {
            get
            {
                string f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (prefs == null || f != file)
                {
                    file = f;
                    prefs = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(f)) : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        static string Get(string key, string kind)
        {
            return Prefs.TryGetValue(key, out string v) && v.StartsWith(kind) ? v.Substring(2) : null;
        }

        public static void SetInt(string key, int value) { Prefs[key] = "i:" + value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Prefs[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Prefs[key] = "s:" + value; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, "i:");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v = Get(key, "f:");
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, "s:") ?? defaultValue;
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { Prefs.Remove(key); }
        public static void DeleteAll() { Prefs.Clear(); }

        public static void Save()
        {
            File.WriteAllText(file ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(Prefs));
        }

        // Engine.Reset: unsaved values are dropped; the next use reads the file again.
        internal static void Clear()
        {
            prefs = null;
        }
    }
}
