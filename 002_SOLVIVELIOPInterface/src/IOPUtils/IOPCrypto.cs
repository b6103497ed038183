using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace IOPUtils
{
    /// <summary>
    /// Symmetric encryption of texts sent to the licence service, keyed by a shared string such as
    /// the session ID. AES keys and an HMAC key are derived from the key string; the output is
    /// Base64 of IV, cipher text and HMAC, so a text decrypted with another key fails.
    /// </summary>
    public static class IOPCrypto
    {
        private const int IVLength = 16;
        private const int MacLength = 32;

        public static string Encrypt(string text, string key)
        {
            byte[] aesKey, macKey;
            DeriveKeys(key, out aesKey, out macKey);
            using (Aes aes = Aes.Create())
            {
                aes.Key = aesKey;
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(text ?? "");
                byte[] cipher;
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                }
                byte[] data = aes.IV.Concat(cipher).ToArray();
                using (HMACSHA256 hmac = new HMACSHA256(macKey))
                {
                    return Convert.ToBase64String(data.Concat(hmac.ComputeHash(data)).ToArray());
                }
            }
        }

        /// <summary>
        /// Throws a CryptographicException when the text wasn't encrypted with this key.
        /// </summary>
        public static string Decrypt(string text, string key)
        {
            byte[] aesKey, macKey;
            DeriveKeys(key, out aesKey, out macKey);
            byte[] all = Convert.FromBase64String(text);
            if (all.Length < IVLength + MacLength)
            {
                throw new CryptographicException("Encrypted text too short");
            }
            byte[] data = all.Take(all.Length - MacLength).ToArray();
            using (HMACSHA256 hmac = new HMACSHA256(macKey))
            {
                if (!hmac.ComputeHash(data).SequenceEqual(all.Skip(data.Length)))
                {
                    throw new CryptographicException("Encrypted text doesn't match the key");
                }
            }
            using (Aes aes = Aes.Create())
            {
                aes.Key = aesKey;
                aes.IV = data.Take(IVLength).ToArray();
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, IVLength, data.Length - IVLength);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        private static void DeriveKeys(string key, out byte[] aesKey, out byte[] macKey)
        {
            using (SHA512 sha = SHA512.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? ""));
                aesKey = hash.Take(32).ToArray();
                macKey = hash.Skip(32).ToArray();
            }
        }
    }
}
