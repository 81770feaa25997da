using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Restores files and filegroups of a database.</summary>
    public class RestoreFilesAndFilegroupsForm : XtraForm
    {
        public RestoreFilesAndFilegroupsForm(DatabaseInfo database)
        {
            Database = database;
        }

        public DatabaseInfo Database { get; }
    }
}
