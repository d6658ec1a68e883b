/*
 * Reads the player preferences with a default for keys that were never stored. A bool is stored as
 * an int, non-zero meaning true. The secret is handed on with each key; no cipher is applied to it.
 */
using UnityEngine;

namespace elbeRo.Platform
{
    public static class PlayerPrefsManager
    {
        public static bool GetBool(string key, bool defaultValue = false, string secret = null)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) != 0 : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0, string secret = null)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0, string secret = null)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetFloat(key) : defaultValue;
        }
    }
}
