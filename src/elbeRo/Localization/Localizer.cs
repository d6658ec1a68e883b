/*
 * Turns a localization key into the text of the current language. The table is read from
 * Resources/Localization.json beside the program, one key-to-text entry each. A key that has no
 * text is returned as it is.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace elbeRo.Localization
{
    public static class Localizer
    {
        private static Dictionary<string, string> texts;

        public static string Get(string key)
        {
            if (texts == null)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.json");
                texts = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
            }
            string text;
            return key != null && texts.TryGetValue(key, out text) ? text : key;
        }
    }
}

namespace elbeRo.Localization
{
    /// <summary>A localization key picked in the inspector, and its text.</summary>
    [Serializable]
    public class LocalizationSelector
    {
        [UnityEngine.SerializeField]
        private string locaID;

        public string LocaID { get { return locaID; } }

        public string LocalizedString { get { return Localizer.Get(locaID); } }
    }
}
