using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Common.Licensing.Helpers
{
    /// <summary>
    /// AES encryption of text with a key derived from the given key text; the random IV leads the
    /// encrypted bytes, and the result is Base64.
    /// </summary>
    internal static class CryptHelper
    {
        public static string Encrypt(string data, string key)
        {
            using (var aes = CreateAes(key))
            using (var output = new MemoryStream())
            {
                output.Write(aes.IV, 0, aes.IV.Length);
                using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    var bytes = Encoding.UTF8.GetBytes(data);
                    crypto.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(output.ToArray());
            }
        }

        /// <summary>
        /// Throws a FormatException or CryptographicException when the text was not encrypted
        /// with this key.
        /// </summary>
        public static string Decrypt(string data, string key)
        {
            var bytes = Convert.FromBase64String(data);
            using (var aes = CreateAes(key))
            {
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(bytes, iv, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    var plain = decryptor.TransformFinalBlock(bytes, iv.Length, bytes.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        private static Aes CreateAes(string key)
        {
            var aes = Aes.Create();
            using (var sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            }
            return aes;
        }
    }
}
