using System.ComponentModel;


namespace SelsaRen.Backup.UI.Enums
{
    /// <summary>
    /// Enum containing the different statuses of a scheduled backup task.
    /// </summary>
    public enum BackupTaskStatus
    {
        /// <summary>
        /// SQL Backup agent status Idle
        /// </summary>
        [Description( "Idle" )]
        Idle,

        None = Idle,

        /// <summary>
        /// SQL Backup agent status Running
        /// </summary>
        [Description( "Running" )]
        Running,

        /// <summary>
        /// SQL Backup agent status Skipped
        /// </summary>
        [Description( "Skipped" )]
        Skipped,

        /// <summary>
        /// SQL Backup agent status Success
        /// </summary>
        [Description("Succeeded")]
        Success,

        /// <summary>
        /// SQL Backup agent status Info
        /// </summary>
        [Description("Info")]
        Info,

        /// <summary>
        /// SQL Backup agent status Fail
        /// </summary>
        [Description("Failed")]
        Fail
    }
}
