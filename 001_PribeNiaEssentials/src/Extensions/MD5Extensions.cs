using System.Security.Cryptography;
using System.Text;

namespace PribeNia.Essentials.Extensions
{
    /// <summary>
    ///     Extension methods for strings that enable data to be hashed with MD5.
    /// </summary>
    public static class MD5Extensions
    {
        /// <summary>
        ///     Transform a password into an MD5 string that can then be used with our web services.
        /// </summary>
        /// <param name="input">The password to hash with MD5</param>
        /// <returns>The hashed password</returns>
        public static string ToMD5(this string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                // Input is hashed as UTF-8 and each byte becomes two lowercase hex digits, giving
                // 32 characters. A null input throws.
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                var sb = new StringBuilder();
                for (var i = 0; i < hash.Length; i++)
                    sb.Append(hash[i].ToString("x2"));

                return sb.ToString();
            }
        }
    }
}
