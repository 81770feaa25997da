namespace SelsaRen.Backup.UI
{
    /// <summary>
    /// Context. Used for sharing common object
    /// </summary>
    public enum Context
    {
        /// <summary>
        /// Default context
        /// </summary>
        Default,

        /// <summary>
        /// Activities context
        /// </summary>
        Activities,

        /// <summary>
        /// Backup Schedules context
        /// </summary>
        Schedules,

        /// <summary>
        /// Backup History context
        /// </summary>
        BackupHistory,

        /// <summary>
        /// Statistics context
        /// </summary>
        Statistics,
    }
}
