using System;
using System.Text;

namespace PribeNia.Essentials.Extensions
{
    /// <summary>
    ///     Extension methods to decode Base 64 Strings.
    /// </summary>
    public static class Base64Extensions
    {
        /// <summary>
        ///     Transform a base64Url string to a string
        /// </summary>
        /// <param name="input">The string to transform</param>
        /// <returns>The transformed string</returns>
        public static string Base64UrlDecode(this string input)
        {
            var output = input;
            // Base64url drops the '=' padding, so it is restored to a multiple of 4; a
            // 10-character input gets two '='. A length of 4n+1 is never valid and
            // FromBase64String throws.
            var modulo = output.Length % 4;
            if (modulo != 0)
            {
                var ajouter = 4 - modulo;
                output = output.PadRight(output.Length + ajouter, '=');
            }
            // Maps the URL-safe alphabet back to standard Base64; the decoded bytes must be UTF-8
            // text.
            output = output.Replace('-', '+').Replace('_', '/');

            return Encoding.UTF8.GetString(Convert.FromBase64String(output));
        }

        /// <summary>
        ///     Encode a specified string to base 64
        /// </summary>
        /// <param name="input">The string to be encoded</param>
        /// <returns>the string encoded</returns>
        public static string ToBase64String(this String input)
        {
            var byt = Encoding.UTF8.GetBytes(input);


            return Convert.ToBase64String(byt);
        }
    }
}
