/*
 * Encrypts byte arrays with Rijndael, deriving both key and IV from a password with
 * Rfc2898DeriveBytes. Because of this, any instance built with the same password can decrypt what
 * another encrypted. Both methods hand null or empty input back unchanged.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace garsavan.Basics.Core.Wrappers.Encryption
{
	public class CryptAes
	{
		/// <summary>
		/// Salt kann nicht zufällig generiert werden, denn sonst ist die Ver- und Entschlüsselung mit 
		/// verschiedenen Instanzen nicht möglich
		/// </summary>
		private static readonly byte[] Salt = new byte[]
			{
				0x00,
				0x00,
				0x00,
				0x00,
				0x00,
				0x00,
				0x00,
				0x00,
				0x00,
				0x00,
				0x00,
				0x00,
				0x00,
				0x00,
				0x00,
				0x00
			};

		private readonly RijndaelManaged _rijindael;

		public CryptAes(string password)
		{
			var rfc = new Rfc2898DeriveBytes(password, Salt);
			// Successive GetBytes calls continue one derived stream, so the 32-byte key (256 bits)
			// and the following 16-byte IV differ. The IV length matches the default 128-bit
			// block. Swapping the two calls would change both values and break decryption of
			// existing data.
			var key = rfc.GetBytes(32);
			var iv = rfc.GetBytes(16);

			_rijindael = new RijndaelManaged
			{
				Key = key,
				IV = iv
			};
		}

		public byte[] EncryptBytes(byte[] message)
		{
			if(message == null || message.Length == 0)
				return message;

			if (_rijindael == null)
				throw new Exception();

			using (var ms = new MemoryStream())
			{
				using (var encryptor = _rijindael.CreateEncryptor())
				using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
				{
					cs.Write(message, 0, message.Length);
					cs.FlushFinalBlock();
					return ms.ToArray();
				}
			}
		}

		public byte[] DecryptBytes(byte[] message)
		{
			if (message == null || message.Length == 0)
				return message;

			if (_rijindael == null)
				throw new Exception();

			using (var ms = new MemoryStream())
			{
				using (var encryptor = _rijindael.CreateDecryptor())
				using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
				{
					cs.Write(message, 0, message.Length);
					cs.FlushFinalBlock();
					return ms.ToArray();
				}
			}
		}
	}
}
