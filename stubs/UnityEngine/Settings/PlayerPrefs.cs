// Stand-in for the Unity engine (see README.md): PlayerPrefs, kept in the JSON file PlayerPrefs.json under the persistent data path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// The file is read on first use (again after Host.Reset) and written on every change:
    /// {"strings":{...},"ints":{...},"floats":{...}}. A key has one type; a Get of another type
    /// gives the default.
    /// </summary>
    public class PlayerPrefs
    {
        private static Dictionary<string, string> strings__;
        /// <summary>
        /// Int and float entries are read from the file and written back, but this stub has no
        /// GetInt, SetInt, GetFloat or SetFloat, which Unity's PlayerPrefs offers.
        /// </summary>
        private static Dictionary<string, int> ints__;
        private static Dictionary<string, float> floats__;

        internal static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            Load();
            string value;
            return strings__.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Load();
            Forget(key);
            strings__[key] = value ?? string.Empty;
            // Unity writes prefs to disk only on Save or on quit; here each SetString writes the
            // file at once.
            Save();
        }

        /// <summary>
        /// Unity keeps prefs in a platform store such as the Windows registry or a macOS plist;
        /// this stub rewrites the whole cache as one JSON file instead.
        /// </summary>
        public static void Save()
        {
            Load();
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream stream = File.Create(path))
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                writer.WriteStartObject();
                writer.WriteStartObject("strings");
                foreach (KeyValuePair<string, string> pair in strings__)
                {
                    writer.WriteString(pair.Key, pair.Value);
                }
                writer.WriteEndObject();
                writer.WriteStartObject("ints");
                foreach (KeyValuePair<string, int> pair in ints__)
                {
                    writer.WriteNumber(pair.Key, pair.Value);
                }
                writer.WriteEndObject();
                writer.WriteStartObject("floats");
                foreach (KeyValuePair<string, float> pair in floats__)
                {
                    writer.WriteNumber(pair.Key, pair.Value);
                }
                writer.WriteEndObject();
                writer.WriteEndObject();
            }
        }

        private static void Forget(string key)
        {
            strings__.Remove(key);
            ints__.Remove(key);
            floats__.Remove(key);
        }

        private static void Load()
        {
            if (strings__ != null)
            {
                return;
            }
            strings__ = new Dictionary<string, string>();
            ints__ = new Dictionary<string, int>();
            floats__ = new Dictionary<string, float>();
            string path = FilePath;
            if (!File.Exists(path))
            {
                return;
            }
            try
            {
                using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    JsonElement root = document.RootElement;
                    JsonElement section;
                    if (root.TryGetProperty("strings", out section))
                    {
                        foreach (JsonProperty p in section.EnumerateObject())
                        {
                            strings__[p.Name] = p.Value.GetString();
                        }
                    }
                    if (root.TryGetProperty("ints", out section))
                    {
                        foreach (JsonProperty p in section.EnumerateObject())
                        {
                            ints__[p.Name] = p.Value.GetInt32();
                        }
                    }
                    if (root.TryGetProperty("floats", out section))
                    {
                        foreach (JsonProperty p in section.EnumerateObject())
                        {
                            floats__[p.Name] = p.Value.GetSingle();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: cannot read " + path + ": " + e.Message);
            }
        }

        /// <summary>
        /// Drops the cache; the next use reads the file again.
        /// </summary>
        internal static void ClearCache()
        {
            strings__ = null;
            ints__ = null;
            floats__ = null;
        }
    }
}
