// Stand-in for UnityEngine.PlayerPrefs: a key-value store kept in memory and saved to
// PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class PlayerPrefs
    {
        // key -> [kind ("int", "float", "string"), value]
        static Dictionary<string, string[]> store;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string[]> Store
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string[]>();
                return store;
            }
        }

        static string Get(string key, string kind) =>
            Store.TryGetValue(key, out var v) && v[0] == kind ? v[1] : null;

        public static void SetInt(string key, int value) => Store[key] = new[] { "int", value.ToString(CultureInfo.InvariantCulture) };
        public static void SetFloat(string key, float value) => Store[key] = new[] { "float", value.ToString("R", CultureInfo.InvariantCulture) };
        public static void SetString(string key, string value) => Store[key] = new[] { "string", value ?? "" };

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) =>
            Get(key, "int") is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) =>
            Get(key, "float") is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, "string") ?? defaultValue;

        public static bool HasKey(string key) => Store.ContainsKey(key);
        public static void DeleteKey(string key) => Store.Remove(key);

        /// <summary>
        /// Only Save writes the file here. Unity also writes its preferences to disk when the
        /// application quits.
        /// </summary>
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Store));

        // EngineLoop.Reset: forgets every key, in memory and on disk; the next use reads the file again.
        internal static void Clear()
        {
            store = null;
            if (File.Exists(FilePath)) File.Delete(FilePath);
        }
    }
}
