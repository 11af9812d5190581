/*
 * String helpers for cleaning text and HTML: replacing characters outside an allowed set, removing
 * outer delimiters, capitalising the first letter, dropping "../" sequences and testing for a path
 * substring.
 */
using System;
using System.Text.RegularExpressions;

namespace Ixdalin.Mobile.Core.Ui.Extensions
{
    public static class StringExtensions
    {
        public static string ReplaceNotExpectedCharacters(this string text, string allowedPattern, string replacement)
        {
            // Outer brackets are removed so the pattern can sit inside a negated class. For
            // example, "[a-z0-9]" becomes "a-z0-9", giving the regex "[^a-z0-9]", and with
            // replacement "_" the text "ab-1!" becomes "ab_1_".
            allowedPattern = StripBrackets(allowedPattern, "[", "]");
            return Regex.Replace(text, "[^" + allowedPattern + "]", replacement);
        }

        public static string StripBrackets(this string str, string sStart, string sEnd)
        {
            if (CheckBrackets(str, sStart, sEnd))
            {
                // Cuts sStart from the front and sEnd from the back, so "[]" becomes the empty
                // string.
                str = str.Substring(sStart.Length, str.Length - sStart.Length - sEnd.Length);
            }

            return str;
        }

        public static string CapitaliseFirstLetter(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            var firstChar = char.ToUpper(text[0]);
            return $"{firstChar}{text.Substring(1)}";
        }

        public static string RemoveFolderBackNavigation(this string html)
        {
            // Removes every "../" occurrence, not only leading ones, so "../../img/a.png" becomes
            // "img/a.png".
            return html.Replace("../", "");
        }

        public static bool IsEmbeddedResource(this string text, string embeddedResourcePath)
        {
            // A plain substring test that is true wherever the path appears, not only at the
            // start.
            return text.Contains(embeddedResourcePath);
        }

        private static bool CheckBrackets(string str, string sStart, string sEnd)
        {
            return str != null && (str.StartsWith(sStart) && str.EndsWith(sEnd));
        }
    }
}
