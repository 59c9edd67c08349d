// Stand-in for the Unity engine's PlayerPrefs: int and float values by key, kept in the file
// PlayerPrefs.txt under EngineHost.DataPath (written on every set, read again when the folder changes).
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> _values;
        static string _loadedFrom;

        static string FilePath => Path.Combine(EngineHost.DataPath, "PlayerPrefs.txt");

        // Lines of "i|f <tab> key <tab> value".
        static Dictionary<string, object> Values
        {
            get
            {
                if (_values != null && _loadedFrom == EngineHost.DataPath) return _values;
                _values = new Dictionary<string, object>();
                _loadedFrom = EngineHost.DataPath;
                if (!File.Exists(FilePath)) return _values;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] parts = line.Split('\t');
                    if (parts[0] == "i") _values[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                    else _values[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                }
                return _values;
            }
        }

        internal static void Forget() => _values = null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // The file is written on every set here; Unity keeps changes in memory until Save is
            // called or the application quits.
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in Values)
                lines.Add((kv.Value is int ? "i\t" : "f\t") + kv.Key + "\t" + ((System.IFormattable)kv.Value).ToString("R", CultureInfo.InvariantCulture));
            Directory.CreateDirectory(EngineHost.DataPath);
            File.WriteAllLines(FilePath, lines);
        }
    }
}
