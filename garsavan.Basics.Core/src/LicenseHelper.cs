/*
 * Licence handling for both sides of the exchange. The static LicenseHelper caches
 * LicenseServer.config, builds customer licence lists from SQL or an XML file, packs them into an
 * encrypted Base64 string and back, and encodes the client's RSA request. LicenseCheckData is the
 * client side: Init binds a connection and creates the iskLicense table. Each check reads the
 * stored licence string through ConvertToLicenseList at most every five minutes. Depending on the
 * module name and the cached result, it also asks the licence server over TCP at most hourly,
 * stores the reply and reloads. LicenseCheckDataList derives from the licence text the 32-bit key
 * of its iskLicense row and replaces entries that match.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using System.Security.Cryptography;

namespace garsavan.Basics.Core
{
    /// <summary>
    /// Static helpers that share lockFlag and the config cache; every public operation except the
    /// config properties runs under lockFlag.
    /// </summary>
    public static class LicenseHelper
    {
        /// <summary>
        /// Public RSA parameters in .NET RSAKeyValue XML. LicenseCheckData passes this constant as
        /// key both when building requests and when opening stored licence strings.
        /// </summary>
        public const string publicKey = "<RSAKeyValue><Modulus>2sLqy/7rYYcH5VE7P1GvrmMgwb1HENyd9MsL60TsPeD4d5+aAMsOWoR53l12Q0XLkxcwOdn5E+CtRo8HhdBGCNHZF7JN+aMy7my51KymAnmHQELlgq1NoJ3wW9gTkRe2WOVDlUJO9oaWP9SFHFa+nQItnDIsCS8ei8xh6fVjJIE=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        private static object lockFlag = new object();

        #region "Server-Cache"
        /// <summary>
        /// An empty _LicenseDBMode marks the cache as not loaded; once a mode has been read, the
        /// file is not read again.
        /// </summary>
        private static string _LicenseDBMode = "";
        private static string _LicenseDBFile = "";
        private static string _LicenseDBConnectString = "";
        private static string _LicenseBackupFile = "";
        /// <summary>
        /// DBMode is required: a missing or empty element throws out of this method and so out of
        /// the property read. The mode then stays "", so the next read tries again. The other three
        /// settings are optional: a missing element keeps "" because its NullReferenceException is
        /// swallowed.
        /// </summary>
        private static void LoadLicenseConfig()
        {
            if (_LicenseDBMode == "")
            {
                string file = string.Format(@"{0}\{1}", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"LicenseServer.config");
                var doc = new XmlDocument();
                doc.Load(file);

                _LicenseDBMode = doc.SelectSingleNode("/config/DBMode").FirstChild.Value;
                try
                {
                    _LicenseDBFile = doc.SelectSingleNode("/config/DBFile").FirstChild.Value;
                }
                catch
                {
                }
                try
                {
                    _LicenseDBConnectString = doc.SelectSingleNode("/config/DBConnectString").FirstChild.Value;
                }
                catch
                {
                }
                try
                {
                    _LicenseBackupFile = doc.SelectSingleNode("/config/BackupFile").FirstChild.Value;
                }
                catch
                {
                }
            }
        }
        private static string GetLicenseDBMode()
        {
            LoadLicenseConfig();
            return _LicenseDBMode;
        }
        private static string GetLicenseDBFile()
        {
            LoadLicenseConfig();
            return _LicenseDBFile;
        }
        private static string GetLicenseDBConnectString()
        {
            LoadLicenseConfig();
            return _LicenseDBConnectString;
        }
        private static string GetLicenseBackupFile()
        {
            LoadLicenseConfig();
            return _LicenseBackupFile;
        }
        /// <summary>
        /// Each property loads the config on first use, without holding lockFlag when called from
        /// outside this class.
        /// </summary>
        public static string LicenseDBFile
        {
            get { return GetLicenseDBFile(); }
        }
        public static string LicenseDBConnectString
        {
            get { return GetLicenseDBConnectString(); }
        }
        public static string LicenseDBMode
        {
            get { return GetLicenseDBMode(); }
        }
        public static string LicenseBackupFile
        {
            get { return GetLicenseBackupFile(); }
        }
        #endregion

        /// <summary>
        /// Encrypts the serialized list under a key derived from licence number and version, then
        /// under a random 32-character key. The random key goes through EncryptDataPrivateKey and
        /// is placed first, after one length byte. The result is Base64 of [length][RSA
        /// block][payload], or "" on any failure, including an RSA block over 255 bytes.
        /// </summary>
        public static string ConvertToString(LicenseList list, string key, string lizenznummer, int major, int minor)
        {
            lock (lockFlag)
            {
                try
                {
                    var stream = new MemoryStream();
                    var formatter = new BinaryFormatter();

                    var key1 = new Crypt3Des(string.Format("LICENSE_KEY_PLACEHOLDER_{0}_{1}_{2}", lizenznummer, major, minor), "garsaVan");

                    var x = new byte[32];
                    var y = new RNGCryptoServiceProvider();
                    var random = new byte[32];
                    y.GetBytes(random);
                    for (int i1 = 0; i1 < 32; i1++)
                    {
                        // Keeps each key character in 32..127. For example, 97 % 96 = 1, giving
                        // 33. Encoding.ASCII therefore turns the key into a string and back
                        // unchanged.
                        x[i1] = Convert.ToByte(random[i1] % 96 + 32);
                    }

                    var key2 = new Crypt3Des(Encoding.ASCII.GetString(x), "pubLIC");
                    var key3 = new CryptRsa(key);

                    formatter.Serialize(stream, list);
                    stream.Position = 0;

                    var input = new byte[stream.Length];
                    stream.Read(input, 0, Convert.ToInt32(stream.Length));
                    stream.Close();

                    var buffer1 = key1.EncryptData(input);
                    var buffer2 = key2.EncryptData(buffer1);
                    var buffer3 = key3.EncryptDataPrivateKey(x);

                    var buffer = new byte[buffer2.Length + buffer3.Length + 1];
                    buffer[0] = Convert.ToByte(buffer3.Length);
                    Array.Copy(buffer3, 0, buffer, 1, buffer3.Length);
                    Array.Copy(buffer2, 0, buffer, buffer3.Length + 1, buffer2.Length);

                    return Convert.ToBase64String(buffer);
                }
                catch
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Inverse of ConvertToString and needs the same licence number and version. A mismatch,
        /// bad Base64 or an unresolvable type ends in an empty LicenseList after a warning. A
        /// failure while writing that warning is ignored.
        /// </summary>
        public static LicenseList ConvertToLicenseList(string s, string key, string lizenznummer, int major, int minor)
        {
            lock (lockFlag)
            {
                try
                {
                    var stream = new MemoryStream();
                    var formatter = new BinaryFormatter();
                    formatter.Binder = new DeserializationBinder();

                    byte[] buffer = Convert.FromBase64String(s);
                    // buffer[0] holds the RSA block length. For example, 128 leaves bytes 1..128
                    // for RSA and everything from index 129 on as the double-encrypted payload.
                    int len = Convert.ToInt32(buffer[0]);
                    var buffer1 = new byte[len];
                    Array.Copy(buffer, 1, buffer1, 0, len);
                    var input = new byte[buffer.Length - len - 1];
                    Array.Copy(buffer, len + 1, input, 0, input.Length);

                    var key1 = new Crypt3Des(string.Format("LICENSE_KEY_PLACEHOLDER_{0}_{1}_{2}", lizenznummer, major, minor), "garsaVan");
                    var key3 = new CryptRsa(key);

                    var x = key3.DecryptDataPublicKey(buffer1);
                    var key2 = new Crypt3Des(Encoding.ASCII.GetString(x), "pubLIC");

                    var buffer2 = key2.DecryptData(input);

                    var buffer3 = key1.DecryptData(buffer2);

                    stream.Write(buffer3, 0, buffer3.Length);
                    stream.Position = 0;

                    var o = formatter.Deserialize(stream);
                    stream.Close();

                    return (LicenseList)o;
                }
                catch (Exception ex)
                {
                    try
                    {
                        Helpers.LogHelper.WriteAppWarning("Fehler in der Lizenzprüfung", ex);
                    }
                    catch
                    {
                    }
                    return new LicenseList();
                }
            }
        }

        /// <summary>
        /// Looks up every serialized type by its full name inside the executing assembly only,
        /// ignoring the assembly name the stream records. A type not found there yields null.
        /// </summary>
        sealed class DeserializationBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type typeToDeserialize = null;
                var assem = Assembly.GetExecutingAssembly();
                typeToDeserialize = assem.GetType(typeName);
                return typeToDeserialize;
            }
        }

        /// <summary>
        /// The request is the ASCII licence text plus major and minor as two trailing bytes,
        /// RSA-encrypted and Base64-encoded. A version outside 0..255 or a null licence makes a
        /// call throw, and the result is "".
        /// </summary>
        public static string CreateLicenseRequest(string key, string lizenz, int major, int minor)
        {
            lock (lockFlag)
            {
                try
                {
                    byte[] data = Encoding.ASCII.GetBytes(lizenz);

                    Array.Resize(ref data, data.Length + 2);
                    data[data.Length - 2] = Convert.ToByte(major);
                    data[data.Length - 1] = Convert.ToByte(minor);

                    var rsa = new CryptRsa(key);

                    return Convert.ToBase64String(rsa.EncryptData(data));
                }
                catch
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Splits the decrypted bytes back: the last two are major and minor, and the rest is the
        /// licence. For example, 'A','B',3,1 gives "AB", 3, 1. Any failure returns false with
        /// zeroed outputs.
        /// </summary>
        public static bool ReadLicenseRequest(string key, string request, out string lizenz, out int major, out int minor)
        {
            lock (lockFlag)
            {
                try
                {
                    byte[] data = Convert.FromBase64String(request);
                    var rsa = new CryptRsa(key);
                    byte[] data2 = rsa.DecryptData(data);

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
        /// Reads ModulLicense and ModulData from SQL in DB mode (any letter case), or otherwise
        /// from an XML DataSet file. It returns the customer's modules that fit the version and are
        /// not past their grace end; any error clears the list.
        /// </summary>
        public static LicenseList CreateLicenseList(string lizenz, int major, int minor)
        {
            lock (lockFlag)
            {
                var list = new LicenseList();
                try
                {
                    var ds = new DataSet();
                    if (LicenseDBMode.ToUpper() == "DB")
                    {
                        var connection = new SqlConnection(LicenseDBConnectString);
                        connection.Open();

                        ds.Tables.Add("ModulLicense");
                        var da1 = new SqlDataAdapter("Select * from iskLicenseDB", connection);
                        da1.Fill(ds.Tables["ModulLicense"]);
                        da1.Dispose();

                        ds.Tables.Add("ModulData");
                        var da2 = new SqlDataAdapter("Select * from iskLicenseModulData", connection);
                        da2.Fill(ds.Tables["ModulData"]);
                        da2.Dispose();

                        connection.Close();
                        connection.Dispose();
                    }
                    else
                    {
                        string file = LicenseDBFile;
                        if (string.IsNullOrEmpty(file))
                        {
                            file = string.Format(@"{0}\{1}", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"garsavan.License.DB");
                        }
                        ds.ReadXml(file);
                    }

                    // Placeholders {1} and {2} are reused for major and minor. The minor bounds
                    // only apply at the edge majors: for MajorMin 2/MinorMin 5 up to MajorMax
                    // 4/MinorMax 0, version 3.7 passes while 2.4 and 4.1 fail.
                    var dr = ds.Tables["ModulLicense"].Select(string.Format("Kunde='{0}' and MajorMin<={1} and MajorMax>={1} and (MajorMin<{1} or MinorMin<={2}) and (MajorMax>{1} or MinorMax>={2})", (lizenz ?? string.Empty).Replace("'", "''"), major, minor));
                    if (dr.Count() > 0)
                    {
                        foreach (var d in dr)
                        {
                            var vt = Convert.ToDateTime(d["ValidTo"]);
                            var vm = Convert.ToInt32(d["ValidToMaxDays"]);
                            var vg = Convert.ToInt32(d["Grace"]);

                            // d2 is the earlier of today + ValidToMaxDays and ValidTo, and d3 = d2
                            // + Grace. For example, ValidTo 5 days ago with Grace 3 puts d3 two
                            // days ago, so the row is skipped.
                            var d2 = System.DateTime.Today.AddDays(vm);
                            if (d2 > vt)
                            {
                                d2 = vt;
                            }
                            var d3 = d2.AddDays(vg);

                            if (!(d3 < System.DateTime.Today))
                            {
                                string modulname = Convert.ToString(d["Modul"]);
                                // Module data needs exact module, major and minor; the first
                                // matching row wins, and no match leaves Data empty.
                                var dr2 = ds.Tables["ModulData"].Select(string.Format("Modul='{0}' and Major={1} and Minor={2}", modulname.Replace("'", "''"), major, minor));
                                var data = "";
                                if (dr2.Count() > 0)
                                {
                                    data = Convert.ToString(dr2[0]["Data"]);
                                }
                                var ld = new LicenseData();
                                ld.Key = modulname;
                                ld.Datum1 = d2;
                                ld.Datum2 = d3;
                                ld.Data = data;
                                list.Add(ld);
                            }
                        }
                    }

                    return list;
                }
                catch
                {
                    list.Clear();
                    return list;
                }
            }
        }
        /// <summary>
        /// Always reads from SQL, whatever DBMode says, and writes both tables as XML to
        /// BackupFile; errors are dropped without a trace.
        /// </summary>
        public static void CreateLicenseDBBackup()
        {
            lock (lockFlag)
            {
              try
                {
                    var ds = new DataSet();
                    var connection = new SqlConnection(LicenseDBConnectString);
                    connection.Open();

                    ds.Tables.Add("ModulLicense");
                    var da1 = new SqlDataAdapter("Select * from iskLicenseDB", connection);
                    da1.Fill(ds.Tables["ModulLicense"]);
                    da1.Dispose();

                    ds.Tables.Add("ModulData");
                    var da2 = new SqlDataAdapter("Select * from iskLicenseModulData", connection);
                    da2.Fill(ds.Tables["ModulData"]);
                    da2.Dispose();

                    connection.Close();
                    connection.Dispose();

                    ds.WriteXml(LicenseBackupFile);
                    ds.Dispose();
                }
                catch
                {
                }
           }
        }
    }

    /// <summary>
    /// Client-side licence state for one licence number, version and connection. The decoded
    /// licence list is cached in memory and the encoded string is stored in iskLicense under Hash.
    /// The two timestamps throttle database reloads and server requests.
    /// </summary>
    internal class LicenseCheckData
    {
        private LicenseList licenseList = new LicenseList();
        private string Lizenz;
        private int Hash;
        private int Major;
        private int Minor;
        /// <summary>
        /// Both timestamps start at DateTime.MinValue, so the first check reads the table and the
        /// first eligible check contacts the server.
        /// </summary>
        private DateTime licenseLastRefresh;
        private DateTime licenseLastRequest;
        private System.Data.Common.DbConnection connection;

        /// <summary>
        /// Stores the identity and creates iskLicense if it is absent: SQL Server syntax for
        /// SqlConnection, "create table if not exists" for any other provider. Unlike the load and
        /// save paths it does not open the connection first, and database errors propagate to the
        /// caller.
        /// </summary>
        internal void Init(System.Data.Common.DbConnection conn, string lizenz, int hash, int major, int minor)
        {
            Lizenz = lizenz;
            Major = major;
            Minor = minor;
            connection = conn;
            Hash = hash;

            var command = conn.CreateCommand();

            if (conn is System.Data.SqlClient.SqlConnection)
            {
                command.CommandText = "if not exists(select name from sysobjects where name=N'iskLicense') create table iskLicense (Hash int null, License varchar(max) null)";
            }
            else
            {
                command.CommandText = "create table if not exists iskLicense (Hash int null, License varchar(2000000000) null)";
            }
            command.ExecuteNonQuery();

            command.Dispose();
        }
        /// <summary>
        /// Unless forced, returns while the last successful read is under five minutes old. Open
        /// errors are ignored, so an already open connection still works. With no row for Hash,
        /// ExecuteScalar gives null and ToString throws, leaving list and timestamp unchanged, so
        /// the next call retries. An undecodable string yields an empty list, which is then kept
        /// for five minutes.
        /// </summary>
        private void LoadLicenseList(bool forced = false)
        {
            try
            {
                if (!forced && (licenseLastRefresh.AddMinutes(5) > DateTime.Now))
                {
                    return;
                }

                try
                {
                    connection.Open();
                }
                catch
                {
                }

                var command = connection.CreateCommand();
                command.CommandText = string.Format("select License from iskLicense where Hash={0}", Hash);
                string result = command.ExecuteScalar().ToString();
                command.Dispose();
                licenseList = LicenseHelper.ConvertToLicenseList(result, LicenseHelper.publicKey, Lizenz, Major, Minor);
                licenseLastRefresh = DateTime.Now;
            }
            catch
            {
            }
        }
        private static void AddParameter(System.Data.Common.DbCommand command, string name, object value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value;
            command.Parameters.Add(parameter);
        }
        /// <summary>
        /// Upserts the encoded licence for Hash. It counts existing rows, then updates or inserts,
        /// passing the licence as a parameter with null stored as "". Errors are swallowed, so a
        /// failed save shows only as the following forced reload returning the old list.
        /// </summary>
        private void SaveLicenseList(string license)
        {
            try
            {
                try
                {
                    connection.Open();
                }
                catch
                {
                }

                var command = connection.CreateCommand();

                command.CommandText = string.Format("select count(*) from iskLicense where Hash={0}", Hash);
                var ok = Convert.ToInt32(command.ExecuteScalar()) != 0;

                if (ok)
                {
                    command = connection.CreateCommand();
                    command.CommandText = string.Format("update iskLicense set License=@License where Hash={0}", Hash);
                    AddParameter(command, "@License", license ?? string.Empty);
                    command.ExecuteNonQuery();
                }
                else
                {
                    command = connection.CreateCommand();
                    command.CommandText = string.Format("insert into iskLicense (License, Hash) Values (@License, {0})", Hash);
                    AddParameter(command, "@License", license ?? string.Empty);
                    command.ExecuteNonQuery();
                }

                command.Dispose();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Fetches a fresh licence string at most once an hour. CreateLicenseRequest's Base64 is
        /// decoded back to raw RSA bytes and sent over TCP port 3000. The hour only starts once a
        /// connection was made, so if both connection attempts fail, the next check tries again.
        /// </summary>
        private void RequestLicenseList()
        {
            if (licenseLastRequest.AddHours(1) > DateTime.Now)
            {
                return;
            }
            string request = LicenseHelper.CreateLicenseRequest(LicenseHelper.publicKey, Lizenz, Major, Minor);
            if (string.IsNullOrEmpty(request))
            {
                return;
            }

            var client = new TcpClient();

            int port = 3000;
            string server = "licenseserver.example";

            // After a failed connect, the host name is fetched over HTTP and the whole response
            // body is used as the host. Errors from that lookup are not caught here; they reach
            // CheckModulIntern, which then answers false.
            try
            {
                client.Connect(server, port);
            }
            catch
            {
                var request2 = (HttpWebRequest)WebRequest.Create(@"http://www.vendor.example/licenseserver.html");
                request2.Method = "GET";
                using (var reader = new StreamReader(request2.GetResponse().GetResponseStream()))
                {
                    server = reader.ReadToEnd();
                }

                try
                {
                    client.Connect(server, port);
                }
                catch
                {
                    return;
                }
            }

            var stream = client.GetStream();

            byte[] bytesSent = Convert.FromBase64String(request);
            stream.Write(bytesSent, 0, bytesSent.Length);
            stream.Flush();


            int bufferSize = 32768;
            var bytes = new byte[bufferSize];
            int bytesReceived = 0;
            
            // A single Read of up to 32768 bytes is taken as the whole response. A read error or
            // zero bytes leaves the stored licence untouched but still starts the one-hour wait.
            try
            {
                bytesReceived = stream.Read(bytes, 0, bufferSize);
            }
            catch (Exception)
            {
                licenseLastRequest = DateTime.Now;
                return;
            }
            licenseLastRequest = DateTime.Now;
            if (bytesReceived == 0)
            {
                return;
            }

            bytesSent = new byte[bytesReceived];
            Array.Copy(bytes, bytesSent, bytesReceived);

            // The reply is stored Base64-encoded, the form ConvertToLicenseList expects, then
            // reloaded past the five-minute cache.
            string license2 = Convert.ToBase64String(bytesSent);
            SaveLicenseList(license2);
            LoadLicenseList(true);

            client.Close();
        }

        /// <summary>
        /// Offline counterpart of the server request: writes the Base64 request as text, which is
        /// empty if the request could not be built.
        /// </summary>
        internal void CreateLicenseRequestFile(string filename)
        {
            string request = LicenseHelper.CreateLicenseRequest(LicenseHelper.publicKey, Lizenz, Major, Minor);
            File.WriteAllText(filename, request);
        }
        /// <summary>
        /// Offline counterpart of the server reply: the file must hold the Base64 licence string.
        /// It is stored and loaded at once, ignoring both throttles.
        /// </summary>
        internal void LoadLicenseResponseFile(string filename)
        {
            string license = File.ReadAllText(filename);
            SaveLicenseList(license);
            LoadLicenseList(true);
        }

        /// <summary>
        /// The first pass over the cached list returns at once for an entry whose Datum1 is today
        /// or later, and only notes an entry still within grace (Datum2). Whether the server is
        /// then asked depends on literCheck. After a request, grace entries also count as licensed.
        /// Returns (licensed, module data); any exception gives (false, "").
        /// </summary>
        private Tuple<bool,string> CheckModulIntern(string modul)
        {
            try
            {
                bool result = false;

                LoadLicenseList();
                foreach(var ld in licenseList)
                {
                    if (modul == ld.Key)
                    {
                        if (ld.Datum1 >= System.DateTime.Today)
                        {
                            return new Tuple<bool, string>(true, ld.Data);
                        }
                        else if (ld.Datum2 >= System.DateTime.Today)
                        {
                            result = true;
                        }
                    }
                }
                // literCheck is false when the first "}" is the last character, or when the name
                // is empty. "{A1}" gives 3 < 3, false, so the server is always asked. "Reports"
                // gives -1 < 6, true, so it is asked only when a grace-only entry was found. A
                // null name throws here, and the check answers false.
                bool literCheck = modul.IndexOf("}") < (modul.Length - 1);
                if (!literCheck || (literCheck && result))
                {
                    RequestLicenseList();
                    foreach (var ld in licenseList)
                    {
                        if (modul == ld.Key)
                        {
                            if (ld.Datum1 >= System.DateTime.Today)
                            {
                                return new Tuple<bool, string>(true, ld.Data);
                            }
                            else if (ld.Datum2 >= System.DateTime.Today)
                            {
                                return new Tuple<bool, string>(true, ld.Data);
                            }
                        }
                    }
                }
                return new Tuple<bool, string>(false, "");
            }
            catch
            {
                return new Tuple<bool, string>(false, "");
            }
        }
        /// <summary>
        /// Each call runs the full CheckModulIntern, so CheckModul and GetModulData for the same
        /// module may each reload or contact the server.
        /// </summary>
        internal bool CheckModul(string modul)
        {
            try
            {
                return CheckModulIntern(modul).Item1;
            }
            catch
            {
                return false;
            }
        }
        internal string GetModulData(string modul)
        {
            try
            {
                return CheckModulIntern(modul).Item2;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Entries match when licence, Hash and version agree and both connections are non-null and
        /// of the same runtime type. The connection instances themselves are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var data = obj as LicenseCheckData;
            if (data == null)
            {
                return false;
            }

            return (Lizenz == data.Lizenz && Hash == data.Hash && Major == data.Major && Minor == data.Minor && (connection != null && data.connection != null) && connection.GetType().FullName == data.connection.GetType().FullName);
        }
        public bool Equals(LicenseCheckData data)
        {
            if (data == null)
            {
                return false;
            }

            return (Lizenz == data.Lizenz && Hash == data.Hash && Major == data.Major && Minor == data.Minor && (connection != null && data.connection != null) && connection.GetType().FullName == data.connection.GetType().FullName);
        }
        /// <summary>
        /// The parameters shadow the fields, hence this. on the stored side;
        /// LicenseCheckDataList.Add uses this overload to find entries to replace.
        /// </summary>
        public bool Equals(System.Data.Common.DbConnection connection, string Lizenz, int Hash, int Major, int Minor)
        {

            return (Lizenz == this.Lizenz && Hash == this.Hash && Major == this.Major && Minor == this.Minor && (connection != null && this.connection != null) && connection.GetType().FullName == this.connection.GetType().FullName);
        }
    }

    /// <summary>
    /// Entry list searched by LicenseCheck. This Add overload replaces every equal entry and
    /// appends the new one last, where LastOrDefault finds it for the request and response files.
    /// </summary>
    internal class LicenseCheckDataList : List<LicenseCheckData>
    {
        internal void Add(System.Data.Common.DbConnection conn, string lizenz, int major, int minor)
        {
            // Folds the hash bytes into four: from the last byte down to index 4, each is XORed
            // into x[0..3] in turn. For 8 bytes h0..h7 this gives x0^=h7, x1^=h6, x2^=h5, x3^=h4.
            // The hash needs at least four bytes.
            byte[] x = CryptHelper.CreateHash(lizenz, -1);
            int a = 0;
            for (int i = x.Length - 1; i > 3; i--)
            {
                x[a] ^= x[i];
                a++;
                if (a == 4)
                {
                    a = 0;
                }
            }
            int hash = 0;

            // x[0..3] are packed big-endian into the int, so 128 or more in x[0] makes Hash
            // negative. This value keys the iskLicense row.
            hash |= x[0];
            hash <<= 8;
            hash |= x[1];
            hash <<= 8;
            hash |= x[2];
            hash <<= 8;
            hash |= x[3];

            // Walks backwards so RemoveAt does not shift entries that are still to be checked.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                if (this[i].Equals(conn, lizenz, hash, major, minor))
                {
                    this.RemoveAt(i);
                }
            }

            var item = new LicenseCheckData();
            // Init runs before appending: if it throws, the removed entries stay gone and nothing
            // is added.
            item.Init(conn, lizenz, hash, major, minor);

            Add(item);
        }
    }
}
