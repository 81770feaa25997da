/*
 * Data contracts for an instance and for its agent's connection state, built by
 * SqlUtils.GetServerInfo. The constructors create an empty Databases list. However,
 * DataContractSerializer does not run constructors, and EmitDefaultValue = false leaves out a list
 * that was null when written, so a deserialized object can have Databases null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
    [DataContract]
    public enum AgentConnectionState
    {
        /// <summary>
        /// Unknown is 0, the default, so with EmitDefaultValue = false it is not written and a
        /// reader gets Unknown back.
        /// </summary>
        [EnumMember] Unknown,
        [EnumMember] Active,
        // The statistics' name for Active (the agent answers over WCF).
        WcfConnected = Active,
        [EnumMember] Down,
        [EnumMember] Failed,
        [EnumMember] DisabledOrStopped
    }

    /// <summary>
    /// An instance with its databases and the encryptors and credentials its backups can use.
    /// </summary>
    [DataContract]
    public class SqlServerInfo
    {
        public SqlServerInfo()
        {
            Databases = new List<DatabaseInfo>();
        }

        public SqlServerInfo(SqlInstanceAddress address) : this()
        {
            Address = address;
        }

        /// <summary>The instance's name as its address gives it.</summary>
        public string Name => Address?.ToString();

        [DataMember(EmitDefaultValue = false)] public SqlInstanceAddress Address { get; set; }
        [DataMember(EmitDefaultValue = false)] public List<DatabaseInfo> Databases { get; set; }
        [DataMember(EmitDefaultValue = false)] public AgentConnectionState ConnectionState { get; set; }
        [DataMember(EmitDefaultValue = false)] public string ServerVersion { get; set; }
        [DataMember(EmitDefaultValue = false)] public string LastError { get; set; }
        [DataMember(EmitDefaultValue = false)] public bool IsAzure { get; set; }
        [DataMember(EmitDefaultValue = false)] public string DefaultBackupDirectory { get; set; }
        /// <summary>
        /// Names only. SqlUtils leaves out certificates and asymmetric keys whose names start with
        /// ##.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public string[] Credentials { get; set; }
        [DataMember(EmitDefaultValue = false)] public string[] Certificates { get; set; }
        [DataMember(EmitDefaultValue = false)] public string[] AsymmetricKeys { get; set; }

        /// <summary>
        /// Reads FullAddress, while Name reads the address's ToString. Returns null when there is
        /// no address.
        /// </summary>
        public override string ToString()
        {
            return Address?.FullAddress;
        }
    }
}
