/*
 * Small helpers on strings and numbers.
 */
using System;
using System.Globalization;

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
}
