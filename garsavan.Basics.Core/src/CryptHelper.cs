/*
 * Wraps .NET crypto providers behind string- and byte-based helpers. CryptHelper turns a key or
 * salt into fixed-length bytes, and Crypt3Des and CryptDPAPI feed those bytes to TripleDES and
 * DPAPI. CryptRsa offers OAEP encryption and a raw private-key/public-key exchange built on
 * BigInteger.ModPow with a 4-byte random prefix. Most decrypt methods catch every exception and
 * return an empty string or empty array, so callers cannot tell failed input from empty plaintext.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Security;
using System.Runtime.InteropServices;

namespace garsavan.Basics.Core
{
    public static class CryptHelper
    {
        /// <summary>
        /// Copies each character into a SecureString and locks it read-only, so later AppendChar
        /// calls throw; a null text throws on enumeration.
        /// </summary>
        public static SecureString ToSecureString(string text)
        {
            var result = new SecureString();
            foreach (char c in text)
            {
                result.AppendChar(c);
            }
            result.MakeReadOnly();
            return result;
        }
        /// <summary>
        /// Copies the secret into an unmanaged BSTR, reads it into a managed string, and zeroes and
        /// frees the BSTR in finally even if the read throws.
        /// </summary>
        public static string FromSecureString(SecureString text)
        {
            string result;
            IntPtr s1 = Marshal.SecureStringToBSTR(text);
            try
            {
                result = Marshal.PtrToStringBSTR(s1);
            }
            finally
            {
                Marshal.ZeroFreeBSTR(s1);
            }
            return result;
        }

        /// <summary>
        /// Hashes the key plus a fixed suffix string, UTF-16 encoded, with SHA-1 (20 bytes); -1
        /// keeps all 20, other lengths truncate or zero-pad, e.g. 24 gives 20 hash bytes plus 4
        /// zeros.
        /// </summary>
        public static byte[] CreateHash(string key, int length)
        {
            var x = new SHA1CryptoServiceProvider();
            byte[] k = System.Text.Encoding.Unicode.GetBytes(key + "HASH_SALT_PLACEHOLDER");
            byte[] b = x.ComputeHash(k);
            if (length != -1)
            {
                Array.Resize(ref b, length);
            }
            return b;
        }

        /// <summary>
        /// Returns the SHA-free MD5 digest of the UTF-16 text as Base64 (16 bytes, 24 characters);
        /// null or empty input yields an empty string.
        /// </summary>
        public static string GetMD5Hash(string plaintext)
        {
            if ((plaintext == null) || (plaintext.Length == 0))
            {
                return string.Empty;
            }

            var mp = new MD5CryptoServiceProvider();
            byte[] d = Encoding.Unicode.GetBytes(plaintext);
            return Convert.ToBase64String(mp.ComputeHash(d));
        }
    }

    public class CryptRsa
    {
        private RSACryptoServiceProvider rsa;

        /// <summary>
        /// Creates a provider with a newly generated key pair, so nothing encrypted with it can be
        /// read by another instance unless the key is exported.
        /// </summary>
        public CryptRsa()
        {
            rsa = new RSACryptoServiceProvider();
        }
        public CryptRsa(string key)
        {
            rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(key);
        }
        /// <summary>
        /// Encrypts UTF-16 bytes with OAEP padding and returns Base64.
        /// </summary>
        public string EncryptString(string plaintext)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(plaintext);
            return Convert.ToBase64String(rsa.Encrypt(bytes, true));
        }
        public string DecryptString(string encryptedtext)
        {
            try
            {
                byte[] bytes = Convert.FromBase64String(encryptedtext);
                byte[] decbytes = rsa.Decrypt(bytes, true);
                return Encoding.Unicode.GetString(decbytes);
            }
            catch
            {
                string s = string.Empty;
                return s;
            }
        }
        public byte[] EncryptData(byte[] plaintextbytes)
        {
            return rsa.Encrypt(plaintextbytes, true);
        }
        public byte[] DecryptData(byte[] encryptedbytes)
        {
            try
            {
                return rsa.Decrypt(encryptedbytes, true);
            }
            catch
            {
                return new byte[0];
            }
        }

        /// <summary>
        /// Performs raw RSA with the private exponent so the result can be reversed by
        /// DecryptDataPublicKey; returns empty for null input or a public-only key.
        /// </summary>
        public byte[] EncryptDataPrivateKey(byte[] plaintextbytes)
        {
            if (plaintextbytes == null)
            {
                return new byte[0];
            }

            if (rsa.PublicOnly)
            {
                return new byte[0];
            }

            // Leaves room for the 4 prefix bytes and keeps the padded value shorter than the
            // modulus, e.g. 2048 bits: 256 - 6 = 250 bytes, padded to 254.
            int pad = (rsa.KeySize / 8) - 6;
            if (plaintextbytes.Length > pad)
            {
                throw new ArgumentOutOfRangeException("plaintextbytes", string.Format("Maximum data length for the current key size ({0} bits) is {1} bytes (current length: {2} bytes)", rsa.KeySize, pad, plaintextbytes.Length));
            }

            var a = GetBig(AddPadding(plaintextbytes));
            var export = rsa.ExportParameters(true);
            var d = GetBig(export.D);
            var n = GetBig(export.Modulus);

            // The result is little-endian BigInteger bytes, which is the form DecryptDataPublicKey
            // reads back directly.
            return System.Numerics.BigInteger.ModPow(a, d, n).ToByteArray();
        }
        public byte[] DecryptDataPublicKey(byte[] encryptedbytes)
        {
            try
            {
                if (encryptedbytes == null)
                {
                    return new byte[0];
                }

                // Reads the input as little-endian, matching ToByteArray in EncryptDataPrivateKey.
                var a = new System.Numerics.BigInteger(encryptedbytes);

                var export = rsa.ExportParameters(false);
                var e = GetBig(export.Exponent);
                var n = GetBig(export.Modulus);

                var result = System.Numerics.BigInteger.ModPow(a, e, n);

                // Because the prefix's top bit is set, the recovered value's little-endian bytes
                // always end in one 0x00 sign byte; db drops it, leaving the data reversed
                // followed by the reversed prefix.
                var da = result.ToByteArray();
                var db = new byte[da.Length -1];
                Array.Copy(da, db, db.Length);

                // Drops the trailing 4 prefix bytes, then reversing restores the original byte
                // order.
                db = RemovePadding(db);

                Array.Reverse(db);

                return db;
            }
            catch
            {
                return new byte[0];
            }
        }

        /// <summary>
        /// Converts big-endian bytes such as RSA parameters to a BigInteger: reverses to
        /// little-endian and appends a zero byte so the value is never read as negative.
        /// </summary>
        System.Numerics.BigInteger GetBig(byte[] data)
        {
            var d = (byte[])data.Clone();
            Array.Reverse(d);
            var d2 = new byte[d.Length + 1];
            Array.Copy(d, d2, d.Length);
            return new System.Numerics.BigInteger(d2);
        }
        /// <summary>
        /// Prefixes 4 random bytes with the first byte's top bit forced on, so leading zero bytes
        /// in data survive the round trip and the decrypted value has a predictable sign byte.
        /// </summary>
        byte[] AddPadding(byte[] data)
        {
            var rnd = new RNGCryptoServiceProvider();
            var pad = new byte[4];
            rnd.GetBytes(pad);
            pad[0] = (byte)(pad[0] | 0x80);

            var result = new byte[data.Length + 4];
            Array.Copy(pad, result, 4);
            Array.Copy(data, 0, result, 4, data.Length);

            return result;
        }
        byte[] RemovePadding(byte[] data)
        {
            var result = new byte[data.Length - 4];
            Array.Copy(data, result, result.Length);
            return result;
        }

        /// <summary>
        /// Returns the key as XML; only the public part unless includePrivateKey is true.
        /// </summary>
        public string ExportKey(bool includePrivateKey = false)
        {
            return rsa.ToXmlString(includePrivateKey);
        }
        public void ImportKey(string key)
        {
            rsa.FromXmlString(key);
        }
    }

    public class Crypt3Des
    {
        private TripleDESCryptoServiceProvider tripleDes;

        /// <summary>
        /// Derives the key and IV from CreateHash; with default sizes the 192-bit key takes 24
        /// bytes (20 hash bytes plus 4 zeros) and the 64-bit block takes the first 8 hash bytes.
        /// </summary>
        public Crypt3Des(string key, string salt)
        {
            tripleDes = new TripleDESCryptoServiceProvider();
            tripleDes.Key = CryptHelper.CreateHash(key, tripleDes.KeySize / 8);
            tripleDes.IV = CryptHelper.CreateHash(salt, tripleDes.BlockSize / 8);
        }

        public string EncryptString(string plaintext)
        {
            byte[] plaintextbytes = Encoding.Unicode.GetBytes(plaintext);
            var ms = new System.IO.MemoryStream();
            CryptoStream cs = new CryptoStream(ms, tripleDes.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(plaintextbytes, 0, plaintextbytes.Length);
            // FlushFinalBlock writes the padded last block; without it ms would lack the final
            // bytes.
            cs.FlushFinalBlock();

            return Convert.ToBase64String(ms.ToArray());
        }
        public string DecryptString(string encryptedtext)
        {
            try
            {
                byte[] encryptedbytes = Convert.FromBase64String(encryptedtext);
                var ms = new System.IO.MemoryStream();
                // Decrypts by writing ciphertext through a decryptor into a memory stream; a wrong
                // key or bad padding throws at FlushFinalBlock and yields an empty string.
                CryptoStream cs = new CryptoStream(ms, tripleDes.CreateDecryptor(), CryptoStreamMode.Write);
                cs.Write(encryptedbytes, 0, encryptedbytes.Length);
                cs.FlushFinalBlock();

                byte[] plaintextbytes = ms.ToArray();
                return Encoding.Unicode.GetString(plaintextbytes);
            }
            catch
            {
                string s = string.Empty;
                return s;
            }
        }
        public byte[] EncryptData(byte[] plaintextbytes)
        {
            var ms = new System.IO.MemoryStream();
            CryptoStream cs = new CryptoStream(ms, tripleDes.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(plaintextbytes, 0, plaintextbytes.Length);
            cs.FlushFinalBlock();

            return ms.ToArray();
        }
        public byte[] DecryptData(byte[] encryptedbytes)
        {
            try
            {
                var ms = new System.IO.MemoryStream();
                CryptoStream cs = new CryptoStream(ms, tripleDes.CreateDecryptor(), CryptoStreamMode.Write);
                cs.Write(encryptedbytes, 0, encryptedbytes.Length);
                cs.FlushFinalBlock();

                return ms.ToArray();
            }
            catch
            {
                return new byte[0];
            }
        }
    }

    public class CryptDPAPI
    {
        /// <summary>
        /// Full 20-byte SHA-1 of the key, passed to DPAPI as extra entropy on both protect and
        /// unprotect.
        /// </summary>
        private byte[] hashkey;

        public CryptDPAPI(string key)
        {
            hashkey = CryptHelper.CreateHash(key, -1);
        }

        public string EncryptData(string plaintext)
        {
            // LocalMachine scope ties the data to this machine rather than one user account; the
            // same entropy is required to decrypt.
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.Unicode.GetBytes(plaintext), hashkey, DataProtectionScope.LocalMachine));
        }
        public string DecryptData(string encryptedtext)
        {
            try
            {
                byte[] bytes;
                bytes = ProtectedData.Unprotect(Convert.FromBase64String(encryptedtext), hashkey, DataProtectionScope.LocalMachine);
                return Encoding.Unicode.GetString(bytes);
            }
            catch
            {
                var s = string.Empty;
                return s;

            }
        }
    }
}
