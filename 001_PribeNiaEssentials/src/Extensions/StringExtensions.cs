/*
 * String helpers for null or blank checks, capitalising, joining non-blank parts, truncation and
 * trimming version suffixes.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace PribeNia.Essentials.Extensions
{
    public static class StringExtensions
	{
        public static bool IsNullOrEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }

        public static bool IsNullOrWhiteSpace(this string str)
        {
            return string.IsNullOrWhiteSpace(str);
        }

        public static bool IsNotNullNorWhiteSpace(this string str)
        {
            return !str.IsNullOrWhiteSpace();
        }

        public static string NullIfNullOrWhiteSpace(this string str)
        {
            return str.IsNullOrWhiteSpace() ? null : str;
        }

        /// <summary>
        /// Null or blank input comes back unchanged; otherwise only the first character is
        /// upper-cased with the current culture, so "hello world" becomes "Hello world".
        /// </summary>
        public static string UcFirst(this string str)
        {
            if (string.IsNullOrWhiteSpace(str))
            {
                return str;
            }

            if (str.Length == 1)
            {
                return str.ToUpper();
            }

            return char.ToUpper(str[0]) + str.Substring(1);
        }

        /// <summary>
        /// Null, empty and whitespace-only parts are dropped before joining, so {"a", " ", null,
        /// "b"} with ", " gives "a, b".
        /// </summary>
        public static string SmartJoin(this string[] parts, string glue)
        {
            return string.Join(glue, parts.Where(part => part.IsNotNullNorWhiteSpace()));
        }

        public static string SmartJoin(this System.Collections.Generic.List<string> parts, string glue)
        {
            return parts.ToArray().SmartJoin(glue);
        }

        /// <summary>
        /// Input no longer than maxLength is returned as is; longer input keeps its first maxLength
        /// characters.
        /// </summary>
        public static string TruncatedAt(this string input, int maxLength)
        {
            if (input.Length <= maxLength)
                return input;

            return input.Substring(0, maxLength);
        }

        /// <summary>
        /// Cuts everything from the first hyphen, so "2.1.0-beta" becomes "2.1.0"; null or blank
        /// input gives an empty string.
        /// </summary>
        internal static string ToSimpleVersionNumber(this string appVersion)
        {
            if (string.IsNullOrWhiteSpace(appVersion))
            {
                return string.Empty;
            }

            if (appVersion.Contains("-"))
            {
                appVersion = appVersion.Substring(0, appVersion.IndexOf("-"));
            }

            return appVersion;
        }
    }
}
