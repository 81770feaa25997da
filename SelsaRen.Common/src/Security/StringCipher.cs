/*
 * Derives a 256-bit AES key from the passphrase and a fresh random 16-byte salt with 1000 PBKDF2
 * iterations, and writes the salt, IV and cipher text one after another. Decrypt reads the salt
 * and IV back from the same offsets. Both methods go through CreateAes, so SaltSize, Iterations
 * and the key length tie old output to this code.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SelsaRen.Common
{
    /// <summary>
    /// Encrypts a text with a passphrase (AES, key derived with PBKDF2). The output holds the salt and
    /// the IV before the cipher text, so Decrypt needs only the bytes and the same passphrase.
    /// </summary>
    public static class StringCipher
    {
        private const int SaltSize = 16;
        private const int Iterations = 1000;

        public static byte[] Encrypt(string plainText, string passPhrase)
        {
            byte[] salt = new byte[SaltSize];
            // A new salt for each call makes the same text and passphrase give different bytes
            // each time.
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(salt);
            using (var aes = CreateAes(passPhrase, salt))
            using (var output = new MemoryStream())
            {
                aes.GenerateIV();
                output.Write(salt, 0, salt.Length);
                // Bytes 0–15 hold the salt and bytes 16–31 the IV, with the cipher text after
                // them; for example, a 5-byte text padded to one 16-byte block gives 48 bytes.
                output.Write(aes.IV, 0, aes.IV.Length);
                using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(plainText);
                    crypto.Write(data, 0, data.Length);
                }
                // ToArray runs after the CryptoStream has been disposed, because disposing writes
                // the final padded block.
                return output.ToArray();
            }
        }

        public static string Decrypt(byte[] cipherText, string passPhrase)
        {
            byte[] salt = new byte[SaltSize];
            Array.Copy(cipherText, salt, SaltSize);
            using (var aes = CreateAes(passPhrase, salt))
            {
                // BlockSize is given in bits, so 128 / 8 gives 16 IV bytes.
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(cipherText, SaltSize, iv, 0, iv.Length);
                aes.IV = iv;
                int start = SaltSize + iv.Length;
                using (var input = new MemoryStream(cipherText, start, cipherText.Length - start))
                using (var crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var reader = new StreamReader(crypto, Encoding.UTF8))
                    return reader.ReadToEnd();
            }
        }

        private static Aes CreateAes(string passPhrase, byte[] salt)
        {
            var aes = Aes.Create();
            using (var key = new Rfc2898DeriveBytes(passPhrase, salt, Iterations))
                aes.Key = key.GetBytes(32);
            return aes;
        }
    }
}
