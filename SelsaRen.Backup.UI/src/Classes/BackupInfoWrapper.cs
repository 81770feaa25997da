/*
 * Exposes a BackupInfo as flat read-only properties plus a settable Checker flag, so a list or
 * grid can bind to each value directly. Every getter reads the wrapped object when it is called.
 */
using SelsaRen.Backup.Shared;
using System;
using System.Linq;

namespace SelsaRen.Backup.UI.Classes
{
    internal class BackupInfoWrapper
    {
        public BackupInfoWrapper(BackupInfo backupInfo)
        {
            BackupInfo = backupInfo;
        }

        public bool Checker { get; set; }

        public BackupInfo BackupInfo { get; private set; }

        public string Name { get { return BackupInfo.Name; } }

        public BackupType BackupType { get { return BackupInfo.BackupType; } }

        public int BackupTypeId { get { return (int)BackupInfo.BackupType; } }

        public string Database { get { return BackupInfo.DatabaseName; } }

        public DateTime StartDate { get { return BackupInfo.StartDate; } }

        public DateTime EndDate { get { return BackupInfo.EndDate; } }

        /// <summary>
        /// Subtracts start from end and shows the TimeSpan text, so a 90-minute backup gives
        /// "01:30:00".
        /// </summary>
        public string Duration { get { return (BackupInfo.EndDate - BackupInfo.StartDate).ToString(); } }

        /// <summary>
        /// Divides the compressed size by 1,048,576 to show MiB, so 3,145,728 gives "3".
        /// </summary>
        public string Size { get { return $"{BackupInfo.CompressedSize / (1024 * 1024)}"; } }

        public bool Compressed { get { return BackupInfo.Compressed; } }

        public bool Encrypted { get { return BackupInfo.Encrypted; } }

        public DeviceType DeviceType { get { return BackupInfo.Location.FirstOrDefault().DeviceType; } }
    }
}
