using System;
using System.Linq;
using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Classes
{
    /// <summary>
    /// Marked serializable so destinations can be stored or copied as a whole; every member type
    /// must stay serializable too.
    /// </summary>
    [Serializable]
    public class LogShippingDestination
    {
        /// <summary>
        /// Specifies if the destination database should be excepted
        /// </summary>
        public bool Checker { get; set; }
        /// <summary>
        /// Specifies if users should be disconnected from the destination instance when restoring log backups
        /// </summary>
        public bool DisconectUsers { get; set; }
        /// <summary>
        /// Specifies the destination SQL instance
        /// </summary>
        public SqlInstanceAddress Server { get; set; }
        /// <summary>
        /// Specifies the destination database name
        /// </summary>
        public string Database { get; set; }
        /// <summary>
        /// Specifies the local folder path to which the log backups will be restored to locally (in the destination instance)
        /// </summary>
        public string LocalFolder { get; set; }
        /// <summary>
        /// Specifies the data paths which will be set in the description of each restore command
        /// </summary>
        public DataFolders DataFolders { get; set; }
        /// <summary>
        /// Specifies the database state after complete restore operations (no recovery or standby)
        /// </summary>
        public RecoveryOptions RecoveryMode { get; set; }
    }
}
