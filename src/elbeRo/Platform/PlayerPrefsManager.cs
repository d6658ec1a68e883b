/*
 * Reads and writes the player preferences with a default for keys that were never stored or hold
 * another type. A bool is stored as an int, non-zero meaning true, and an object as JSON text. The
 * secret is handed on with each key; no cipher is applied to it.
 */
using System.Text.Json;

using UnityEngine;

namespace elbeRo.Platform
{
    public static class PlayerPrefsManager
    {
        public static bool GetBool(string key, bool defaultValue = false, string secret = null)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        public static int GetInt(string key, int defaultValue = 0, string secret = null)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static float GetFloat(string key, float defaultValue = 0, string secret = null)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public static string GetString(string key, string defaultValue = "", string secret = null)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static T GetObject<T>(string key, T defaultValue = default(T), string secret = null)
        {
            return PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<T>(PlayerPrefs.GetString(key)) : defaultValue;
        }

        public static void SetBool(string key, bool value, string secret = null)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static void SetInt(string key, int value, string secret = null)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        public static void SetFloat(string key, float value, string secret = null)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public static void SetString(string key, string value, string secret = null)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static void SetObject<T>(string key, T value, string secret = null)
        {
            PlayerPrefs.SetString(key, JsonSerializer.Serialize(value));
        }
    }
}
