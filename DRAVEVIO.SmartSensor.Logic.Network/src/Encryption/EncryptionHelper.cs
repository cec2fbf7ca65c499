#region Using Directives

using System;
using System.Security.Cryptography;
using System.Text;

#endregion

namespace DRAVEVIO.SmartSensorCommon.Encryption
{
    /// <summary>
    /// Encrypts sensor secrets before they go to the cloud service and decrypts them when they come
    /// back: AES with a 256-bit key hashed from the given key text, a random IV in front of the
    /// cipher text, all in Base64.
    /// </summary>
    public static class EncryptionHelper
    {
        public static string Encrypt(string plainText, string key)
        {
            using (var aes = CreateAes(key))
            {
                aes.GenerateIV();
                var plainBytes = Encoding.UTF8.GetBytes(plainText);
                var cipherBytes = aes.CreateEncryptor().TransformFinalBlock(plainBytes, 0, plainBytes.Length);
                var result = new byte[aes.IV.Length + cipherBytes.Length];
                aes.IV.CopyTo(result, 0);
                cipherBytes.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public static string Decrypt(string cipherText, string key)
        {
            using (var aes = CreateAes(key))
            {
                var data = Convert.FromBase64String(cipherText);
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                var plainBytes = aes.CreateDecryptor().TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                return Encoding.UTF8.GetString(plainBytes);
            }
        }

        private static Aes CreateAes(string key)
        {
            var aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            return aes;
        }
    }
}
