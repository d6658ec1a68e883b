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
    }

    public static class NumberExtensions
    {
        /// <summary>The number with the current culture's group separators, e.g. 1,500.</summary>
        public static string IntToStringCulture(this int value)
        {
            return value.ToString("N0", CultureInfo.CurrentCulture);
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
