// Stand-in for the engine's API: PlayerPrefs kept in a JSON file (PlayerPrefs.FilePath), written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unity has no FilePath and keeps prefs in a platform-specific place, such as the registry on
    /// Windows; here they exist only in this process and in the chosen file.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string filePath;

        /// <summary>The save file. Setting it loads that file (empty when absent); null keeps the values in memory only.</summary>
        public static string FilePath
        {
            get { return filePath; }
            set { filePath = value; Load(); }
        }

        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static void SetString(string key, string value) { values[key] = value ?? ""; Save(); }

        public static void Save()
        {
            if (string.IsNullOrEmpty(filePath)) return;
            string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
            Directory.CreateDirectory(dir);
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                {
                    w.WriteStartObject();
                    foreach (var kv in values)
                    {
                        w.WriteStartObject(kv.Key);
                        if (kv.Value is int) w.WriteNumber("int", (int)kv.Value);
                        else w.WriteString("string", (string)kv.Value);
                        w.WriteEndObject();
                    }
                    w.WriteEndObject();
                }
                File.WriteAllBytes(filePath, stream.ToArray());
            }
        }

        static void Load()
        {
            values.Clear();
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath)) return;
            string text = File.ReadAllText(filePath);
            if (text.Trim().Length == 0) return;
            using (var doc = JsonDocument.Parse(text))
                foreach (var p in doc.RootElement.EnumerateObject())
                    foreach (var v in p.Value.EnumerateObject())
                    {
                        if (v.Name == "int") values[p.Name] = v.Value.GetInt32();
                        else values[p.Name] = v.Value.GetString();
                    }
        }
    }
}
