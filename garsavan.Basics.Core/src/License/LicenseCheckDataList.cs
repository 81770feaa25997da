/*
 * Stores a license check for a connection and license key under a 32-bit value derived from the
 * key's hash. Entries that compare equal to the new inputs are replaced rather than duplicated.
 */
using System.Collections.Generic;
using System.Data.Common;
using garsavan.Basics.Core.Helpers;

namespace garsavan.Basics.Core.License
{
    internal class LicenseCheckDataList : List<LicenseCheckData>
    {
        internal void Add(DbConnection conn, string lizenz, int major, int minor)
        {
            var hash = CryptHelper.CreateHash(lizenz, -1);
            var x = 0;
            // XORs every hash byte past index 3 into bytes 0 to 3 in turn. For an 8-byte hash,
            // bytes 7, 6, 5 and 4 fold into bytes 0, 1, 2 and 3.
            for (var i = hash.Length - 1; i > 3; i--)
            {
                hash[x] = (byte)(hash[x] ^ hash[i]);
                x++;
                if (x==4)
                    x = 0;
            }

            // Packs bytes 0 to 3 big-endian, so byte 0 ends up in the top eight bits.
            var hashInt = 0;
            hashInt |= hash[0];
            hashInt <<= 8;
            hashInt |= hash[1];
            hashInt <<= 8;
            hashInt |= hash[2];
            hashInt <<= 8;
            hashInt |= hash[3];

            for (var i = Count - 1; i >= 0; i--)
            {
                var lcd = this[i];
                if (lcd.Equals(conn, lizenz, hashInt, major, minor))
                    RemoveAt(i);
            }

            var result = new LicenseCheckData();
            result.Init(conn, lizenz, hashInt, major, minor);
            Add(result);
        }
    }
}
