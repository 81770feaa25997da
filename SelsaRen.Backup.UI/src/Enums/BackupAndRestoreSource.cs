namespace SelsaRen.Backup.UI.Enums
{
    /// <summary>
    /// Enum containing different source types for Backup and Restore dialogs.
    /// </summary>
    public enum BackupAndRestoreSource
    {
        /// <summary>
        /// Default disk source type
        /// </summary>
        Disk,

        Local = Disk,

        /// <summary>
        /// Azure source type
        /// </summary>
        Azure,

        /// <summary>
        /// Amazon source type
        /// </summary>
        Amazon
    }
}
