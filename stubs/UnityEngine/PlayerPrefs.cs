// Stand-in for UnityEngine.PlayerPrefs: typed key/value settings kept in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static readonly object gate = new object();
        private static Store store;
        private static string storePath;

        // Loaded on first use, and again when the data folder has changed since.
        private static Store Current
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (store == null || path != storePath)
                {
                    storePath = path;
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
                }
                return store;
            }
        }

        /// <summary>
        /// Every set and DeleteKey call this, so the file changes at once, while Unity keeps
        /// changes in memory until PlayerPrefs.Save or until the application quits.
        /// </summary>
        private static void Write(Store s) => File.WriteAllText(storePath, JsonSerializer.Serialize(s));

        public static void SetInt(string key, int value) { lock (gate) { Store s = Current; Clear(s, key); s.ints[key] = value; Write(s); } }
        public static void SetFloat(string key, float value) { lock (gate) { Store s = Current; Clear(s, key); s.floats[key] = value; Write(s); } }
        public static void SetString(string key, string value) { lock (gate) { Store s = Current; Clear(s, key); s.strings[key] = value ?? ""; Write(s); } }

        public static int GetInt(string key, int defaultValue = 0) { lock (gate) return Current.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { lock (gate) return Current.floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { lock (gate) return Current.strings.TryGetValue(key, out string v) ? v : defaultValue; }

        public static void DeleteKey(string key) { lock (gate) { Store s = Current; Clear(s, key); Write(s); } }

        private static void Clear(Store s, string key)
        {
            s.ints.Remove(key);
            s.floats.Remove(key);
            s.strings.Remove(key);
        }
    }
}
