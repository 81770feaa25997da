/*
 * Protects strings with Windows DPAPI in machine scope, using a hash of the given key as extra
 * entropy, so text protected here can only be unprotected on the same machine with the same key;
 * failures yield an empty string.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using garsavan.Basics.Core.Helpers;

namespace garsavan.Basics.Core.Wrappers.Encryption
{
	public class CryptDPAPI
	{
		private byte[] _hashkey;

		public CryptDPAPI(string key)
		{
			_hashkey = CryptHelper.CreateHash(key, -1);
		}

		public string EncryptData(string plaintext)
		{
			var cryptedbytes = ProtectedData.Protect(Encoding.Unicode.GetBytes(plaintext), _hashkey, DataProtectionScope.LocalMachine);
			return Convert.ToBase64String(cryptedbytes);
		}

		public string DecryptData(string encryptedtext)
		{
			try
			{
				var cryptedbytes = ProtectedData.Unprotect(Convert.FromBase64String(encryptedtext), _hashkey, DataProtectionScope.LocalMachine);
				return Encoding.Unicode.GetString(cryptedbytes);
			}
			catch
			{
				return string.Empty;
			}
		}
	}
}
