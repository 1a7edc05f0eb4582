/*
 * String helpers that fill "{key}" placeholders in a text and test for a substring regardless of
 * case.
 */
using System;

namespace elbeRo.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Replaces every placeholder "{key}" in the text with the value.
        /// </summary>
        public static string Substitute(this string text, string key, string value)
        {
            if (text == null)
            {
                return null;
            }
            // For example, "Hi {name}" with key "name" and value "Ann" becomes "Hi Ann".
            return text.Replace("{" + key + "}", value);
        }

        public static bool ContainsIgnoreCase(this string text, string value)
        {
            // A null text or value gives false instead of throwing.
            return text != null && value != null && text.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
