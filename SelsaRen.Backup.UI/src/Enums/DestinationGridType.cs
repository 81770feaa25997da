using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Enums
{
    /// <summary>
    /// Enum containing the destination types
    /// </summary>
    public enum DestinationGridType
    {
        /// <summary>
        /// The path of the file
        /// </summary>
        Path,

        /// <summary>
        /// The pattern and extra subfolders
        /// </summary>
        PatternAndSubfolders,

        /// <summary>
        /// The SQL instance and database
        /// </summary>
        ServerAndDatabase
    }
}
