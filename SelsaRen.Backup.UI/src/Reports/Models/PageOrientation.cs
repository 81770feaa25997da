namespace SelsaRen.Backup.UI.Reports.Models
{
    /// <summary>
    /// Enum PageOrientation
    /// </summary>
    public enum PageOrientation
    {
        /// <summary>
        /// Page orientation portrait
        /// </summary>
        Portrait,

        /// <summary>
        /// Page orientation landscape
        /// </summary>
        Landscape
    }
}
