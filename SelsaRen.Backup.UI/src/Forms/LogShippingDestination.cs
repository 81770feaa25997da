using System;
using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Container for information on a log shipping destination
    /// </summary>
    [Serializable()]
    public class LogShippingDestination
    {

        /// <summary>
        /// Sql instance address of the target SQL Server for log shipping
        /// </summary>
        public SqlInstanceAddress Server { get; set; }

        /// <summary>
        /// The name of the target database for log shipping
        /// </summary>
        public string Database { get; set; }

        /// <summary>
        /// The information about the data folders where to restore backups
        /// </summary>
        public DataFolders DataFolders { get; set; }

        /// <summary>
        /// If it should disconnect users when restoring backups
        /// </summary>
        public bool DisconectUsers { get; set; }

        /// <summary>
        /// The folder where log archives should be stored when on a standy/read-only server.
        /// </summary>
        public string LocalFolder { get; set; }

        /// <summary>
        /// The option to say how it should be restored, in standby/read-only or without the recovery
        /// </summary>
        public RecoveryOptions RecoveryMode { get; set; }
    }
}
