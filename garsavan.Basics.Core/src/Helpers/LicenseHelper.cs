/*
 * Server-side licence handling: settings come from a LicenseServer.config beside the assembly,
 * which is read once and cached. Customer licence lists are built from a SQL database or an XML
 * file, and such lists are turned into an encrypted Base64 licence string and back. A client's
 * request is RSA-encrypted licence text plus two version bytes. ReadLicenseRequest recovers the
 * licence and version, CreateLicenseList selects the matching modules that are still valid,
 * ConvertToString packs them for return, and ConvertToLicenseList undoes the packing under a
 * type-restricting binder. The six public operations share one lock and answer failures with an
 * empty string, an empty list, false, or only a log entry.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using garsavan.Basics.Core.Wrappers.Encryption;
using garsavan.Logging;

using System.Data;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;

namespace garsavan.Basics.Core.Helpers
{
    public static class LicenseHelper
    {
        /// <summary>
        /// Public RSA parameters (modulus and exponent) in .NET's RSAKeyValue XML layout; the
        /// methods of this class take their RSA key as a parameter instead of reading this
        /// constant.
        /// </summary>
        public const string PublicKey =
            "<RSAKeyValue><Modulus>2sLqy/7rYYcH5VE7P1GvrmMgwb1HENyd9MsL60TsPeD4d5+aAMsOWoR53l12Q0XLkxcwOdn5E+CtRo8HhdBGCNHZF7JN+aMy7my51KymAnmHQELlgq1NoJ3wW9gTkRe2WOVDlUJO9oaWP9SFHFa+nQItnDIsCS8ei8xh6fVjJIE=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        /// <summary>
        /// Guards every public operation below, so no two of them run at the same time.
        /// LoadLicenseConfig itself is not locked when it is reached through the public properties.
        /// </summary>
        private static readonly object LockFlag = new object();

        /// <summary>
        /// Each property runs the lazy config load first, so reading one before
        /// LicenseServer.config exists throws from XmlDocument.Load.
        /// </summary>
        public static string LicenseDbFile
        {
            get { return GetLicenseDbFile(); }
        }

        public static string LicenseDbConnectString
        {
            get { return GetLicenseDbConnectString(); }
        }

        public static string LicenseDbMode
        {
            get { return GetLicenseDbMode(); }
        }

        public static string LicenseBackupFile
        {
            get { return GetLicenseBackupFile(); }
        }

        /// <summary>
        /// Doubles as the loaded flag: "" means not yet loaded. A missing DBMode element stores
        /// null, which also counts as loaded, so the file is not read again.
        /// </summary>
        private static string _licenseDbMode = "";

        private static string _licenseDbFile = "";

        private static string _licenseDbConnectString = "";

        private static string _licenseBackupFile = "";

        /// <summary>
        /// Each of the four settings is the first child's value (the text) of a /config element. An
        /// absent element gives null. DBMode is read outside any try, so a DBMode element that is
        /// present but empty throws to the caller. The other three swallow that case and keep their
        /// previous value, which is "" on the first load.
        /// </summary>
        private static void LoadLicenseConfig()
        {
            if (_licenseDbMode != "")
                return;
            string filename = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\LicenseServer.config";
            XmlDocument doc = new XmlDocument();
            doc.Load(filename);
            XmlNode node = doc.SelectSingleNode("/config/DBMode");
            _licenseDbMode = node != null ? node.FirstChild.Value : null;
            try
            {
                node = doc.SelectSingleNode("/config/DBFile");
                _licenseDbFile = node != null ? node.FirstChild.Value : null;
            }
            catch
            {
            }
            try
            {
                node = doc.SelectSingleNode("/config/DBConnectString");
                _licenseDbConnectString = node != null ? node.FirstChild.Value : null;
            }
            catch
            {
            }
            try
            {
                node = doc.SelectSingleNode("/config/BackupFile");
                _licenseBackupFile = node != null ? node.FirstChild.Value : null;
            }
            catch
            {
            }
        }


        private static string GetLicenseDbMode()
        {
            LoadLicenseConfig();
            return _licenseDbMode;
        }

        private static string GetLicenseDbFile()
        {
            LoadLicenseConfig();
            return _licenseDbFile;
        }

        private static string GetLicenseDbConnectString()
        {
            LoadLicenseConfig();
            return _licenseDbConnectString;
        }

        private static string GetLicenseBackupFile()
        {
            LoadLicenseConfig();
            return _licenseBackupFile;
        }

        /// <summary>
        /// Packs a licence list into Base64 of [RSA block length as one byte][RSA block][payload].
        /// The payload is the BinaryFormatter image of the list, encrypted twice with 3DES. The
        /// first key is built from the licence number and version, the second from a fresh random
        /// 32-character text. That random key travels in the RSA block, produced by
        /// EncryptDataPrivateKey under key. Any failure yields an empty string.
        /// </summary>
        public static string ConvertToString(LicenseList list, string key, string lizenznummer, int major, int minor)
        {
            lock (LockFlag)
            {
                try
                {
                    var ms = new MemoryStream();
                    var formatter = new BinaryFormatter();
                    var crypt3Des = new Crypt3Des(
                        string.Format("KEY_PLACEHOLDER_{0}_{1}_{2}", lizenznummer, major, minor), "SALT_PLACEHOLDER_1"
                        );
                    var cryptData = new byte[32];
                    var rnd = new RNGCryptoServiceProvider();
                    var rndBytes = new byte[32];
                    rnd.GetBytes(rndBytes);
                    for (int i = 0; i < 32; i++)
                    {
                        // Maps each random byte into 32..127. For example, 200 % 96 = 8, giving
                        // 40. This keeps the key text single-byte ASCII, so the reader rebuilds
                        // the same string with Encoding.ASCII.GetString.
                        cryptData[i] = Convert.ToByte(rndBytes[i] % 96 + 32);
                    }
                    var cryptData2 = Encoding.ASCII.GetString(cryptData);
                    var crypt3DesPubLic = new Crypt3Des(
                        cryptData2, "SALT_PLACEHOLDER_2"
                        );
                    var cryptRsa = new CryptRsa(key);

                    formatter.Serialize(ms, list);
                    ms.Position = 0;
                    var s = new byte[ms.Length];
                    ms.Read(s, 0, Convert.ToInt32(ms.Length));
                    ms.Close();

                    // The licence-bound layer is inner and the random-key layer outer;
                    // ConvertToLicenseList peels them in the reverse order.
                    var s2 = crypt3Des.EncryptData(s);
                    var s3 = crypt3DesPubLic.EncryptData(s2);

                    // Only the 32 random key bytes go through RSA; the serialized list itself is
                    // protected by the two 3DES layers.
                    var s4 = cryptRsa.EncryptDataPrivateKey(cryptData);

                    var s5 = new byte[s3.Length + s4.Length + 1];

                    // The RSA block length must fit in one byte: a block over 255 bytes makes
                    // Convert.ToByte throw, and the method returns "". Example: a 128-byte RSA
                    // block and a 400-byte payload give 529 bytes, with first byte 128.
                    s5[0] = Convert.ToByte(s4.Length);
                    Array.Copy(s4, 0, s5, 1, s4.Length);
                    Array.Copy(s3, 0, s5, s4.Length + 1, s3.Length);
                    return Convert.ToBase64String(s5);
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Reverses ConvertToString. It splits the input at the leading length byte, recovers the
        /// random key through DecryptDataPublicKey, strips the outer and then the inner 3DES layer,
        /// and deserializes. lizenznummer, major and minor must equal those used when packing, or
        /// the inner layer fails. Any error (bad Base64, empty input, wrong key, rejected type) is
        /// logged and an empty LicenseList is returned, which looks the same as a licence without
        /// modules.
        /// </summary>
        public static LicenseList ConvertToLicenseList(string s, string key, string lizenznummer, int major, int minor)
        {
            lock (LockFlag)
            {
                try
                {
                    var ms = new MemoryStream();
                    var formatter = new BinaryFormatter
                    {
                        Binder = new DeserializationBinder()
                    };

                    var s5 = Convert.FromBase64String(s);
                    // With the example above, l1 = 128, s4 takes bytes 1..128 and s3 the 400 bytes
                    // from index 129. A length byte larger than the data makes Array.Copy throw
                    // into the catch.
                    int l1 = Convert.ToInt32(s5[0]);

                    var s4 = new byte[l1];
                    Array.Copy(s5, 1, s4, 0, l1);

                    var s3 = new byte[s5.Length - l1 - 1];
                    Array.Copy(s5, l1 + 1, s3, 0, s3.Length);

                    var crypt3Des = new Crypt3Des(string.Format("KEY_PLACEHOLDER_{0}_{1}_{2}", lizenznummer, major, minor), "SALT_PLACEHOLDER_1");
                    var cryptRsa = new CryptRsa(key);

                    var s4b = cryptRsa.DecryptDataPublicKey(s4);

                    var cryptData2 = Encoding.ASCII.GetString(s4b);
                    var crypt3DesPubLic = new Crypt3Des(cryptData2, "SALT_PLACEHOLDER_2");

                    var s2 = crypt3DesPubLic.DecryptData(s3);
                    var plain = crypt3Des.DecryptData(s2);
                    ms.Write(plain, 0, plain.Length);
                    ms.Position = 0;
                    var dt = (LicenseList)formatter.Deserialize(ms);
                    ms.Close();
                    return dt;
                }
                catch (Exception endEx)
                {
                    Log.Error("Fehler in der Lizenzprüfung", endEx);

                    return new LicenseList();
                }
            }
        }

        /// <summary>
        /// Layout before RSA is the ASCII licence text followed by major and minor as one byte
        /// each. For example, "AB12" with 3 and 1 gives six bytes: 'A','B','1','2',3,1. A version
        /// outside 0..255 makes Convert.ToByte throw, giving an empty result; non-ASCII characters
        /// become '?' under Encoding.ASCII.
        /// </summary>
        public static string CreateLicenseRequest(string key, string lizenz, int major, int minor)
        {
            lock (LockFlag)
            {
                try
                {
                    var data = Encoding.ASCII.GetBytes(lizenz);
                    Array.Resize(ref data, data.Length + 2);
                    data[data.Length - 2] = Convert.ToByte(major);
                    data[data.Length - 1] = Convert.ToByte(minor);

                    var cryptRsa = new CryptRsa(key);
                    var data2 = cryptRsa.EncryptData(data);
                    return Convert.ToBase64String(data2);
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Inverse of CreateLicenseRequest: the last two decrypted bytes are major and minor, and
        /// the rest is the licence text. Any failure, including data shorter than two bytes,
        /// returns false with an empty licence and zero versions.
        /// </summary>
        public static bool ReadLicenseRequest(string key, string request, out string lizenz, out int major, out int minor)
        {
            lock (LockFlag)
            {
                try
                {
                    var data = Convert.FromBase64String(request);
                    var cryptRsa = new CryptRsa(key);
                    var data2 = cryptRsa.DecryptData(data);
                    major = Convert.ToInt32(data2[data2.Length - 2]);
                    minor = Convert.ToInt32(data2[data2.Length - 1]);
                    Array.Resize(ref data2, data2.Length - 2);
                    lizenz = Encoding.ASCII.GetString(data2);
                    return true;
                }
                catch
                {
                    lizenz = string.Empty;
                    major = 0;
                    minor = 0;
                    return false;
                }
            }
        }

        /// <summary>
        /// Loads both licence tables, from SQL when DBMode is "DB" in any letter case and otherwise
        /// from an XML DataSet file. It returns one LicenseData per licence row that matches
        /// customer and version and is not past its grace end. Any exception, including a missing
        /// config, table or column, clears what was collected and returns an empty list.
        /// </summary>
        public static LicenseList CreateLicenseList(string lizenz, int major, int minor)
        {
            lock (LockFlag)
            {
                var licenseList = new LicenseList();
                try
                {
                    var ds = new DataSet();
                    if (LicenseDbMode.ToUpper() == "DB")
                    {
                        var con = new SqlConnection(LicenseDbConnectString);
                        con.Open();

                        ds.Tables.Add("ModulLicense");
                        var adapter = new SqlDataAdapter("Select * from iskLicenseDB", con);
                        adapter.Fill(ds.Tables["ModulLicense"]);
                        adapter.Dispose();

                        ds.Tables.Add("ModulData");
                        adapter = new SqlDataAdapter("Select * from iskLicenseModulData", con);
                        adapter.Fill(ds.Tables["ModulData"]);
                        adapter.Dispose();

                        con.Close();
                        con.Dispose();
                    }
                    else
                    {
                        // Without DBFile, the default file lies beside the assembly. The XML must
                        // hold tables named ModulLicense and ModulData, the names
                        // CreateLicenseDbBackup writes.
                        var dbname = string.IsNullOrEmpty(LicenseDbFile) ? string.Format("{0}\\{1}", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "garsavan.License.DB") : LicenseDbFile;
                        ds.ReadXml(dbname);
                    }

                    // Quotes are doubled because the customer value sits inside a DataTable
                    // expression string literal.
                    var escapedLizenz = (lizenz ?? string.Empty).Replace("'", "''");
                    // Major must lie in MajorMin..MajorMax, and the minor bounds apply only at
                    // those edge majors. Example, for a row from 2.5 to 4.0: version 2.3 fails (5
                    // <= 3 is false), 3.0 passes, and 4.1 fails (0 >= 1 is false).
                    DataRow[] rows = ds.Tables["ModulLicense"].Select(
                      string.Format("Kunde='{0}' and MajorMin<={1} and MajorMax>={2} and (MajorMin<{3} or MinorMin<={4}) and (MajorMax>{5} or MinorMax>={6})",
                      escapedLizenz, major, major, major, minor, major, minor));
                    if (rows.Any())
                    {
                        foreach (DataRow row in rows)
                        {
                            DateTime endDate = Convert.ToDateTime(row["ValidTo"]);
                            int validToMaxDays = Convert.ToInt32(row["ValidToMaxDays"]);
                            int grace = Convert.ToInt32(row["Grace"]);

                            // Datum1 is the earlier of today + ValidToMaxDays and ValidTo, and
                            // Datum2 adds Grace to it. For example, ValidToMaxDays 30, ValidTo 100
                            // days ahead and Grace 14 give today+30 and today+44. Rows whose
                            // Datum2 is already before today are skipped.
                            DateTime date1 = DateTime.Today.AddDays(validToMaxDays);
                            if (date1 > endDate)
                                date1 = endDate;

                            DateTime date2 = date1.AddDays(grace);
                            if (date2 < DateTime.Today)
                                continue;

                            string key = Convert.ToString(row["Modul"]);
                            // Module data must match module, major and minor exactly; only the
                            // first matching row counts, and no match leaves "".
                            DataRow[] rows2 = ds.Tables["ModulData"].Select(string.Format("Modul='{0}' and Major={1} and Minor={2}",
                              key.Replace("'", "''"), major, minor));
                            string data = "";
                            if (rows2.Any())
                            {
                                data = Convert.ToString(rows2[0]["Data"]);
                            }

                            // LicenseCheckData treats Datum1 on or after today as fully valid and
                            // Datum2 on or after today as grace.
                            var licenseData = new LicenseData
                            {
                                Key = key,
                                Datum1 = date1,
                                Datum2 = date2,
                                Data = data
                            };

                            licenseList.Add(licenseData);
                        }
                    }

                    return licenseList;
                }
                catch
                {
                    licenseList.Clear();
                    return licenseList;
                }
            }
        }

        /// <summary>
        /// Copies both SQL tables into a DataSet and writes it as XML to BackupFile. It always
        /// reads the database, whatever DBMode says, and the file can serve as DBFile in file mode.
        /// Failures are only logged.
        /// </summary>
        public static void CreateLicenseDbBackup()
        {
            lock (LockFlag)
            {
                try
                {
                    var ds = new DataSet();
                    var con = new SqlConnection(LicenseDbConnectString);

                    con.Open();

                    ds.Tables.Add("ModulLicense");
                    var adapter = new SqlDataAdapter("Select * from iskLicenseDB", con);
                    adapter.Fill(ds.Tables["ModulLicense"]);
                    adapter.Dispose();

                    ds.Tables.Add("ModulData");
                    adapter = new SqlDataAdapter("Select * from iskLicenseModulData", con);
                    adapter.Fill(ds.Tables["ModulData"]);
                    adapter.Dispose();

                    con.Close();
                    con.Dispose();

                    ds.WriteXml(LicenseBackupFile);

                    ds.Dispose();
                }
                catch (Exception endEx)
                {
                    Log.Error("Fehler in CreateLicenseDbBackup", endEx);
                }
            }
        }

        /// <summary>
        /// Limits which types BinaryFormatter may create while reading a licence. A type is
        /// resolved by its assembly-qualified name, or else by name inside this assembly. An
        /// unknown or disallowed type throws SerializationException, which ConvertToLicenseList
        /// turns into an empty list.
        /// </summary>
        private sealed class DeserializationBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                var type = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName), false)
                           ?? Assembly.GetExecutingAssembly().GetType(typeName);
                if (type == null || !IsAllowed(type))
                    throw new SerializationException(string.Format("Typ {0} ist in Lizenzdaten nicht zulässig.", typeName));
                return type;
            }

            /// <summary>
            /// Allowed types are the two licence types, primitives, enums, string, DateTime,
            /// decimal, TimeSpan and Guid. Arrays and Nullable of allowed types are also allowed,
            /// as are core-library System.Collections.Generic types whose type arguments are all
            /// allowed. List&lt;LicenseData&gt; passes; Dictionary&lt;string, object&gt; fails
            /// because object is not allowed.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                if (type == typeof(LicenseList) || type == typeof(LicenseData))
                    return true;
                if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) ||
                    type == typeof(decimal) || type == typeof(TimeSpan) || type == typeof(Guid))
                    return true;
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
                    return type.GetGenericArguments().All(IsAllowed);
                if (type.IsGenericType && type.Assembly == typeof(object).Assembly && type.Namespace == "System.Collections.Generic")
                    return type.GetGenericArguments().All(IsAllowed);
                return false;
            }
        }
    }
}
