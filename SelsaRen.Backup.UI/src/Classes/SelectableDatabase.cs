using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Classes
{
    /// <summary>
    /// A database in a selection grid; SelectedFilesOrFilegroups holds the files or filegroups
    /// chosen for it as "[a,b]", or null for the whole database.
    /// </summary>
    public class SelectableDatabase : SelectableObject
    {
        public SelectableDatabase(bool selected, DatabaseInfo database) : base(selected, database)
        {
        }

        public DatabaseInfo Database => (DatabaseInfo)Obj;

        public string SelectedFilesOrFilegroups { get; set; }
    }
}
