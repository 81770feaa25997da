/*
 * Describes one database file by logical name, physical path, type and filegroup.
 */
namespace SelsaRen.Backup.Shared
{
    public class DatabaseFile
    {
        #region Properties
        public string LogicalName { get; set; }
        public string PhysicalName { get; set; }
        public FileType FileType { get; set; }
        public string FileGroupName { get; set; }
        #endregion
    }
}
