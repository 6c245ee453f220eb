using System.Text;
using PribeNia.Essentials.Extensions;

namespace DalviZo
{
    public static class Utils
    {
        /// <summary>
        /// The bytes of base64url text without padding, as in the parts of a JWT.
        /// </summary>
        public static byte[] Base64UrlDecode(string input) => Encoding.UTF8.GetBytes(input.Base64UrlDecode());

        /// <summary>
        /// Lower-case hexadecimal MD5 of the UTF-8 bytes of input.
        /// </summary>
        public static string CalculateMD5Hash(string input) => input.ToMD5();
    }
}
