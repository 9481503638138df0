// Stand-in for Unity's PlayerPrefs: the keys live in a JSON file that the host names, written on
// every change, so a later start finds what an earlier one saved.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static string _filePath;
        private static Store _store = new Store();

        public static string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                _store = File.Exists(value) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(value)) : new Store();
            }
        }

        public static int GetInt(string key) => _store.Ints.TryGetValue(key, out var value) ? value : 0;
        public static float GetFloat(string key) => _store.Floats.TryGetValue(key, out var value) ? value : 0f;
        public static string GetString(string key) => _store.Strings.TryGetValue(key, out var value) ? value : "";
        public static bool HasKey(string key) => _store.Ints.ContainsKey(key) || _store.Floats.ContainsKey(key) || _store.Strings.ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            _store.Ints[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            _store.Floats[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            _store.Strings[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            _store = new Store();
            Save();
        }

        private static void Save()
        {
            // With no FilePath set, nothing is written and the values last only as long as the
            // process, unlike Unity, whose prefs outlive the run.
            if (_filePath != null) File.WriteAllText(_filePath, JsonSerializer.Serialize(_store));
        }
    }
}
