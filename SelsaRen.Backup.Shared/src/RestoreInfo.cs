/*
 * Carries the backup type and the four log sequence numbers of one restore as a data contract,
 * with zero or default values left out of the serialized output.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace SelsaRen.Backup.Shared
{
    [DataContract]
    public class RestoreInfo
    {
        [DataMember(EmitDefaultValue = false)]
        public BackupType BackupType { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal FirstLSN { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal LastLSN { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal CheckpointLSN { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal DatabaseBackupLSN { get; set; }
    }
}
