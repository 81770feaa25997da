// Stands in for SQL Server: one client connection (login, requests, transactions) and the
// execution of T-SQL batches against the SQLite files of its databases.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public class Var
    {
        public object Value;
        public string Type;
    }

    public partial class Session
    {
        [ThreadStatic] public static Session Current;
        private readonly Server srv;
        private readonly TcpClient m_client;
        private TdsStream m_tds;
        public int Spid;
        public string Login, Database = "master", InitialDatabase = "master";
        public Dictionary<string, Var> Vars = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
        public long RowCount;
        public object LastIdentity;
        public bool InTransaction;
        public string Command = "AWAITING COMMAND";
        /// <summary>The database a BACKUP or RESTORE works on: its request reports it (sys.dm_exec_requests.database_id).</summary>
        public string Working;
        public DateTime Start = DateTime.Now;
        public double PercentComplete;
        private SqliteConnection m_conn;
        private string m_connDb;
        private int m_connGeneration;
        private readonly HashSet<string> m_attached = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private TokenWriter w;
        private bool m_rpc, m_return;
        private string m_lastSql;

        public Session(Server server, TcpClient client)
        {
            srv = server;
            m_client = client;
            Spid = server.NextSpid();
        }

        public void Kill()
        {
            lock (srv.Sessions) srv.Sessions.Remove(this);
            try { m_client.Close(); } catch { }
        }

        public void Run()
        {
            Current = this;
            m_tds = new TdsStream(m_client.GetStream());
            try
            {
                while (true)
                {
                    var message = m_tds.ReadMessage(out byte type);
                    if (message == null) break;
                    if (m_tds.Reset) ResetConnection();
                    w = new TokenWriter();
                    switch (type)
                    {
                        case 0x12: m_tds.WriteMessage(4, PreLogin()); continue;
                        case 0x10: if (!DoLogin(message)) return; break;
                        case 0x01:
                            {
                                var r = new TdsReader(message);
                                r.SkipAllHeaders();
                                Request(Encoding.Unicode.GetString(message, r.Pos, message.Length - r.Pos), null, false);
                                break;
                            }
                        case 0x03: Rpc(message); break;
                        case 0x0E: TransactionRequest(message); break;
                        // An attention is acknowledged as soon as it is read, because every
                        // earlier request has already run to completion on this thread, so nothing
                        // is cancelled; SQL Server instead stops the request in progress and then
                        // sends this acknowledgement.
                        case 0x06: w.Done(0xFD, TokenWriter.DoneAttn, 0, 0); break;
                        default: continue;
                    }
                    m_tds.WriteMessage(4, w.ToArray());
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            catch (Exception ex) { Console.Error.WriteLine($"session {Spid}: {ex}"); }
            finally
            {
                lock (srv.Sessions) srv.Sessions.Remove(this);
                CloseConnection();
                m_client.Close();
            }
        }

        private byte[] PreLogin()
        {
            var ms = new MemoryStream();
            var v = Server.Version;
            var options = new List<(byte, byte[])>
            {
                (0, new byte[] { (byte)v.Major, (byte)v.Minor, (byte)(v.Build >> 8), (byte)v.Build, 0, 0 }),
                (1, new byte[] { 2 }), // encryption not supported
                (2, new byte[] { 0 }),
                (3, new byte[0]),
                (4, new byte[] { 0 }),
            };
            int offset = options.Count * 5 + 1;
            foreach (var (token, data) in options)
            {
                ms.WriteByte(token);
                ms.WriteByte((byte)(offset >> 8)); ms.WriteByte((byte)offset);
                ms.WriteByte((byte)(data.Length >> 8)); ms.WriteByte((byte)data.Length);
                offset += data.Length;
            }
            ms.WriteByte(0xFF);
            foreach (var (_, data) in options) ms.Write(data, 0, data.Length);
            return ms.ToArray();
        }

        private bool DoLogin(byte[] message)
        {
            var r = new TdsReader(message);
            int packetSize = BitConverter.ToInt32(message, 8);
            Login = r.LoginField(40);
            var password = r.LoginField(44, true);
            var database = r.LoginField(68);
            // Only the one login and password held by the server are accepted, with the login name
            // matched case-insensitively and the password matched exactly, whereas SQL Server
            // checks the credentials against its own set of logins.
            if (!string.Equals(Login, srv.Login, StringComparison.OrdinalIgnoreCase) || password != srv.Password)
            {
                w.Message(true, 18456, 14, $"Login failed for user '{Login}'.", Environment.MachineName);
                w.Done(0xFD, TokenWriter.DoneError, 0, 0);
                m_tds.WriteMessage(4, w.ToArray());
                return false;
            }
            if (!string.IsNullOrEmpty(database))
            {
                var db = srv.Find(database);
                if (db == null || db.State != 0)
                {
                    w.Message(true, 4060, 11, $"Cannot open database \"{database}\" requested by the login. The login failed.", Environment.MachineName);
                    w.Message(true, 18456, 14, $"Login failed for user '{Login}'.", Environment.MachineName);
                    w.Done(0xFD, TokenWriter.DoneError, 0, 0);
                    m_tds.WriteMessage(4, w.ToArray());
                    return false;
                }
                Database = InitialDatabase = db.Name;
            }
            lock (srv.Sessions) srv.Sessions.Add(this);
            w.EnvChange(1, Database, "master");
            w.Message(false, 5701, 0, $"Changed database context to '{Database}'.", Environment.MachineName);
            w.Collations();
            w.EnvChange(2, "us_english", "");
            w.LoginAck(Server.Version);
            if (packetSize >= 512 && packetSize <= 32767) m_tds.PacketSize = packetSize;
            w.EnvChange(4, m_tds.PacketSize.ToString(), "4096");
            w.Done(0xFD, 0, 0, 0);
            return true;
        }

        private void ResetConnection()
        {
            if (InTransaction) { try { Raw("ROLLBACK"); } catch { } InTransaction = false; }
            CloseConnection();
            Database = InitialDatabase;
        }

        private void Rpc(byte[] message)
        {
            var r = new TdsReader(message);
            r.SkipAllHeaders();
            ushort nameLength = r.UShort();
            string proc;
            // A well-known procedure id is recognized only when it is 10, the TDS id for
            // sp_executesql, and every other id becomes sp_unknown, whereas SQL Server also
            // accepts the other well-known ids such as those of sp_prepare and sp_execute.
            if (nameLength == 0xFFFF) proc = r.UShort() == 10 ? "sp_executesql" : "sp_unknown";
            else proc = r.Unicode(nameLength);
            r.UShort();
            var positional = new List<object>();
            var named = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
            while (!r.AtEnd && r.Pos < message.Length)
            {
                var name = r.BVarChar();
                r.Byte();
                var value = r.TypedValue();
                if (string.IsNullOrEmpty(name)) positional.Add(value);
                else named["@" + name.TrimStart('@')] = new Var { Value = value };
            }
            if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                var declarations = positional.Count > 1 ? Convert.ToString(positional[1]) : "";
                foreach (var (pname, ptype) in ParseDeclarations(declarations))
                    if (named.TryGetValue(pname, out var v)) v.Type = ptype;
                Request(Convert.ToString(positional.Count > 0 ? positional[0] : named.Values.FirstOrDefault()?.Value), named, true);
                return;
            }
            // A stored procedure call: run it as EXEC with its arguments as variables.
            var sb = new StringBuilder("EXEC " + proc);
            var vars = new Dictionary<string, Var>(named, StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < positional.Count; i++) vars["@__p" + i] = new Var { Value = positional[i] };
            sb.Append(" " + string.Join(", ", named.Keys.Select(k => k + " = " + k).Concat(Enumerable.Range(0, positional.Count).Select(i => "@__p" + i))));
            Request(sb.ToString(), vars, true);
        }

        public static List<(string, string)> ParseDeclarations(string text)
        {
            var list = new List<(string, string)>();
            var tokens = Lexer.Tokenize(text ?? "");
            foreach (var (a, b) in Translator.Args(tokens, 0, tokens.Count))
                if (tokens[a].Kind == Kind.Variable)
                {
                    int end = b;
                    if (tokens[end - 1].Is("OUTPUT") || tokens[end - 1].Is("OUT")) end--;
                    list.Add((tokens[a].Value, Translator.TypeText(tokens, a + 1, end).ToLowerInvariant()));
                }
            return list;
        }

        private void TransactionRequest(byte[] message)
        {
            var r = new TdsReader(message);
            r.SkipAllHeaders();
            ushort type = r.UShort();
            // The transaction descriptor is the session's Spid, so every transaction of a session
            // gets the same descriptor, unlike SQL Server, which issues a new descriptor for each
            // transaction it begins.
            var descriptor = BitConverter.GetBytes((long)Spid);
            try
            {
                if (type == 5)
                {
                    Conn();
                    Raw("BEGIN");
                    InTransaction = true;
                    w.EnvChangeBytes(8, descriptor, new byte[0]);
                }
                else if (type == 7 || type == 8)
                {
                    if (InTransaction) Raw(type == 7 ? "COMMIT" : "ROLLBACK");
                    InTransaction = false;
                    w.EnvChangeBytes(type == 7 ? (byte)9 : (byte)10, new byte[0], descriptor);
                }
                w.Done(0xFD, 0, 0, 0);
            }
            catch (SqliteException ex)
            {
                Error(Map(ex));
            }
        }

        /// <summary>Runs one request (batch or RPC) and writes its tokens.</summary>
        private void Request(string sql, Dictionary<string, Var> vars, bool rpc)
        {
            m_rpc = rpc;
            Command = "EXECUTING";
            Start = DateTime.Now;
            try
            {
                RunBatch(sql, vars);
                if (rpc) { w.ReturnStatus(0); w.Done(0xFE, 0, 0, 0); }
                else w.Done(0xFD, 0, 0, 0);
            }
            catch (SqlError e) { Error(e); }
            catch (SqliteException e) { Error(Map(e)); }
            catch (Exception e) { Console.Error.WriteLine(e); Error(new SqlError(50000, e.Message)); }
            finally { Command = "AWAITING COMMAND"; Working = null; PercentComplete = 0; }
        }

        private void Error(SqlError e)
        {
            Console.Error.WriteLine($"session {Spid}: error {e.Number}: {e.Message} (last SQLite text: {m_lastSql})");
            for (var x = e; x != null; x = x.Next) w.Message(true, x.Number, x.Class, x.Message, Environment.MachineName);
            if (m_rpc) { w.ReturnStatus(-6); w.Done(0xFE, TokenWriter.DoneError, 0, 0); }
            else w.Done(0xFD, TokenWriter.DoneError, 0, 0);
        }

        public static SqlError Map(SqliteException e)
        {
            var msg = e.Message.Split('\n').Last().Trim();
            System.Text.RegularExpressions.Match m;
            if ((m = System.Text.RegularExpressions.Regex.Match(msg, @"no such table: (?:\w+\.)?(.+)")).Success) return new SqlError(208, $"Invalid object name '{m.Groups[1].Value}'.");
            if ((m = System.Text.RegularExpressions.Regex.Match(msg, @"no such column: (.+)")).Success) return new SqlError(207, $"Invalid column name '{m.Groups[1].Value}'.");
            if ((m = System.Text.RegularExpressions.Regex.Match(msg, @"(?:table|index) (\S+) already exists")).Success) return new SqlError(2714, $"There is already an object named '{m.Groups[1].Value.Trim('"')}' in the database.");
            if ((m = System.Text.RegularExpressions.Regex.Match(msg, @"NOT NULL constraint failed: (\w+)\.(\w+)")).Success)
                return new SqlError(515, $"Cannot insert the value NULL into column '{m.Groups[2].Value}', table '{m.Groups[1].Value}'; column does not allow nulls. INSERT fails.");
            // Any SQLite UNIQUE failure becomes error 2627, whereas SQL Server reports 2601 for a
            // duplicate key in a unique index; a message that matches none of these patterns
            // becomes error 50000 with the SQLite text.
            if (msg.Contains("UNIQUE constraint failed")) return new SqlError(2627, "Violation of UNIQUE KEY constraint. Cannot insert duplicate key. " + msg);
            if ((m = System.Text.RegularExpressions.Regex.Match(msg, "near \"(.*)\": syntax error")).Success) return new SqlError(102, $"Incorrect syntax near '{m.Groups[1].Value}'.", 15);
            return new SqlError(50000, msg);
        }

        // ---- SQLite connection of the current database ----

        public SqliteConnection Conn()
        {
            if (m_conn != null && m_connDb == Database && (m_connGeneration == srv.Generation || InTransaction)) return m_conn;
            CloseConnection();
            var db = srv.Require(Database);
            m_conn = srv.Open(db.DataPath);
            m_connDb = Database;
            m_connGeneration = srv.Generation;
            foreach (var sys in new[] { "master", "msdb" })
                if (!sys.Equals(Database, StringComparison.OrdinalIgnoreCase)) Attach(sys);
            Server.Exec(m_conn, $"CREATE TEMP VIEW sys_database_files AS SELECT file_id, file_guid, type, type_desc, data_space_id, name, physical_name, state, state_desc, size, max_size, growth, is_read_only FROM {Alias("master")}.sys_master_files WHERE database_id = {db.Id}");
            return m_conn;
        }

        private void CloseConnection()
        {
            m_conn?.Dispose();
            m_conn = null;
            m_attached.Clear();
            InTransaction = false;
        }

        private void Attach(string name)
        {
            var db = srv.Require(name);
            Server.Exec(m_conn, "ATTACH DATABASE @p0 AS \"" + name.Replace("\"", "\"\"") + "\"", db.DataPath);
            m_attached.Add(name);
        }

        /// <summary>The SQLite schema name under which a database is reachable from the current connection.</summary>
        public string Alias(string name)
        {
            Conn();
            if (string.IsNullOrEmpty(name) || name.Equals(Database, StringComparison.OrdinalIgnoreCase)) return "main";
            if (!m_attached.Contains(name)) Attach(name);
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private static string Q(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        private static readonly HashSet<string> MasterViews = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "databases", "master_files", "servers", "credentials", "certificates", "asymmetric_keys", "dm_server_registry" };

        /// <summary>Maps a multi-part T-SQL object name to the SQLite name of the same object.</summary>
        public string Resolve(List<string> parts)
        {
            if (parts.Count == 1 && parts[0].Equals("sysobjects", StringComparison.OrdinalIgnoreCase)) return SystemView(null, "sys", "sysobjects");
            if (parts.Count == 1) return parts[0].StartsWith("#") ? "temp." + Q(parts[0]) : Q(parts[0]);
            if (parts.Count > 4) throw new SqlError(117, "The object name contains more than the maximum number of prefixes.", 15);
            if (parts.Count == 4)
            {
                // The stand-in is the only instance here, so a linked server name reaches it.
                using (var m = srv.Master())
                    if (Server.Scalar(m, "SELECT 1 FROM sys_servers WHERE name = @p0 COLLATE NOCASE", parts[0]) == null)
                        throw new SqlError(7202, $"Could not find server '{parts[0]}' in sys.servers. Verify that the correct server name was specified.");
                parts = parts.Skip(1).ToList();
            }
            string db = parts.Count == 3 ? parts[0] : null, schema = parts[parts.Count - 2], name = parts[parts.Count - 1];
            if (schema.Equals("sys", StringComparison.OrdinalIgnoreCase) || schema.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase))
                return SystemView(db, schema, name);
            // A two-part name whose first part is neither dbo nor guest is read as
            // database.object, whereas SQL Server reads a two-part name as schema.object for any
            // schema.
            if (db == null && !IsSchema(schema)) return Q(parts[0]) + "." + Q(parts[1]);
            if (name.StartsWith("#")) return "temp." + Q(name);
            return db == null ? Q(name) : Alias(db) + "." + Q(name);
        }

        private static bool IsSchema(string s) => s.Equals("dbo", StringComparison.OrdinalIgnoreCase) || s.Equals("guest", StringComparison.OrdinalIgnoreCase);

        private string SystemView(string db, string schema, string name)
        {
            if (MasterViews.Contains(name) && !schema.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase))
                return Alias("master") + ".sys_" + name.ToLowerInvariant();
            if (db != null && !db.Equals(Database, StringComparison.OrdinalIgnoreCase))
                throw new SqlError(208, $"Invalid object name '{db}.{schema}.{name}'.");
            var key = (schema.Equals("sys", StringComparison.OrdinalIgnoreCase) ? "sys_" : "INFORMATION_SCHEMA_") + name.ToLowerInvariant();
            Catalog.Refresh(this, key);
            return "temp." + key;
        }

        public object ObjectId(string name)
        {
            var tokens = Lexer.Tokenize(name);
            var last = tokens.LastOrDefault(t => t.IsName);
            if (last == null) return null;
            // Ids here are the sqlite_master rowid plus 1000, not SQL Server object_id values, and
            // only tables and views are found, while SQL Server's OBJECT_ID also finds procedures,
            // functions and other schema objects.
            return Server.Scalar(Conn(), "SELECT rowid + 1000 FROM sqlite_master WHERE name = @p0 COLLATE NOCASE AND type IN ('table', 'view')", last.Name);
        }

        private void Raw(string sql) => Server.Exec(Conn(), sql);
    }
}
