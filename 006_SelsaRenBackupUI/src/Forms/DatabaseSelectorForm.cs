using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Picks databases (and their files or filegroups) from a list.</summary>
    public class DatabaseSelectorForm : XtraForm
    {
        public DatabaseSelectorForm(List<SelectableDatabase> databases, bool filesOrFilegroups)
        {
            Databases = databases;
            FilesOrFilegroups = filesOrFilegroups;
        }

        public List<SelectableDatabase> Databases { get; }

        public bool FilesOrFilegroups { get; }
    }
}
