/*
 * Gives each derived data-contract type static methods that turn an instance into AES-encrypted
 * bytes and back. The static constructor runs once per closed generic type and derives a key and
 * an IV from the PASSWORD and SALT constants with Rfc2898DeriveBytes, so every T gets the same
 * bytes. Bytes written by ToEncryptedByteArray decrypt only with those same constants.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;

namespace SelsaRen.Backup.Shared
{
    [DataContract]
    public abstract class EncryptedSerializer<T>
    {
        private const string PASSWORD = "ENCRYPTION_PASSWORD_PLACEHOLDER";
        private const string SALT = "SALT_PLACEHOLDER";

        private static byte[] Key;
        private static byte[] IV;

        static EncryptedSerializer()
        {
            byte[] saltBytes = Encoding.Default.GetBytes(SALT);
            var genKey = new Rfc2898DeriveBytes(PASSWORD, saltBytes);
            Key = genKey.GetBytes(16);
            // The IV is the next 16 bytes of the same derivation, so it differs from the key.
            IV = genKey.GetBytes(16);
        }

        public static byte[] ToEncryptedByteArray(T obj)
        {
            AesCryptoServiceProvider cryptoProvider = new AesCryptoServiceProvider();
            using (var memoryStream = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateEncryptor(Key, IV), CryptoStreamMode.Write))
                {
                    new DataContractSerializer(typeof(T)).WriteObject(cryptoStream, obj);
                }
                // ToArray runs only after the CryptoStream is disposed, which writes the final
                // padded block into memoryStream.
                return memoryStream.ToArray();
            }
        }

        public static T FromEncryptedByteArray(byte[] data)
        {
            AesCryptoServiceProvider cryptoProvider = new AesCryptoServiceProvider();
            using (var memoryStream = new MemoryStream(data))
            using (var cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateDecryptor(Key, IV), CryptoStreamMode.Read))
            {
                return (T) new DataContractSerializer(typeof(T)).ReadObject(cryptoStream);
            }
        }
    }
}
