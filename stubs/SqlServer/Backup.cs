// Stands in for SQL Server: BACKUP and RESTORE. A backup file holds backup sets, each a header
// (database, type, dates, LSNs, position, files) and its stripe of a copy of the database file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    public class BackupSet
    {
        public Dictionary<string, string> H = new Dictionary<string, string>();
        public byte[] Data;
        public string this[string key] { get => H.TryGetValue(key, out var v) ? v : null; set => H[key] = value; }
        public long L(string key) => this[key] == null ? 0 : long.Parse(this[key], CultureInfo.InvariantCulture);
        public long? N(string key) => string.IsNullOrEmpty(this[key]) ? (long?)null : L(key);
        public DateTime D(string key) => DateTime.ParseExact(this[key], Values.DateFormat, CultureInfo.InvariantCulture);
        public Guid G(string key) => Guid.Parse(this[key]);
        public int Type => (int)L("BackupType");
    }

    public class Backup
    {
        private const string Magic = "SQLSTANDIN-BACKUP-1";
        private readonly Session s;
        private readonly Server srv;
        public Backup(Session session, Server server) { s = session; srv = server; }

        // ---- backup file format ----

        public static List<BackupSet> ReadFile(string shown)
        {
            var path = Server.MapPath(shown);
            if (!File.Exists(path))
                throw Fail(3201, $"Cannot open backup device '{shown}'. Operating system error 2(The system cannot find the file specified.).");
            var sets = new List<BackupSet>();
            using (var r = new BinaryReader(File.OpenRead(path)))
            {
                if (r.BaseStream.Length < Magic.Length + 1 || r.ReadString() != Magic)
                    throw Fail(3241, $"The media family on device '{shown}' is incorrectly formed. SQL Server cannot process this media family.");
                while (r.BaseStream.Position < r.BaseStream.Length)
                {
                    var set = new BackupSet();
                    foreach (var line in r.ReadString().Split('\n').Where(l => l.Length > 0))
                    {
                        int eq = line.IndexOf('=');
                        set.H[line.Substring(0, eq)] = line.Substring(eq + 1).Replace("\\n", "\n");
                    }
                    set.Data = r.ReadBytes(r.ReadInt32());
                    sets.Add(set);
                }
            }
            return sets;
        }

        private static void WriteFile(string shown, List<BackupSet> sets)
        {
            var path = Server.MapPath(shown);
            try
            {
                using (var w = new BinaryWriter(File.Create(path)))
                {
                    w.Write(Magic);
                    foreach (var set in sets)
                    {
                        w.Write(string.Concat(set.H.Select(p => p.Key + "=" + (p.Value ?? "").Replace("\n", "\\n") + "\n")));
                        w.Write(set.Data.Length);
                        w.Write(set.Data);
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                throw Fail(3201, $"Cannot open backup device '{shown}'. Operating system error 3(The system cannot find the path specified.).", "BACKUP DATABASE");
            }
        }

        private static SqlError Fail(int number, string message, string what = "RESTORE DATABASE") =>
            new SqlError(number, message, 16, new SqlError(3013, $"{what} is terminating abnormally."));

        // ---- statement parts ----

        /// <summary>Reads "DISK = x, DISK = y" from position i; returns the device paths and moves i past them.</summary>
        private List<string> Devices(List<Token> st, ref int i)
        {
            var list = new List<string>();
            while (i < st.Count && (st[i].Is("DISK") || st[i].Is("URL") || st[i].Is("TAPE")))
            {
                // Only DISK devices are taken here. URL and TAPE fail with 3206, whereas SQL
                // Server can back up to and restore from both.
                if (!st[i].Is("DISK")) throw new SqlError(3206, $"Backup device type {st[i].Text} is not supported by this server.", 16);
                int end = i + 2;
                while (end < st.Count && !st[end].IsP(",") && !st[end].Is("WITH") && !st[end].Is("MIRROR")) end++;
                var device = Values.ToText(s.Eval(st, i + 2, end));
                // A relative name is taken from the instance's default backup folder.
                bool rooted = device.StartsWith("/") || device.StartsWith("\\") || (device.Length > 1 && device[1] == ':');
                list.Add(rooted ? device : Path.Combine(srv.Property("InstanceDefaultBackupPath").ToString(), device));
                i = end;
                if (i < st.Count && st[i].IsP(",")) i++;
            }
            return list;
        }

        /// <summary>Reads the WITH options: name (upper case) to value text, or "" when it has none.</summary>
        private Dictionary<string, string> Options(List<Token> st, int i, List<(string, string)> moves)
        {
            var options = new Dictionary<string, string>();
            if (i >= st.Count || !st[i].Is("WITH")) return options;
            foreach (var (a, b) in Translator.Args(st, i + 1, st.Count))
            {
                var key = st[a].Value;
                if (key == "MOVE")
                {
                    int to = Enumerable.Range(a, b - a).First(x => st[x].Is("TO"));
                    moves.Add((Values.ToText(s.Eval(st, a + 1, to)), Values.ToText(s.Eval(st, to + 1, b))));
                }
                else if (b - a >= 3 && st[a + 1].IsP("=")) options[key] = Values.ToText(s.Eval(st, a + 2, b));
                else options[key] = "";
            }
            return options;
        }

        // ---- BACKUP ----

        public void Run(List<Token> st)
        {
            bool log = st[1].Is("LOG");
            var dbName = st[2].Kind == Kind.Variable ? Values.ToText(s.Eval(st, 2, 3)) : st[2].Name;
            int i = st.FindIndex(t => t.Is("TO")) + 1;
            // A FILE or FILEGROUP backup only changes the recorded backup type, and the whole
            // database is still copied. SQL Server backs up only the named files.
            bool fileBackup = st.Take(i).Any(t => t.Is("FILE") || t.Is("FILEGROUP"));
            var devices = Devices(st, ref i);
            var mirrors = new List<List<string>>();
            while (i < st.Count && st[i].Is("MIRROR")) { i += 2; mirrors.Add(Devices(st, ref i)); }
            var o = Options(st, i, new List<(string, string)>());
            var what = log ? "BACKUP LOG" : "BACKUP DATABASE";
            var db = srv.Find(dbName) ?? throw new SqlError(911, $"Database '{dbName}' does not exist. Make sure that the name is entered correctly.", 16, new SqlError(3013, $"{what} is terminating abnormally."));
            if (db.State != 0) throw Fail(3007, $"The backup of database '{db.Name}' cannot be performed because the database is not online.", what);
            if (db.Name == "tempdb") throw Fail(3147, "Backup and restore operations are not allowed on database tempdb.", what);
            if (mirrors.Any() && !o.ContainsKey("FORMAT"))
                throw Fail(3215, "Use WITH FORMAT to create a new mirrored backup set.", what);
            if (mirrors.Any(m => m.Count != devices.Count))
                throw Fail(3010, "Invalid backup mirror specification. All mirrors must have the same number of members.", what);
            bool diff = o.ContainsKey("DIFFERENTIAL"), copyOnly = o.ContainsKey("COPY_ONLY");
            // With ENCRYPTION, only the existence of the named certificate or asymmetric key is
            // checked. The data is not encrypted and the media set is recorded as unencrypted,
            // unlike SQL Server.
            int encryption = st.FindIndex(t => t.Is("ENCRYPTION"));
            if (encryption >= 0)
            {
                int key = st.FindIndex(encryption, t => t.Is("CERTIFICATE") || t.Is("KEY"));
                var encryptor = st[key + 2].Name;
                using (var m = srv.Master())
                    if (Server.Scalar(m, $"SELECT name FROM {(st[key].Is("KEY") ? "sys_asymmetric_keys" : "sys_certificates")} WHERE name = @p0", encryptor) == null)
                        throw Fail(15151, $"Cannot find the {(st[key].Is("KEY") ? "asymmetric key" : "certificate")} '{encryptor}', because it does not exist or you do not have permission.", what);
            }
            if (log && db.Recovery == "SIMPLE")
                throw Fail(4208, $"The statement BACKUP LOG is not allowed while the recovery model is SIMPLE. Use BACKUP DATABASE or change the recovery model using ALTER DATABASE.", what);
            if ((log || diff) && db.FullCheckpointLsn == null)
                throw Fail(log ? 4214 : 3035, log ? "BACKUP LOG cannot be performed because there is no current database backup."
                    : $"Cannot perform a differential backup for database \"{db.Name}\", because a current database backup does not exist. Perform a full database backup by reissuing BACKUP DATABASE, omitting the WITH DIFFERENTIAL option.", what);
            if (diff && db.Name == "master") throw Fail(3024, "You can only perform a full backup of the master database. Use BACKUP DATABASE to back up the entire master database.", what);

            s.Command = what;
            s.Working = db.Name;
            var start = DateTime.Now;
            // Every backup, log and differential ones included, holds a full copy of the database
            // file. SQL Server puts only log records into a log backup and only changed extents
            // into a differential one.
            var data = Snapshot(db.DataPath);
            // LSNs are not taken from a log: a backup uses the database's counter plus 100. With a
            // counter of 1000, a full backup records first and checkpoint LSN 1100 and last LSN
            // 1101. These values order the backups here but do not match SQL Server's.
            long lsn = db.Lsn + 100, first, last, checkpoint;
            long dbBackupLsn = db.FullCheckpointLsn ?? 0;
            if (log) { first = db.LastLogLsn ?? lsn; last = lsn; checkpoint = db.FullCheckpointLsn ?? lsn; }
            else { first = lsn; checkpoint = lsn; last = lsn + 1; }
            var set = new BackupSet();
            set["BackupName"] = o.TryGetValue("NAME", out var n) ? n : "";
            set["BackupDescription"] = o.TryGetValue("DESCRIPTION", out var d) ? d : "";
            set["BackupType"] = log ? "2" : fileBackup ? (diff ? "6" : "4") : diff ? "5" : "1";
            set["DatabaseName"] = db.Name;
            set["ServerName"] = Environment.MachineName;
            set["MachineName"] = Environment.MachineName;
            set["UserName"] = s.Login;
            set["DatabaseCreationDate"] = db.Created.ToString(Values.DateFormat, CultureInfo.InvariantCulture);
            set["BackupStartDate"] = start.ToString(Values.DateFormat, CultureInfo.InvariantCulture);
            set["FirstLSN"] = first.ToString(CultureInfo.InvariantCulture);
            set["LastLSN"] = last.ToString(CultureInfo.InvariantCulture);
            set["CheckpointLSN"] = checkpoint.ToString(CultureInfo.InvariantCulture);
            set["DatabaseBackupLSN"] = dbBackupLsn.ToString(CultureInfo.InvariantCulture);
            set["DifferentialBaseLSN"] = diff ? dbBackupLsn.ToString(CultureInfo.InvariantCulture) : "";
            set["DifferentialBaseGUID"] = diff ? db.Guid.ToString() : "";
            set["BackupSetGUID"] = Guid.NewGuid().ToString();
            set["FamilyGUID"] = db.FamilyGuid.ToString();
            set["BindingID"] = db.Guid.ToString();
            set["RecoveryModel"] = db.Recovery;
            set["IsCopyOnly"] = copyOnly ? "1" : "0";
            // COMPRESSION and CHECKSUM are only recorded as flags. The bytes are neither
            // compressed nor checksummed, and the compressed size recorded later equals the full
            // size.
            set["Compressed"] = o.ContainsKey("COMPRESSION") ? "1" : "0";
            set["HasBackupChecksums"] = o.ContainsKey("CHECKSUM") ? "1" : "0";
            set["BackupSize"] = data.Length.ToString(CultureInfo.InvariantCulture);
            set["ExpirationDate"] = o.TryGetValue("RETAINDAYS", out var keep) ? start.AddDays(double.Parse(keep, CultureInfo.InvariantCulture)).ToString(Values.DateFormat, CultureInfo.InvariantCulture) : "";
            set["MediaSetGUID"] = Guid.NewGuid().ToString();
            set["FamilyCount"] = devices.Count.ToString(CultureInfo.InvariantCulture);
            set["Files"] = $"D|{db.Logical}|{db.DataPath}\nL|{db.LogLogical}|{db.LogPath}";
            set["BackupFinishDate"] = DateTime.Now.ToString(Values.DateFormat, CultureInfo.InvariantCulture);

            // INIT and FORMAT start each device file afresh without checking the expiration dates
            // of the sets already in it. SQL Server refuses to overwrite unexpired sets unless
            // SKIP is given.
            bool init = o.ContainsKey("INIT") || o.ContainsKey("FORMAT");
            int position = 1;
            var all = new List<string>(devices);
            foreach (var m in mirrors) all.AddRange(m);
            var existing = all.Select(x => init || !File.Exists(Server.MapPath(x)) ? new List<BackupSet>() : ReadFile(x)).ToList();
            position = existing[0].Count + 1;
            set["Position"] = position.ToString(CultureInfo.InvariantCulture);
            int stripe = (data.Length + devices.Count - 1) / Math.Max(1, devices.Count);
            for (int k = 0; k < all.Count; k++)
            {
                int family = k % devices.Count;
                var part = new BackupSet { H = new Dictionary<string, string>(set.H) };
                part["FamilySequenceNumber"] = (family + 1).ToString(CultureInfo.InvariantCulture);
                int offset = Math.Min(data.Length, family * stripe);
                part.Data = data.Skip(offset).Take(Math.Min(stripe, data.Length - offset)).ToArray();
                WriteFile(all[k], existing[k].Concat(new[] { part }).ToList());
                s.PercentComplete = 100.0 * (k + 1) / all.Count;
            }

            using (var m = srv.Master())
            {
                var fields = log ? "lsn = @p1, last_log_lsn = @p1" : copyOnly ? "lsn = @p1" : diff ? "lsn = @p1" : "lsn = @p1, full_checkpoint_lsn = @p2, last_log_lsn = ifnull(last_log_lsn, @p2)";
                Server.Exec(m, $"UPDATE sys_databases SET {fields} WHERE name = @p0", db.Name, last, checkpoint);
            }
            if (log && o.ContainsKey("NORECOVERY")) srv.SetState(db.Name, 1);
            Record(set, devices, mirrors);
            // The elapsed time in this message is fixed, and the page count is derived from the
            // copy's size rather than measured, unlike the figures SQL Server reports.
            s.Info($"{what} successfully processed {data.Length / 8192 + 1} pages in 0.010 seconds.", 3014);
        }

        /// <summary>A consistent copy of a SQLite database file.</summary>
        private byte[] Snapshot(string dataPath)
        {
            var tmp = Path.Combine(srv.DataFolder, "snapshot-" + Guid.NewGuid().ToString("N") + ".tmp");
            try
            {
                using (var c = srv.Open(dataPath)) Server.Exec(c, "VACUUM INTO @p0", tmp);
                return File.ReadAllBytes(tmp);
            }
            finally { File.Delete(tmp); }
        }

        /// <summary>Records a backup set in msdb (and returns its backup_set_id).</summary>
        private long Record(BackupSet set, List<string> devices, List<List<string>> mirrors)
        {
            using (var msdb = srv.Open(srv.Require("msdb").DataPath))
            using (var tx = msdb.BeginTransaction())
            {
                Server.Exec(msdb, "INSERT INTO backupmediaset (media_uuid, media_family_count, software_name, software_vendor_id, MTF_major_version, mirror_count, is_password_protected, is_compressed, is_encrypted) VALUES (@p0, @p1, 'Microsoft SQL Server', 4608, 1, @p2, 0, @p3, 0)",
                    set.G("MediaSetGUID"), devices.Count, mirrors.Count + 1, set["Compressed"] == "1");
                var media = Server.Scalar(msdb, "SELECT last_insert_rowid()");
                for (int mirror = 0; mirror <= mirrors.Count; mirror++)
                {
                    var list = mirror == 0 ? devices : mirrors[mirror - 1];
                    for (int k = 0; k < list.Count; k++)
                        Server.Exec(msdb, "INSERT INTO backupmediafamily VALUES (@p0, @p1, @p2, 1, NULL, @p3, 2, 512, @p4)", media, k + 1, Guid.NewGuid(), list[k], mirror);
                }
                var type = set.Type == 2 ? "L" : set.Type == 5 ? "I" : set.Type == 4 ? "F" : set.Type == 6 ? "G" : "D";
                Server.Exec(msdb, @"INSERT INTO backupset (backup_set_uuid, media_set_id, first_family_number, first_media_number, last_family_number, last_media_number,
                    position, expiration_date, software_vendor_id, name, description, user_name, software_major_version, software_minor_version, software_build_version,
                    first_lsn, last_lsn, checkpoint_lsn, database_backup_lsn, database_creation_date, backup_start_date, backup_finish_date, type, compatibility_level,
                    database_version, backup_size, database_name, server_name, machine_name, collation_name, recovery_model, is_copy_only, has_backup_checksums,
                    is_damaged, is_snapshot, is_readonly, is_single_user, database_guid, family_guid, differential_base_lsn, differential_base_guid, compressed_backup_size,
                    begins_log_chain, has_incomplete_metadata, is_force_offline, has_bulk_logged_data, is_password_protected)
                    VALUES (@p0, @p1, 1, 1, @p2, 1, @p3, @p4, 4608, @p5, @p6, @p7, 15, 0, 2000, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, 150, 904, @p16, @p17, @p18, @p19,
                    'SQL_Latin1_General_CP1_CI_AS', @p20, @p21, @p22, 0, 0, 0, 0, @p23, @p24, @p25, @p26, @p16, @p27, 0, 0, 0, 0)",
                    set.G("BackupSetGUID"), media, devices.Count, set.L("Position"), set["ExpirationDate"] == "" ? null : (object)set.D("ExpirationDate"),
                    set["BackupName"] == "" ? null : set["BackupName"], set["BackupDescription"] == "" ? null : set["BackupDescription"], set["UserName"],
                    set.L("FirstLSN"), set.L("LastLSN"), set.L("CheckpointLSN"), set.L("DatabaseBackupLSN"), set.D("DatabaseCreationDate"), set.D("BackupStartDate"),
                    set.D("BackupFinishDate"), type, set.L("BackupSize"), set["DatabaseName"], set["ServerName"], set["MachineName"], set["RecoveryModel"],
                    set["IsCopyOnly"] == "1", set["HasBackupChecksums"] == "1", set.G("BindingID"), set.G("FamilyGUID"), set.N("DifferentialBaseLSN"),
                    set["DifferentialBaseGUID"] == "" ? null : (object)set.G("DifferentialBaseGUID"), set.Type == 2 && set.L("FirstLSN") == set.L("CheckpointLSN"));
                var id = Values.ToLong(Server.Scalar(msdb, "SELECT last_insert_rowid()"));
                int number = 1;
                foreach (var f in Files(set))
                    Server.Exec(msdb, @"INSERT INTO backupfile (backup_set_id, first_family_number, first_media_number, filegroup_name, page_size, file_number, backed_up_page_count,
                        file_type, file_size, logical_name, physical_drive, physical_name, state, state_desc, create_lsn, file_guid, backup_size, is_readonly, is_present)
                        VALUES (@p0, 1, 1, @p1, 8192, @p2, @p3, @p4, @p5, @p6, @p7, @p8, 0, 'ONLINE', 0, @p9, @p5, 0, 1)",
                        id, f.Type == "D" ? "PRIMARY" : null, number++, set.L("BackupSize") / 8192 + 1, f.Type, set.L("BackupSize"), f.Logical,
                        Path.GetPathRoot(f.Physical), f.Physical, Guid.NewGuid());
                tx.Commit();
                return id;
            }
        }

        private static List<(string Type, string Logical, string Physical)> Files(BackupSet set) =>
            set["Files"].Split('\n').Select(l => l.Split('|')).Select(p => (p[0], p[1], p[2])).ToList();

        // ---- RESTORE ----

        public void Restore(List<Token> st)
        {
            var kind = st[1].Value;
            if (kind == "HEADERONLY" || kind == "FILELISTONLY" || kind == "VERIFYONLY")
            {
                int j = st.FindIndex(t => t.Is("FROM")) + 1;
                var devs = Devices(st, ref j);
                var opts = Options(st, j, new List<(string, string)>());
                var what = kind == "VERIFYONLY" ? "VERIFY DATABASE" : "RESTORE " + kind;
                int file = opts.TryGetValue("FILE", out var f) ? int.Parse(f) : 1;
                if (kind == "HEADERONLY") { s.Result(Header(ReadFile(devs[0]))); return; }
                if (kind == "FILELISTONLY") { s.Result(FileList(Stripes(devs, file, what)[0])); return; }
                var sets = Stripes(devs, file, what);
                var bytes = sets.SelectMany(x => x.Data).ToArray();
                // VERIFYONLY here only checks that the joined stripes begin with the SQLite file
                // header. SQL Server instead checks that the backup set is complete and readable.
                if (bytes.Length < 16 || Encoding.ASCII.GetString(bytes, 0, 15) != "SQLite format 3")
                    throw Fail(3189, $"Damage to the backup set was detected.", "VERIFY DATABASE");
                s.Info($"The backup set on file {file} is valid.", 3262);
                return;
            }
            if (kind != "DATABASE" && kind != "LOG") throw new SqlError(102, $"Incorrect syntax near '{st[1].Text}'.", 15);
            var dbName = st[2].Kind == Kind.Variable ? Values.ToText(s.Eval(st, 2, 3)) : st[2].Name;
            int i = st.FindIndex(t => t.Is("FROM"));
            var moves = new List<(string, string)>();
            List<string> devices = new List<string>();
            if (i >= 0) { i++; devices = Devices(st, ref i); } else i = st.FindIndex(t => t.Is("WITH"));
            var o = Options(st, i < 0 ? st.Count : i, moves);
            var whatRestore = "RESTORE " + kind;
            s.Command = whatRestore;
            s.Working = dbName;
            lock (srv)
            {
                var db = srv.Find(dbName);
                if (db != null && (s.OtherSessionsIn(db.Name).Any() || s.Database.Equals(db.Name, StringComparison.OrdinalIgnoreCase)))
                    throw Fail(3101, "Exclusive access could not be obtained because the database is in use.", whatRestore);
                if (devices.Count == 0)
                {
                    // RESTORE DATABASE x WITH RECOVERY: brings a restoring database online.
                    if (db == null) throw Fail(3701, $"Cannot find database '{dbName}'.", whatRestore);
                    if (db.State != 1 && !db.Standby) throw Fail(3148, "This RESTORE statement is invalid in the current context. The 'Recover Data Only' option is only defined for secondary filegroups when the database is in an online state.", whatRestore);
                    srv.SetState(db.Name, 0);
                    s.Info($"{whatRestore} successfully processed 0 pages in 0.001 seconds.", 3014);
                    return;
                }
                int file = o.TryGetValue("FILE", out var fs) ? int.Parse(fs, CultureInfo.InvariantCulture) : 1;
                var sets = Stripes(devices, file, whatRestore);
                var set = sets[0];
                var data = sets.SelectMany(x => x.Data).ToArray();
                bool recovery = !o.ContainsKey("NORECOVERY") && !o.ContainsKey("STANDBY");
                if (kind == "LOG" && set.Type != 2 || kind == "DATABASE" && set.Type == 2)
                    throw Fail(3135, $"The backup set in file '{devices[0]}' was created by BACKUP {(set.Type == 2 ? "LOG" : "DATABASE")} and cannot be used for this restore operation.", whatRestore);
                if (set.Type == 1 || set.Type == 4)
                    RestoreFull(db, dbName, set, data, moves, o, whatRestore);
                else
                {
                    if (db == null || (db.State != 1 && !db.Standby))
                        throw Fail(3117, "The log or differential backup cannot be restored because no files are ready to rollforward.", whatRestore);
                    if ((set.Type == 5 || set.Type == 6) && set.N("DifferentialBaseLSN") != db.FullCheckpointLsn)
                        throw Fail(3136, "This differential backup cannot be restored because the database has not been restored to the correct earlier state.", whatRestore);
                    if (set.Type == 2)
                    {
                        long at = db.RestoreLsn ?? 0;
                        if (set.L("LastLSN") <= at)
                            throw Fail(4326, $"The log in this backup set terminates at LSN {set["LastLSN"]}, which is too early to apply to the database. A more recent log backup that includes LSN {at} can be restored.", whatRestore);
                        if (set.L("FirstLSN") > at)
                            throw Fail(4305, $"The log in this backup set begins at LSN {set["FirstLSN"]}, which is too recent to apply to the database. An earlier log backup that includes LSN {at} can be restored.", whatRestore);
                    }
                    // A log or differential restore replaces the database file with the copy held
                    // in the set. SQL Server instead applies the set's changes to the restored
                    // database.
                    WriteData(db.DataPath, data);
                    using (var m = srv.Master())
                        Server.Exec(m, "UPDATE sys_databases SET restore_lsn = @p1, lsn = @p1 WHERE name = @p0", db.Name, set.L("LastLSN"));
                }
                var name = srv.Find(dbName).Name;
                bool standby = o.ContainsKey("STANDBY");
                // The standby file gets one line of text, not the undo data SQL Server writes into
                // it.
                if (standby) File.WriteAllText(Server.MapPath(o["STANDBY"]), $"standby undo file of {name} at LSN {set["LastLSN"]}\n");
                srv.SetState(name, recovery || standby ? 0 : 1, standby);
                if (recovery)
                    using (var m = srv.Master())
                        Server.Exec(m, "UPDATE sys_databases SET last_log_lsn = lsn WHERE name = @p0 AND recovery_model_desc <> 'SIMPLE'", name);
                srv.Bump();
                History(set, name, devices.Count, o.ContainsKey("REPLACE"), recovery);
                s.Info($"{whatRestore} successfully processed {data.Length / 8192 + 1} pages in 0.010 seconds.", 3014);
            }
        }

        private void RestoreFull(Server.DatabaseRow db, string dbName, BackupSet set, byte[] data, List<(string, string)> moves, Dictionary<string, string> o, string what)
        {
            var files = Files(set);
            foreach (var (logical, _) in moves)
                if (!files.Any(f => f.Logical.Equals(logical, StringComparison.OrdinalIgnoreCase)))
                    throw Fail(3234, $"Logical file '{logical}' is not part of database '{set["DatabaseName"]}'. Use RESTORE FILELISTONLY to list the logical file names.", what);
            Func<string, string> target = logical =>
            {
                var move = moves.FirstOrDefault(x => x.Item1.Equals(logical, StringComparison.OrdinalIgnoreCase));
                return move.Item2 != null ? Server.MapPath(move.Item2) : files.First(f => f.Logical == logical).Physical;
            };
            var data0 = files.First(f => f.Type == "D");
            var log0 = files.First(f => f.Type == "L");
            string dataPath = target(data0.Logical), logPath = target(log0.Logical);
            if (db != null && !o.ContainsKey("REPLACE") && db.FamilyGuid != set.G("FamilyGUID"))
                throw Fail(3154, $"The backup set holds a backup of a database other than the existing '{db.Name}' database.", what);
            using (var m = srv.Master())
                foreach (var path in new[] { dataPath, logPath })
                {
                    var owner = Server.Scalar(m, "SELECT d.name FROM sys_master_files f JOIN sys_databases d ON d.database_id = f.database_id WHERE f.physical_name = @p0 AND d.name <> @p1", path, dbName);
                    if (owner != null)
                        throw Fail(1834, $"The file '{path}' cannot be overwritten.  It is being used by database '{owner}'.", what);
                }
            if (db == null && File.Exists(dataPath) && !o.ContainsKey("REPLACE"))
                throw Fail(5133, $"Directory lookup for the file \"{dataPath}\" failed with the operating system error 80(The file exists.).", what);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(dataPath));
                Directory.CreateDirectory(Path.GetDirectoryName(logPath));
            }
            catch (Exception)
            {
                throw Fail(5133, $"Directory lookup for the file \"{dataPath}\" failed with the operating system error 3(The system cannot find the path specified.).", what);
            }
            if (db != null)
            {
                if (db.DataPath != dataPath) File.Delete(db.DataPath);
                if (db.LogPath != logPath && db.LogPath != null) File.Delete(db.LogPath);
            }
            WriteData(dataPath, data);
            // The log file is written as one line of text, not restored as a transaction log.
            File.WriteAllText(logPath, $"transaction log of {dbName}, restored at LSN {set["LastLSN"]}\n");
            using (var m = srv.Master())
            {
                int id = db?.Id ?? (int)Values.ToLong(Server.Scalar(m, "SELECT max(database_id) + 1 FROM sys_databases"));
                if (db == null)
                    Server.Exec(m, @"INSERT INTO sys_databases (name, database_id, create_date, compatibility_level, collation_name, user_access, user_access_desc, is_read_only,
                        state, state_desc, is_in_standby, recovery_model, recovery_model_desc, is_encrypted, database_guid)
                        VALUES (@p0, @p1, @p2, 150, 'SQL_Latin1_General_CP1_CI_AS', 0, 'MULTI_USER', 0, 1, 'RESTORING', 0, 1, 'FULL', 0, @p3)", dbName, id, set.D("DatabaseCreationDate"), Guid.NewGuid());
                var model = set["RecoveryModel"];
                Server.Exec(m, @"UPDATE sys_databases SET family_guid = @p1, lsn = @p2, restore_lsn = @p2, full_checkpoint_lsn = @p3, last_log_lsn = NULL,
                    recovery_model_desc = @p4, recovery_model = @p5 WHERE name = @p0", dbName, set.G("FamilyGUID"), set.L("LastLSN"), set.L("CheckpointLSN"), model,
                    model == "FULL" ? 1 : model == "BULK_LOGGED" ? 2 : 3);
                Server.AddFiles(m, id, dataPath, logPath, data0.Logical, log0.Logical);
            }
        }

        private static void WriteData(string path, byte[] data)
        {
            var tmp = path + ".restoring";
            File.WriteAllBytes(tmp, data);
            if (File.Exists(path)) File.Delete(path);
            File.Move(tmp, path);
        }

        /// <summary>The set at a position from every stripe of a media set, in family order.</summary>
        private List<BackupSet> Stripes(List<string> devices, int position, string what)
        {
            var sets = new List<BackupSet>();
            foreach (var device in devices)
            {
                var all = ReadFile(device);
                var set = all.FirstOrDefault(x => x.L("Position") == position)
                    ?? throw Fail(4038, $"Cannot find file ID {position} on device '{device}'.", what);
                sets.Add(set);
            }
            var first = sets[0];
            if (sets.Any(x => x["BackupSetGUID"] != first["BackupSetGUID"]))
                throw Fail(3227, "The volume on device is a duplicate of a member of another media family, or belongs to a different media set.", what);
            var distinct = sets.GroupBy(x => x.L("FamilySequenceNumber")).Select(g => g.First()).OrderBy(x => x.L("FamilySequenceNumber")).ToList();
            if (distinct.Count < first.L("FamilyCount"))
                throw Fail(3132, $"The media set has {first["FamilyCount"]} media families but only {distinct.Count} are provided. All members must be provided.", what);
            return distinct;
        }

        private void History(BackupSet set, string database, int deviceCount, bool replace, bool recovery)
        {
            long id;
            using (var msdb = srv.Open(srv.Require("msdb").DataPath))
                id = Values.ToLong(Server.Scalar(msdb, "SELECT ifnull(max(backup_set_id), 0) FROM backupset WHERE backup_set_uuid = @p0", set.G("BackupSetGUID")));
            if (id == 0)
                id = Record(set, Enumerable.Range(0, (int)set.L("FamilyCount")).Select(k => "").ToList(), new List<List<string>>());
            using (var msdb = srv.Open(srv.Require("msdb").DataPath))
                Server.Exec(msdb, @"INSERT INTO restorehistory (restore_date, destination_database_name, user_name, backup_set_id, restore_type, replace, recovery, restart, device_count, stop_before)
                    VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, 0, @p7, 0)", DateTime.Now, database, s.Login, id, set.Type == 2 ? "L" : set.Type == 5 || set.Type == 6 ? "I" : set.Type == 4 ? "F" : "D", replace, recovery, deviceCount);
        }

        private static readonly (string Name, SqlType Type, string Key)[] HeaderColumns =
        {
            ("BackupName", SqlType.NVarChar, "BackupName"), ("BackupDescription", SqlType.NVarChar, "BackupDescription"), ("BackupType", SqlType.SmallInt, "BackupType"),
            ("ExpirationDate", SqlType.DateTime, "ExpirationDate"), ("Compressed", SqlType.TinyInt, "Compressed"), ("Position", SqlType.SmallInt, "Position"),
            ("DeviceType", SqlType.TinyInt, null), ("UserName", SqlType.NVarChar, "UserName"), ("ServerName", SqlType.NVarChar, "ServerName"),
            ("DatabaseName", SqlType.NVarChar, "DatabaseName"), ("DatabaseVersion", SqlType.Int, null), ("DatabaseCreationDate", SqlType.DateTime, "DatabaseCreationDate"),
            ("BackupSize", SqlType.Decimal, "BackupSize"), ("FirstLSN", SqlType.Decimal, "FirstLSN"), ("LastLSN", SqlType.Decimal, "LastLSN"),
            ("CheckpointLSN", SqlType.Decimal, "CheckpointLSN"), ("DatabaseBackupLSN", SqlType.Decimal, "DatabaseBackupLSN"),
            ("BackupStartDate", SqlType.DateTime, "BackupStartDate"), ("BackupFinishDate", SqlType.DateTime, "BackupFinishDate"),
            ("MachineName", SqlType.NVarChar, "MachineName"), ("BindingID", SqlType.Guid, "BindingID"), ("FamilyGUID", SqlType.Guid, "FamilyGUID"),
            ("IsCopyOnly", SqlType.Bit, "IsCopyOnly"), ("HasBackupChecksums", SqlType.Bit, "HasBackupChecksums"), ("RecoveryModel", SqlType.NVarChar, "RecoveryModel"),
            ("DifferentialBaseLSN", SqlType.Decimal, "DifferentialBaseLSN"), ("DifferentialBaseGUID", SqlType.Guid, "DifferentialBaseGUID"),
            ("BackupTypeDescription", SqlType.NVarChar, null), ("BackupSetGUID", SqlType.Guid, "BackupSetGUID"), ("CompressedBackupSize", SqlType.BigInt, "BackupSize"),
        };

        private static ResultSet Header(List<BackupSet> sets)
        {
            var rs = new ResultSet();
            foreach (var c in HeaderColumns) rs.Add(c.Name, c.Type, c.Type == SqlType.Decimal ? (byte)25 : (byte)18);
            foreach (var set in sets)
                rs.Rows.Add(HeaderColumns.Select(c =>
                {
                    if (c.Name == "DeviceType") return (object)2;
                    // DeviceType and DatabaseVersion are fixed here, and the result has only these
                    // columns, fewer than SQL Server's RESTORE HEADERONLY returns.
                    if (c.Name == "DatabaseVersion") return 904;
                    if (c.Name == "BackupTypeDescription") return set.Type == 2 ? "Transaction Log" : set.Type == 5 ? "Database Differential" : set.Type == 4 ? "File or Filegroup" : set.Type == 6 ? "Differential File" : "Database";
                    var v = set[c.Key];
                    return string.IsNullOrEmpty(v) ? null : c.Type == SqlType.NVarChar || c.Type == SqlType.Guid || c.Type == SqlType.DateTime ? (object)v : decimal.Parse(v, CultureInfo.InvariantCulture);
                }).ToArray());
            return rs;
        }

        private static ResultSet FileList(BackupSet set)
        {
            var rs = new ResultSet().Add("LogicalName", SqlType.NVarChar).Add("PhysicalName", SqlType.NVarChar).Add("Type", SqlType.NVarChar).Add("FileGroupName", SqlType.NVarChar)
                .Add("Size", SqlType.Decimal, 20).Add("MaxSize", SqlType.Decimal, 20).Add("FileId", SqlType.BigInt).Add("CreateLSN", SqlType.Decimal, 25)
                .Add("DropLSN", SqlType.Decimal, 25).Add("UniqueId", SqlType.Guid).Add("ReadOnlyLSN", SqlType.Decimal, 25).Add("ReadWriteLSN", SqlType.Decimal, 25)
                .Add("BackupSizeInBytes", SqlType.BigInt).Add("SourceBlockSize", SqlType.Int).Add("FileGroupId", SqlType.Int).Add("LogGroupGUID", SqlType.Guid)
                .Add("DifferentialBaseLSN", SqlType.Decimal, 25).Add("DifferentialBaseGUID", SqlType.Guid).Add("IsReadOnly", SqlType.Bit).Add("IsPresent", SqlType.Bit)
                .Add("TDEThumbprint", SqlType.VarBinary).Add("SnapshotURL", SqlType.NVarChar);
            int id = 1;
            // UniqueId is a new GUID on every call, and MaxSize and the LSN columns are fixed. SQL
            // Server returns the values stored for each file.
            foreach (var f in Files(set))
                rs.Rows.Add(new object[] { f.Logical, f.Physical, f.Type, f.Type == "D" ? "PRIMARY" : null, set.L("BackupSize"), 35184372080640L, id++, 0, 0,
                    Guid.NewGuid(), 0, 0, f.Type == "D" ? set.L("BackupSize") : 0, 512, f.Type == "D" ? 1 : 0, null, set.N("DifferentialBaseLSN"),
                    set["DifferentialBaseGUID"] == "" ? null : set["DifferentialBaseGUID"], 0, 1, null, null });
            return rs;
        }
    }
}
