namespace SelsaRen.Backup.UI.Reports.Models
{
    /// <summary>
    /// Export options type
    /// </summary>
    public enum ExportOptionsType
    {
        /// <summary>
        /// PDF document
        /// </summary>
        PDF,

        /// <summary>
        /// HTML document
        /// </summary>
        HTML
    }
}
