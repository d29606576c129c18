// Stand-in for UnityEngine's PlayerPrefs (Unity does not run here): keys in memory, Save writes them to a file under Application.persistentDataPath, read back at first use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static bool loaded;

        static PlayerPrefs()
        {
            EngineHost.Resetting += Reset;
        }

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        // Clears the keys in memory without reading the file again.
        internal static void Reset()
        {
            values.Clear();
            loaded = true;
        }

        // Forgets the keys in memory; the next use reads the file again.
        internal static void Reload()
        {
            values.Clear();
            loaded = false;
        }

        static void Load()
        {
            if (loaded) return;
            loaded = true;
            string path = FilePath;
            if (!File.Exists(path)) return;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                foreach (JsonProperty entry in doc.RootElement.EnumerateObject())
                {
                    string type = entry.Value.GetProperty("t").GetString();
                    JsonElement v = entry.Value.GetProperty("v");
                    if (type == "i") values[entry.Name] = v.GetInt32();
                    else if (type == "f") values[entry.Name] = v.GetSingle();
                    else values[entry.Name] = v.GetString();
                }
            }
        }

        /// <summary>
        /// The keys are written to a JSON file. Unity on Windows keeps PlayerPrefs in the registry
        /// instead.
        /// </summary>
        public static void Save()
        {
            Load();
            using (FileStream stream = File.Create(FilePath))
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                writer.WriteStartObject();
                foreach (KeyValuePair<string, object> pair in values)
                {
                    writer.WriteStartObject(pair.Key);
                    if (pair.Value is int)
                    {
                        writer.WriteString("t", "i");
                        writer.WriteNumber("v", (int)pair.Value);
                    }
                    else if (pair.Value is float)
                    {
                        writer.WriteString("t", "f");
                        writer.WriteNumber("v", (float)pair.Value);
                    }
                    else
                    {
                        writer.WriteString("t", "s");
                        writer.WriteString("v", (string)pair.Value);
                    }
                    writer.WriteEndObject();
                }
                writer.WriteEndObject();
            }
        }

        public static void SetInt(string key, int value) { Load(); values[key] = value; }
        public static void SetFloat(string key, float value) { Load(); values[key] = value; }
        public static void SetString(string key, string value) { Load(); values[key] = value ?? ""; }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            Load();
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            Load();
            object v;
            return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            Load();
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            Load();
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Load();
            values.Remove(key);
        }

        public static void DeleteAll()
        {
            Load();
            values.Clear();
        }
    }
}
