/*
 * Data contract for one database of an instance, which SqlUtils.GetServerInfo fills from
 * sys.databases and which is passed between processes. Every member is marked EmitDefaultValue =
 * false, so null, 0 and false values are left out of the serialized form and come back as
 * defaults.
 */
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
    /// <summary>
    /// One database of an instance, as sys.databases describes it.
    /// </summary>
    [DataContract]
    public class DatabaseInfo
    {
        public DatabaseInfo()
        {
        }

        public DatabaseInfo(SqlInstanceAddress address, string name)
        {
            Address = address;
            Name = name;
        }

        [DataMember(EmitDefaultValue = false)] public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)] public SqlInstanceAddress Address { get; set; }
        [DataMember(EmitDefaultValue = false)] public string RecoveryModel { get; set; }
        [DataMember(EmitDefaultValue = false)] public bool IsSystemDatabase { get; set; }

        /// <summary>
        /// sys.databases.state: 0 online, 1 restoring, 6 offline, ...
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public int State { get; set; }
        [DataMember(EmitDefaultValue = false)] public bool IsSchedule { get; set; }
        [DataMember(EmitDefaultValue = false)] public long DatabaseSize { get; set; }
        /// <summary>
        /// Stays DateTime.MinValue until a caller sets it, and with EmitDefaultValue = false that
        /// value is not written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public System.DateTime LastBackup { get; set; }

        /// <summary>The server the database belongs to (its instance address).</summary>
        [IgnoreDataMember] public SqlServerInfo SqlServerInfo => new SqlServerInfo(Address);

        public override string ToString()
        {
            // Null when Name was never set.
            return Name;
        }
    }
}
