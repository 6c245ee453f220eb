using System;
using System.Security.Cryptography;
using System.Text;
using Android.App;
using Android.Content;

namespace VallaVel.Usefull_Class
{
    /// <summary>
    /// Encrypts values kept in the preferences (the stored password) with AES. The key is made once
    /// per installation and kept in a preferences file of its own, apart from the values it protects.
    /// </summary>
    public static class ProtectedConfigFile
    {
        static byte[] Key
        {
            get
            {
                var keyPreferences = Application.Context.GetSharedPreferences("ObdeTix_Key", FileCreationMode.Private);
                var key = keyPreferences.GetString("Key", null);
                if (key == null)
                {
                    key = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
                    keyPreferences.Edit().PutString("Key", key).Apply();
                }
                return Convert.FromBase64String(key);
            }
        }

        /// <summary>
        /// Returns Base64 of the random IV followed by the cipher text. Null stays null.
        /// </summary>
        public static string Encrypt(string plainText)
        {
            if (plainText == null)
                return null;

            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();
                var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
                var result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        /// <summary>
        /// Returns null when the value cannot be decrypted (another key, or not encrypted here).
        /// </summary>
        public static string Decrypt(string cipherText)
        {
            if (cipherText == null)
                return null;

            try
            {
                var data = Convert.FromBase64String(cipherText);
                using (var aes = Aes.Create())
                {
                    aes.Key = Key;
                    var iv = data.AsSpan(0, 16).ToArray();
                    return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16).ToArray(), iv));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
