using System;
using System.Security.Cryptography;
using System.Text;

namespace DalviZo
{
    public static class Utils
    {
        /// <summary>
        /// Decodes base64url text without padding, as in the parts of a JWT.
        /// </summary>
        public static byte[] Base64UrlDecode(string input)
        {
            var base64 = input.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
        }

        /// <summary>
        /// Lower-case hexadecimal MD5 of the UTF-8 bytes of input.
        /// </summary>
        public static string CalculateMD5Hash(string input)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        }
    }
}
