/*
 * Encrypt and Decrypt are inverses that share one fixed key. Encrypt writes a fresh IV, then the
 * AES cipher text of the UTF-8 bytes, and returns both as Base64. Decrypt splits the IV back off
 * the front and decrypts the rest.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// Encrypts the remembered credentials kept in the settings (AES, a random IV in front of
    /// the cipher text, Base64).
    /// </summary>
    public class Encryption
    {
        /// <summary>
        /// The SHA-256 hash of a fixed text gives 32 bytes, so AES uses a 256-bit key that is the
        /// same on every device.
        /// </summary>
        private static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("TelviVia.App_Id"));

        public string Encrypt(string plainText)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        // A null input is encrypted as the empty string.
                        byte[] data = Encoding.UTF8.GetBytes(plainText ?? string.Empty);
                        cs.Write(data, 0, data.Length);
                    }
                    // The buffer is read only after the CryptoStream is disposed, because
                    // disposing it writes the final padded block.
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        public string Decrypt(string cipherText)
        {
            // Invalid Base64, input shorter than one IV, or cipher text made with another key all
            // throw here, and nothing in this method catches the exception.
            byte[] data = Convert.FromBase64String(cipherText);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                // With AES's 128-bit block, the IV is the first 16 bytes of the decoded data.
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(data, iv.Length, data.Length - iv.Length);
                    }
                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
        }
    }
}
