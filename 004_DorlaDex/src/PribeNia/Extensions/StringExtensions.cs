/*
 * Extension methods that wrap the framework's null and whitespace tests so they can be called on
 * the value itself, plus helpers to capitalise, join and shorten strings.
 */
using System;
using System.Linq;

namespace PribeNia.Extensions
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
        /// Null and whitespace-only input come back unchanged. Otherwise only the first character
        /// is upper-cased, so "hELLO" becomes "HELLO".
        /// </summary>
        public static string UcFirst(this string str)
        {
            if (string.IsNullOrWhiteSpace(str))
                return str;

            if (str.Length == 1)
                return str.ToUpper();

            return char.ToUpper(str[0]) + str.Substring(1);
        }

        public static string SmartJoin(this string[] parts, string glue)
        {
            // Null, empty and whitespace-only parts are dropped before joining, so {"a", " ",
            // null, "b"} with ", " gives "a, b".
            return string.Join(glue, parts.Where(part => part.IsNotNullNorWhiteSpace()));
        }

        public static string Truncated(this string input, int maxLength = 1024)
        {
            if (input == null)
                return null;

            // Keeps the first maxLength characters, so with the default a 1500-character string
            // becomes 1024 characters long.
            return input.Length <= maxLength ? input : input.Substring(0, maxLength);
        }
    }
}
