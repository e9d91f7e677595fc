// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): kept in a JSON file under Engine.DataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.Headless;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_raw;
        static Dictionary<string, object> s_values;

        static string FilePath => Path.Combine(Engine.DataPath, "playerprefs.json");

        internal static void ResetCache() { s_values = null; }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = new Dictionary<string, object>();
                try
                {
                    if (File.Exists(FilePath))
                    {
                        s_raw = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath));
                        foreach (var kv in s_raw)
                        {
                            var o = kv.Value;
                            if (o.ValueKind != JsonValueKind.Object || !o.TryGetProperty("t", out var t) || !o.TryGetProperty("v", out var v)) continue;
                            switch (t.GetString())
                            {
                                case "i": s_values[kv.Key] = v.GetInt32(); break;
                                case "f": s_values[kv.Key] = v.GetSingle(); break;
                                default: s_values[kv.Key] = v.GetString(); break;
                            }
                        }
                    }
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message); }
                return s_values;
            }
        }

        /// <summary>
        /// Each setter and DeleteAll write the file at once, whereas Unity keeps changes in memory
        /// until Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            var o = new Dictionary<string, object>();
            foreach (var kv in Values)
                o[kv.Key] = new Dictionary<string, object> { ["t"] = kv.Value is int ? "i" : kv.Value is float ? "f" : "s", ["v"] = kv.Value };
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonSerializer.Serialize(o));
            }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not write " + FilePath + ": " + e.Message); }
        }
    }
}
