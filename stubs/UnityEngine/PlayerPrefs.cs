// Stand-in for UnityEngine's PlayerPrefs (Unity engine): int/float/string values kept in a JSON file
// (<Application.persistentDataPath>/PlayerPrefs.json), written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        /// <summary>
        /// Unity keeps prefs in a platform store such as the registry or a plist; this stub uses
        /// one JSON file under persistentDataPath.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        /// <summary>Drops the cache and reads the file at the current place.</summary>
        internal static void Reload()
        {
            s_Values = new Dictionary<string, object>();
            string f = FilePath;
            if (!File.Exists(f)) return;
            try
            {
                var root = JsonNode.Parse(File.ReadAllText(f)) as JsonObject;
                if (root == null) return;
                foreach (var kv in root)
                {
                    if (!(kv.Value is JsonObject o)) continue;
                    if (o.TryGetPropertyValue("int", out var i) && i != null) s_Values[kv.Key] = i.GetValue<int>();
                    else if (o.TryGetPropertyValue("float", out var fl) && fl != null) s_Values[kv.Key] = fl.GetValue<float>();
                    else if (o.TryGetPropertyValue("string", out var s)) s_Values[kv.Key] = s?.GetValue<string>() ?? "";
                }
            }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + f + ": " + e.Message); }
        }
        static Dictionary<string, object> Values { get { if (s_Values == null) Reload(); return s_Values; } }

        public static void Save()
        {
            var root = new JsonObject();
            foreach (var kv in Values)
            {
                var o = new JsonObject();
                switch (kv.Value)
                {
                    case int i: o["int"] = i; break;
                    case float fl: o["float"] = fl; break;
                    default: o["string"] = (string)kv.Value; break;
                }
                root[kv.Key] = o;
            }
            string f = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(f));
            File.WriteAllText(f, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>
        /// Each set rewrites the whole file at once, unlike Unity, which holds changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
    }
}
