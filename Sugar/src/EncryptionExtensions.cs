using System;
using System.Security.Cryptography;

namespace Sugar
{
    /// <summary>
    /// AES (CBC, PKCS7) over bytes, stored as Base64 text; key and IV are Base64 strings such as Auth's.
    /// </summary>
    public static class EncryptionExtensions
    {
        public static string EncryptBinary(this byte[] data, string key, string iv)
        {
            using (Aes aes = Create(key))
            {
                return Convert.ToBase64String(aes.EncryptCbc(data, Convert.FromBase64String(iv)));
            }
        }

        public static byte[] DecryptBinary(this string text, string key, string iv)
        {
            using (Aes aes = Create(key))
            {
                return aes.DecryptCbc(Convert.FromBase64String(text.Trim()), Convert.FromBase64String(iv));
            }
        }

        private static Aes Create(string key)
        {
            Aes aes = Aes.Create();
            aes.Key = Convert.FromBase64String(key);
            return aes;
        }
    }
}
