// Stand-in for the Unity engine's PlayerPrefs: a key-value store kept in memory for the run. Each
// key holds one int, float or string; reading it as another type gives the default, as in Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();

        /// <summary>Nothing to write: the store lives in memory.</summary>
        public static void Save() { }

        private static T Get<T>(string key, T defaultValue) =>
            key != null && values.TryGetValue(key, out object value) && value is T typed ? typed : defaultValue;
    }
}
