// Engine stand-in: UnityEngine.PlayerPrefs. The keys live in one JSON file under
// Application.persistentDataPath ({"ints":{...},"floats":{...},"strings":{...}}), written on every
// change and read again when first needed after Engine.Reset (the persistent path may change).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// This stub has no DeleteAll and no one-argument GetFloat, both of which Unity's PlayerPrefs
    /// provides.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.json";

        sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store s_Store;

        static PlayerPrefs()
        {
            Engine.ResetHooks += () => s_Store = null;
        }

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        static Store Values
        {
            get
            {
                if (s_Store == null)
                {
                    string path = FilePath;
                    s_Store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : null;
                    if (s_Store == null)
                        s_Store = new Store();
                }
                return s_Store;
            }
        }

        /// <summary>
        /// Unity keeps changes in memory until Save or quit, but this stub rewrites the whole file
        /// on every Set and DeleteKey.
        /// </summary>
        static void Write()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }

        // a key holds one value of one kind, as in Unity
        static void Remove(string key)
        {
            Store s = Values;
            s.ints.Remove(key);
            s.floats.Remove(key);
            s.strings.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Values.ints[key] = value;
            Write();
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            Values.floats[key] = value;
            Write();
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Values.strings[key] = value ?? "";
            Write();
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Values.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            float value;
            return Values.floats.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            Store s = Values;
            return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Remove(key);
            Write();
        }

        public static void Save()
        {
            Write();
        }
    }
}
