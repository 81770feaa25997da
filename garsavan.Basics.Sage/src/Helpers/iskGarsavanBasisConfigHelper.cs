/*
 * Reads one configuration string from the iskGarsavanBasisConfig table, keyed by client number,
 * category and three tags. When the row is flagged as encrypted, the value is decrypted with
 * Crypt3Des using a fixed key and salt. Encrypt and Decrypt share that key and salt, so a value
 * stored through Encrypt can be read back by the lookup.
 */
using System.Data;
using System.Linq;
using System.Text;
using garsavan.Basics.Core.Wrappers.Encryption;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Data;

namespace garsavan.Basics.Sage.Helpers
{
    public class iskGarsavanBasisConfigHelper
    {
        /// <summary>
        /// Filters on the Id of the given Mandant. With no matching row the default comes back
        /// unchanged, and an encrypted empty value comes back as an empty string.
        /// </summary>
        public static string GetIskGarsavanBasisConfigValue(Mandant mandant, int cat, string tag1, string tag2, string tag3, string @default = "")
        {
            var value = @default;
            // readuncommitted reads without shared locks and may return uncommitted changes.
            // Without an ORDER BY, top 1 returns whichever matching row the server yields first if
            // the key is not unique.
            string sql = @"select top 1 Value,IsEncrypted from iskGarsavanBasisConfig with (readuncommitted) where Mandant = @Mandant and Cat = @Cat and tag1 = @Tag1 and Tag2 = @Tag2 and Tag3 = @Tag3";

            var cmd = mandant.MainDevice.ConnectionAdoNet.CreateCommand(GenericCommandType.SingleStatement, sql, false);
            cmd.AppendInParameter("Mandant", typeof(short), mandant.Id);
            cmd.AppendInParameter("Cat", typeof(int), cat);
            cmd.AppendInParameter("Tag1", typeof(string), tag1);
            cmd.AppendInParameter("Tag2", typeof(string), tag2);
            cmd.AppendInParameter("Tag3", typeof(string), tag3);
            using (var r = cmd.ExecuteReader())
                if (r.Read())
                {
                    var val = r.GetString("Value");
                    var isEncrypted = r.GetBoolean("IsEncrypted");
                    value = isEncrypted ? Decrypt(val) : val;
                }
            return value;            
        }

		/// <summary>
		/// Runs the same query, but the Mandant column is matched against mandantId while the
		/// connection still comes from the given Mandant. This lets another client number's
		/// settings be read over this Mandant's connection.
		/// </summary>
		public static string GetIskGarsavanBasisConfigValue(Mandant mandant, int cat, string tag1, string tag2, string tag3, int mandantId, string @default = "")
		{
			var value = @default;
			string sql = @"select top 1 Value,IsEncrypted from iskGarsavanBasisConfig with (readuncommitted) where Mandant = @Mandant and Cat = @Cat and tag1 = @Tag1 and Tag2 = @Tag2 and Tag3 = @Tag3";

			var cmd = mandant.MainDevice.ConnectionAdoNet.CreateCommand(GenericCommandType.SingleStatement, sql, false);
			cmd.AppendInParameter("Mandant", typeof(short), mandantId);
			cmd.AppendInParameter("Cat", typeof(int), cat);
			cmd.AppendInParameter("Tag1", typeof(string), tag1);
			cmd.AppendInParameter("Tag2", typeof(string), tag2);
			cmd.AppendInParameter("Tag3", typeof(string), tag3);
			using (var r = cmd.ExecuteReader())
				if (r.Read())
				{
					var val = r.GetString("Value");
					var isEncrypted = r.GetBoolean("IsEncrypted");
					value = isEncrypted ? Decrypt(val) : val;
				}
			return value;
		}

        public static string Encrypt(string value)
        {
            // Null or empty input yields an empty string without creating the provider.
            if (string.IsNullOrEmpty(value)) return string.Empty;
            var crcPrivKey = "<CRYPT_PRIVATE_KEY>";
            var saltValue = "iskGarsavanBasisConfig";
            var provider = new Crypt3Des(crcPrivKey, saltValue);
            return provider.EncryptString(value);
        }

        public static string Decrypt(string value)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;
            var crcPrivKey = "<CRYPT_PRIVATE_KEY>";
            var saltValue = "iskGarsavanBasisConfig";
            var provider = new Crypt3Des(crcPrivKey, saltValue);
            return provider.DecryptString(value);
        }
    }
}
