namespace SelsaRen.Backup.UI.Reports.Models
{
    /// <summary>
    /// Provides list of page size units.
    /// </summary>
    public enum ReportSizeUnits
    {
        /// <summary>
        /// inch
        /// </summary>
        inch,

        /// <summary>
        /// ft
        /// </summary>
        ft,

        /// <summary>
        /// mm
        /// </summary>
        mm,

        /// <summary>
        /// cm
        /// </summary>
        cm
    }
}
