/*
 * Small helpers on strings and numbers.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace elbeRo.Extensions
{
    public static class StringExtensions
    {
        public static bool EqualsIgnoreCase(this string text, string other)
        {
            return string.Equals(text, other, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The text with each key of replacements replaced by its value.</summary>
        public static string Substitute(this string text, System.Collections.Generic.Dictionary<string, string> replacements)
        {
            foreach (var replacement in replacements)
                text = text.Replace(replacement.Key, replacement.Value);
            return text;
        }
    }

    public static class NumberExtensions
    {
        /// <summary>The number with the current culture's group separators, e.g. 1,500.</summary>
        public static string IntToStringCulture(this int value)
        {
            return value.ToString("N0", CultureInfo.CurrentCulture);
        }
    }

    public static class TimeSpanExtensions
    {
        /// <summary>
        /// The time left in its two largest units: with format "D", 2 days 5 hours gives "2d 05h",
        /// 3 hours 4 minutes gives "03h 04m" and less than an hour "04m 05s".
        /// </summary>
        public static string ToDynamicTimeString(this TimeSpan time, string dayFormat)
        {
            if (time.TotalDays >= 1)
                return time.Days.ToString(dayFormat) + "d " + time.Hours.ToString("D2") + "h";
            if (time.TotalHours >= 1)
                return time.Hours.ToString("D2") + "h " + time.Minutes.ToString("D2") + "m";
            return time.Minutes.ToString("D2") + "m " + time.Seconds.ToString("D2") + "s";
        }

        /// <summary>The time left as "D" days format, e.g. "2d 05h"; see ToDynamicTimeString.</summary>
        public static string ToDayTimeString(this TimeSpan time)
        {
            return time.ToDynamicTimeString("D");
        }
    }

    public static class ComponentExtensions
    {
        /// <summary>The T on the object or below it, inactive children included when asked.</summary>
        public static T GetComponent<T>(this Component component, bool includeInactive)
        {
            return component.GetComponentInChildren<T>(includeInactive);
        }
    }

    public static class TransformExtensions
    {
        /// <summary>The first child at any depth with the given name, searched breadth first; null when none.</summary>
        public static Transform FindDeepChild(this Transform parent, string name)
        {
            var queue = new System.Collections.Generic.Queue<Transform>();
            queue.Enqueue(parent);
            while (queue.Count > 0)
            {
                Transform current = queue.Dequeue();
                for (int i = 0; i < current.childCount; i++)
                {
                    Transform child = current.GetChild(i);
                    if (child.gameObject.name == name)
                        return child;
                    queue.Enqueue(child);
                }
            }
            return null;
        }
    }
}
