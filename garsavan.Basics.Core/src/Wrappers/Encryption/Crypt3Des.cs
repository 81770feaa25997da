/*
 * Wraps TripleDES with a key and IV derived once in the constructor from two strings through
 * CryptHelper.CreateHash, and offers encryption for Base64 text and for raw bytes. Strings are
 * encoded as UTF-16 (Encoding.Unicode), so decryption only round-trips text made by an instance
 * with the same key and salt.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using garsavan.Basics.Core.Helpers;

namespace garsavan.Basics.Core.Wrappers.Encryption
{
	public class Crypt3Des
	{
		private readonly TripleDESCryptoServiceProvider _tripleDes;

		public Crypt3Des(string key, string salt)
		{
			_tripleDes = new TripleDESCryptoServiceProvider();
			// KeySize is in bits and >> 3 divides by 8, so the default 192-bit key asks for 24
			// bytes; the 64-bit block gives an 8-byte IV.
			_tripleDes.Key = CryptHelper.CreateHash(key, _tripleDes.KeySize >> 3);
			_tripleDes.IV = CryptHelper.CreateHash(salt, _tripleDes.BlockSize / 8);
		}

		public string EncryptString(string plaintext)
		{
			var plaintextbytes = Encoding.Unicode.GetBytes(plaintext);

			var ms = new MemoryStream();
			var cs = new CryptoStream(ms, _tripleDes.CreateEncryptor(), CryptoStreamMode.Write);

			cs.Write(plaintextbytes, 0, plaintextbytes.Length);
			// FlushFinalBlock writes the last padded block; without it the output would lack its
			// final bytes.
			cs.FlushFinalBlock();

			return Convert.ToBase64String(ms.ToArray());
		}

		public string DecryptString(string encryptedtext)
		{
			try
			{
				var encryptedbytes = Convert.FromBase64String(encryptedtext);

				var ms = new MemoryStream();
				var cs = new CryptoStream(ms, _tripleDes.CreateDecryptor(), CryptoStreamMode.Write);

				cs.Write(encryptedbytes, 0, encryptedbytes.Length);
				cs.FlushFinalBlock();

				return Encoding.Unicode.GetString(ms.ToArray());
			}
			catch
			{
				// Any failure, such as bad Base64 or a wrong key, gives an empty string, which
				// callers cannot tell apart from encrypted empty text.
				return string.Empty;
			}
		}

		public byte[] EncryptData(byte[] plaintextbytes)
		{
			var ms = new MemoryStream();
			var cs = new CryptoStream(ms, _tripleDes.CreateEncryptor(), CryptoStreamMode.Write);

			cs.Write(plaintextbytes, 0, plaintextbytes.Length);
			cs.FlushFinalBlock();

			return ms.ToArray();
		}

		public byte[] DecryptData(byte[] encryptedbytes)
		{
			try
			{
				var ms = new MemoryStream();
				var cs = new CryptoStream(ms, _tripleDes.CreateDecryptor(), CryptoStreamMode.Write);

				cs.Write(encryptedbytes, 0, encryptedbytes.Length);
				cs.FlushFinalBlock();

				return ms.ToArray();
			}
			catch
			{
				return new byte[] { };
			}
		}
	}
}
