/*
 * Builds T-SQL text for BACKUP statements. BackupDevice and EncryptionOptions each render one
 * clause, and BackupScript reads its properties and joins the database, the device lists and a
 * WITH list into one statement. Sql quotes every name and string placed in the text. The script is
 * only returned as a string, and running it is left to the caller.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared.Scripter
{
    /// <summary>
    /// One backup device: a disk file or a URL.
    /// </summary>
    [DataContract]
    public class BackupDevice
    {
        public BackupDevice(string name, DeviceType deviceType)
        {
            Name = name;
            DeviceType = deviceType;
        }

        [DataMember(EmitDefaultValue = false)] public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)] public DeviceType DeviceType { get; set; }

        /// <summary>
        /// A device named C:\b\x.bak of type File gives DISK = N'C:\b\x.bak'.
        /// </summary>
        public string GetScript()
        {
            return string.Format("{0} = {1}", DeviceType == DeviceType.Url ? "URL" : "DISK", Sql.Literal(Name));
        }
    }

    public class EncryptionOptions
    {
        public EncryptionOptions(EncryptionAlghoritm algorithm, EncryptorType encryptorType, string encryptorName)
        {
            Algorithm = algorithm;
            EncryptorType = encryptorType;
            EncryptorName = encryptorName;
        }

        public EncryptionAlghoritm Algorithm { get; set; }
        public EncryptorType EncryptorType { get; set; }
        public string EncryptorName { get; set; }

        public string GetScript()
        {
            // Maps the enum to the T-SQL algorithm names, with AES_128 as the fallback for every
            // other value.
            string algorithm = Algorithm == EncryptionAlghoritm.TripleDES ? "TRIPLE_DES_3KEY"
                : Algorithm == EncryptionAlghoritm.AES192 ? "AES_192"
                : Algorithm == EncryptionAlghoritm.AES256 ? "AES_256" : "AES_128";
            string encryptor = EncryptorType == EncryptorType.Asymmetric ? "SERVER ASYMMETRIC KEY" : "SERVER CERTIFICATE";
            // The encryptor name is bracketed as an identifier, not quoted as a string.
            return string.Format("ENCRYPTION (ALGORITHM = {0}, {1} = {2})", algorithm, encryptor, Sql.Identifier(EncryptorName));
        }
    }

    /// <summary>
    /// Writes BACKUP DATABASE / BACKUP LOG for the options set on it.
    /// </summary>
    public class BackupScript
    {
        public string Database { get; set; }
        public BackupAction Action { get; set; }
        public string[] DatabaseFiles { get; set; }
        public string[] DatabaseFileGroups { get; set; }
        public bool Differential { get; set; }
        /// <summary>
        /// Defaults to true and only matters when Action is Log.
        /// </summary>
        public bool TruncateTransactionLog { get; set; } = true;
        public bool CopyOnly { get; set; }
        public string BackupsetName { get; set; }
        public string BackupsetDescription { get; set; }
        public BackupDevice[] Devices { get; set; }
        public BackupDevice[] MirrorDevices { get; set; }
        public string Credential { get; set; }
        public int RetainDays { get; set; }
        public bool Init { get; set; }
        public bool Skip { get; set; }
        public bool Format { get; set; }
        public BackupCompression Compression { get; set; }
        public bool SnapshotBackup { get; set; }
        public EncryptionOptions Encryption { get; set; }
        public bool VerifyBackup { get; set; }
        public bool Checksum { get; set; }
        public bool ContinueOnError { get; set; }

        /// <summary>
        /// devices must not be null. An empty array gives an empty string.
        /// </summary>
        public string GetDevicesScript(BackupDevice[] devices)
        {
            return string.Join(", ", devices.Select(device => device.GetScript()));
        }

        public string GetScript()
        {
            var script = new System.Text.StringBuilder();
            // With Database = "Sales" and Action Log, the text starts BACKUP LOG [Sales].
            script.AppendFormat("BACKUP {0} {1}", Action == BackupAction.Log ? "LOG" : "DATABASE", Sql.Identifier(Database));
            if (Action == BackupAction.Files)
            {
                // Files come before filegroups. A null array counts as empty, and when both are
                // empty an empty list is written.
                var parts = (DatabaseFiles ?? new string[0]).Select(file => "FILE = " + Sql.Literal(file))
                    .Concat((DatabaseFileGroups ?? new string[0]).Select(group => "FILEGROUP = " + Sql.Literal(group)));
                script.Append(" " + string.Join(", ", parts));
            }
            // Devices must be set, because a null array makes GetDevicesScript throw.
            script.Append(" TO " + GetDevicesScript(Devices));
            if (MirrorDevices != null && MirrorDevices.Length > 0)
            {
                script.Append(" MIRROR TO " + GetDevicesScript(MirrorDevices));
            }

            // FORMAT/NOFORMAT, INIT/NOINIT and SKIP/NOSKIP are always written, so the WITH list is
            // never empty. With every default left alone, one disk device gives BACKUP DATABASE
            // [Sales] TO DISK = N'C:\b\s.bak' WITH NOFORMAT, NOINIT, NOSKIP.
            var options = new List<string>();
            if (Differential) options.Add("DIFFERENTIAL");
            if (CopyOnly) options.Add("COPY_ONLY");
            // NO_TRUNCATE is written only for log backups, and only when TruncateTransactionLog
            // has been changed from its default of true to false.
            if (Action == BackupAction.Log && !TruncateTransactionLog) options.Add("NO_TRUNCATE");
            if (SnapshotBackup) options.Add("METADATA_ONLY");
            options.Add(Format ? "FORMAT" : "NOFORMAT");
            options.Add(Init ? "INIT" : "NOINIT");
            if (!string.IsNullOrEmpty(BackupsetName)) options.Add("NAME = " + Sql.Literal(BackupsetName));
            if (!string.IsNullOrEmpty(BackupsetDescription)) options.Add("DESCRIPTION = " + Sql.Literal(BackupsetDescription));
            options.Add(Skip ? "SKIP" : "NOSKIP");
            // Zero or a negative number writes no RETAINDAYS.
            if (RetainDays > 0) options.Add("RETAINDAYS = " + RetainDays);
            if (Compression == BackupCompression.On) options.Add("COMPRESSION");
            if (Compression == BackupCompression.Off) options.Add("NO_COMPRESSION");
            if (Encryption != null) options.Add(Encryption.GetScript());
            if (Checksum) options.Add("CHECKSUM");
            if (ContinueOnError) options.Add("CONTINUE_AFTER_ERROR");
            if (!string.IsNullOrEmpty(Credential)) options.Add("CREDENTIAL = " + Sql.Literal(Credential));
            script.Append(" WITH " + string.Join(", ", options));
            return script.ToString();
        }
    }

    /// <summary>
    /// Quoting for names and strings written into T-SQL text.
    /// </summary>
    internal static class Sql
    {
        public static string Literal(string value)
        {
            // Returns a Unicode string literal with single quotes doubled: O'Brien becomes
            // N'O''Brien', and null becomes N''.
            return "N'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        public static string Identifier(string name)
        {
            // Brackets a name and doubles any closing bracket: a]b becomes [a]]b], and null gives
            // [].
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }
    }
}
