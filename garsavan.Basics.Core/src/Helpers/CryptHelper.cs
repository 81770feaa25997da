/*
 * Converts strings to and from SecureString and derives byte or Base64 digests from text. The four
 * static methods share no state and can be called in any order.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace garsavan.Basics.Core.Helpers
{
    public static class CryptHelper
    {
        public static SecureString ToSecureString(string text)
        {
            var tmpPw = new SecureString();
            foreach (var ch in text)
            {
                tmpPw.AppendChar(ch);
            }
            // After MakeReadOnly, any further AppendChar on the returned instance throws, so
            // callers get a fixed value.
            tmpPw.MakeReadOnly();
            return tmpPw;
        }

        public static string FromSecureString(SecureString text)
        {
            string result;
            IntPtr ptr = Marshal.SecureStringToBSTR(text);
            try
            {
                result = Marshal.PtrToStringBSTR(ptr);
            }
            finally
            {
                // ZeroFreeBSTR zeroes the unmanaged copy before freeing it, and the finally block
                // runs even if the conversion throws.
                Marshal.ZeroFreeBSTR(ptr);
            }
            return result;
        }

        public static byte[] CreateHash(string key, int length)
        {
            var sha = new SHA1CryptoServiceProvider();
            // The fixed suffix is appended before UTF-16 encoding, so the same key always yields
            // the same 20-byte SHA-1 digest.
            var inputBytes = Encoding.Unicode.GetBytes(key + "HASH_SALT_PLACEHOLDER");
            byte[] hash = sha.ComputeHash(inputBytes);

            // -1 keeps all 20 bytes. Length 16 keeps the first 16 bytes, and length 32 appends 12
            // zero bytes.
            if (length != -1)
                Array.Resize(ref hash, length);
            return hash;
        }

        public static string GetMd5Hash(string plaintext)
        {
            // Null and empty input give an empty string rather than the digest of zero bytes.
            if (string.IsNullOrEmpty(plaintext))
            {
                return string.Empty;
            }

            MD5 md5 = new MD5CryptoServiceProvider();

            var InputBytes = Encoding.Unicode.GetBytes(plaintext);
            byte[] hash = md5.ComputeHash(InputBytes);
            // The 16-byte MD5 digest becomes a 24-character Base64 string.
            return Convert.ToBase64String(hash);
        }
    }
}
