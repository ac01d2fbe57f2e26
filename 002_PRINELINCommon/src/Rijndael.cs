/*
 * Encrypts and decrypts strings with AES, using a key and an IV both derived from one passphrase,
 * so an instance can reverse its own output. The constructor hashes the UTF-8 passphrase once.
 * Encrypt and Decrypt each create a fresh Aes object with its default mode and padding, and pass
 * text as Base64 of UTF-8 bytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PRINELIN.Common
{
    /// <summary>
    /// Rijndael（AES）加密解密，密文为Base64，可放入Cookie
    /// </summary>
    public class Rijndael
    {
        private readonly byte[] _key;
        private readonly byte[] _iv;

        public Rijndael(string key)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(key ?? "");
            // SHA-256 yields 32 bytes, so the key is AES-256 whatever the passphrase length. A
            // null passphrase is hashed as an empty string.
            using (var sha = SHA256.Create()) _key = sha.ComputeHash(bytes);
            // MD5 yields 16 bytes, which matches the AES block size that the IV must have.
            using (var md5 = MD5.Create()) _iv = md5.ComputeHash(bytes);
        }

        public string Encrypt(string str)
        {
            using (var aes = Aes.Create())
            using (var encryptor = aes.CreateEncryptor(_key, _iv))
            {
                byte[] data = Encoding.UTF8.GetBytes(str ?? "");
                // With the default padding, the output grows to the next whole 16-byte block. For
                // example, 5 bytes become 16, which Base64 turns into 24 characters.
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// 解密，密文无效时返回空串
        /// </summary>
        public string Decrypt(string str)
        {
            try
            {
                using (var aes = Aes.Create())
                using (var decryptor = aes.CreateDecryptor(_key, _iv))
                {
                    // Text that is not Base64 throws FormatException here, and data that does not
                    // decrypt to valid padding throws CryptographicException. The catches below
                    // turn both into an empty string.
                    byte[] data = Convert.FromBase64String(str ?? "");
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
                }
            }
            catch (FormatException)
            {
                return "";
            }
            catch (CryptographicException)
            {
                return "";
            }
        }
    }
}
