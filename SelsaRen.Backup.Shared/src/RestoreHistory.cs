/*
 * Describes one backup set, with its type, media location, sizes and log sequence numbers, and
 * supplies a comparer that treats two records as the same set when both their set GUID and their
 * set id match. The LSN fields drive restore ordering, where one log's FirstLSN must equal the
 * previous log's LastLSN.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace SelsaRen.Backup.Shared
{
    [DataContract]
    public class BackupInfo : EncryptedSerializer<JobInfo>
    {
        [DataMember(EmitDefaultValue = false)]
        public int BackupsetId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public BackupType BackupType { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public DeviceType DeviceType { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Position { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string DatabaseName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public DateTime StartDate { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public DateTime EndDate { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<Scripter.BackupDevice> Location { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public long Size { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public long CompressedSize { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool Compressed { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool Encrypted { get; set; }
        /// <summary>
        /// With EmitDefaultValue off, an LSN of zero is left out of the serialized form and reads
        /// back as zero.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public decimal FirstLSN { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal LastLSN { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal CheckpointLSN { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal DatabaseBackupLSN { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsPresent { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public FileType FileType { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string LogicalName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string FileGroupName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string PhysicalName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid BackupsetGuid { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Description { get; set; }

        /// <summary>
        /// Converts bytes to mebibytes rounded to two places, with halves rounded away from zero;
        /// for example, 1572864 bytes gives 1.5.
        /// </summary>
        public double SizeMB
        {
            get { return Math.Round(Convert.ToDouble(this.Size) / 1024 / 1024, 2, MidpointRounding.AwayFromZero); }
        }
        public double CompressedSizeMB
        {
            get { return Math.Round(Convert.ToDouble(this.CompressedSize) / 1024 / 1024, 2, MidpointRounding.AwayFromZero); }
        }
        /// <summary>
        /// DataContractSerializer does not run constructors, so a deserialized record with no
        /// Location data keeps Location null despite this default.
        /// </summary>
        public BackupInfo()
        {
            Location = new List<Scripter.BackupDevice>();
        }

    }

    public class BackupInfoEqualityComparer : IEqualityComparer<BackupInfo>
    {
        public bool Equals(BackupInfo x, BackupInfo y)
        {
            return x.BackupsetGuid == y.BackupsetGuid && x.BackupsetId == y.BackupsetId;
        }

        /// <summary>
        /// Hashes only BackupsetGuid, which stays consistent with Equals because equal records
        /// share a GUID; records with the same GUID but different ids hash alike yet compare
        /// unequal. Null yields 0, and unchecked lets the multiplication wrap instead of throwing.
        /// </summary>
        public int GetHashCode(BackupInfo obj)
        {
            unchecked
            {
                if (obj == null)
                {
                    return 0;
                }
                return (obj.BackupsetGuid.GetHashCode() * 397) ^ obj.BackupsetGuid.GetHashCode();
            }
        }
    }
}
