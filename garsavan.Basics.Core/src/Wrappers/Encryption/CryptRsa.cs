/*
 * Wraps an RSACryptoServiceProvider holding either a new key pair or one loaded from XML, and
 * offers OAEP encryption of strings and bytes. It also does raw RSA by hand with BigInteger.
 * EncryptDataPrivateKey prepends four random bytes and raises the number to the private exponent,
 * and DecryptDataPublicKey reverses these steps. The two methods therefore only work on each
 * other's output.
 */
using System;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace garsavan.Basics.Core.Wrappers.Encryption
{
	public class CryptRsa
	{
		private readonly RSACryptoServiceProvider _rsa;

		public CryptRsa()
		{
			_rsa = new RSACryptoServiceProvider();
		}

		public CryptRsa(string key)
		{
			_rsa = new RSACryptoServiceProvider();
			_rsa.FromXmlString(key);
		}

		public string EncryptString(string plaintext)
		{
			var plaintextbytes = Encoding.Unicode.GetBytes(plaintext);
			var cryptedbytes = _rsa.Encrypt(plaintextbytes, true);

			return Convert.ToBase64String(cryptedbytes);
		}

		public string DecryptString(string encryptedtext)
		{
			try
			{
				var crytpedbytes = Convert.FromBase64String(encryptedtext);
				var plaintextbytes = _rsa.Decrypt(crytpedbytes, true);

				return Encoding.Unicode.GetString(plaintextbytes);
			}
			catch
			{
				return string.Empty;
			}
		}

		public byte[] EncryptData(byte[] plaintextbytes)
		{
			var encryptedbytes = _rsa.Encrypt(plaintextbytes, true);
			return encryptedbytes;
		}

		public byte[] DecryptData(byte[] encryptedbytes)
		{
			try
			{
				var decryptedbytes = _rsa.Decrypt(encryptedbytes, true);
				return decryptedbytes;
			}
			catch
			{
				return new byte[] { };
			}
		}

		// Signieren mit RSA Private Key
		public byte[] EncryptDataPrivateKey(byte[] plaintextbytes)
		{
			if (plaintextbytes == null)
			{
				return new byte[] { };
			}

			if (_rsa.PublicOnly)
			{
				return new byte[] { };
			}

			// For a 2048-bit key this allows 256 - 6 = 250 bytes; with the 4 padding bytes the
			// number stays two bytes shorter than the modulus and so below it.
			var maxLength = _rsa.KeySize / 8 - 6;

			if (plaintextbytes.Length > maxLength)
			{
				throw new ArgumentOutOfRangeException("plaintextbytes", String.Format("Maximum data length for the current key size ({0} bits) is {1} bytes (current length: {2} bytes)", _rsa.KeySize, maxLength, plaintextbytes.Length));
			}

			var paddedplaintextbytes = AddPadding(plaintextbytes);
			var m = GetBig(paddedplaintextbytes);

			var p = _rsa.ExportParameters(true);
			var key = GetBig(p.D);
			var n = GetBig(p.Modulus);

			var c = BigInteger.ModPow(m, key, n);
			// ToByteArray gives little-endian two's-complement bytes, the same form
			// DecryptDataPublicKey reads back with new BigInteger.
			return c.ToByteArray();
		}

		// Verifizieren mit RSA Public Key
		public byte[] DecryptDataPublicKey(byte[] encryptedbytes)
		{
			try
			{
				if (encryptedbytes == null)
				{
					return new byte[] { };
				}

				var c = new BigInteger(encryptedbytes);

				var p = _rsa.ExportParameters(false);
				var key = GetBig(p.Exponent);
				var n = GetBig(p.Modulus);

				var m = BigInteger.ModPow(c, key, n);
				var paddedplaintextbytes = m.ToByteArray();

				// The high bit set on the first padding byte makes ToByteArray append a zero sign
				// byte; dropping the last byte removes it and leaves exactly the padded length.
				var plaintextbytes = new byte[paddedplaintextbytes.Length - 1];
				Array.Copy(paddedplaintextbytes, plaintextbytes, plaintextbytes.Length);

				// The bytes are still little-endian, so the four padding bytes sit at the end and
				// are cut there before reversing back to the original order.
				plaintextbytes = RemovePadding(plaintextbytes);
				Array.Reverse(plaintextbytes); // wg. BigInteger und der Endianness

				return plaintextbytes;
			}
			catch
			{
				return new byte[] { };
			}
		}

		private BigInteger GetBig(byte[] data)
		{
			// RSAParameters hold unsigned big-endian bytes; the clone leaves the key arrays
			// untouched, and the extra trailing zero keeps the value positive, so {0x80} becomes
			// 128 rather than -128.
			var cloneddata = (byte[])data.Clone();
			Array.Reverse(cloneddata); // wg. BigInteger und der Endianness

			var paddeddata = new byte[cloneddata.Length + 1];
			Array.Copy(cloneddata, paddeddata, cloneddata.Length);

			return new BigInteger(paddeddata);
		}

		private byte[] AddPadding(byte[] data)
		{
			var paddingbytes = new byte[4];
			using (var random = RandomNumberGenerator.Create())
			{
				random.GetBytes(paddingbytes);
			}
			paddingbytes[0] = (byte)(paddingbytes[0] | 0x80);

			var paddedbytes = new byte[data.Length + 4];
			Array.Copy(paddingbytes, paddedbytes, 4);
			Array.Copy(data, 0, paddedbytes, 4, data.Length);

			return paddedbytes;
		}

		private byte[] RemovePadding(byte[] data)
		{
			var cleandata = new byte[data.Length - 4];
			Array.Copy(data, cleandata, cleandata.Length);

			return cleandata;
		}

		public string ExportKey(bool includePrivateKey=false)
		{
			return _rsa.ToXmlString(includePrivateKey);
		}

		public void ImportKey(string key)
		{
			_rsa.FromXmlString(key);
		}
	}
}
