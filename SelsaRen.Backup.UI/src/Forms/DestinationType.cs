namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Destination type which represent the backup type disk or azure
    /// </summary>
    public enum DestinationType
    {
        /// <summary>
        /// Disk
        /// </summary>
        Disk,

        /// <summary>
        /// Azure
        /// </summary>
        Azure
    }
}
