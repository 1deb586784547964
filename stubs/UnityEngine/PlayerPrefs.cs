// Stand-in for Unity's PlayerPrefs: int keys kept in a JSON file under Application.persistentDataPath,
// written on Save and when the application quits, as Unity does.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> _values;
        private static string _file;

        private static Dictionary<string, int> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (_values == null || file != _file)
                {
                    _file = file;
                    _values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(file)) : new Dictionary<string, int>();
                }
                return _values;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void Save() { var values = Values; File.WriteAllText(_file, JsonSerializer.Serialize(values)); }
    }
}
