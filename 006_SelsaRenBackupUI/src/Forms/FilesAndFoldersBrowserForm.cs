using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Browses the files and folders of an agent's machine.</summary>
    public class FilesAndFoldersBrowserForm : XtraForm
    {
        public FilesAndFoldersBrowserForm(SqlInstanceAddress instanceAddress, ExplorerType explorerType,
            SearchLocation searchLocation = SearchLocation.Default, string defaultLocation = null, bool includeFiles = false)
        {
            InstanceAddress = instanceAddress;
            ExplorerType = explorerType;
            SearchLocation = searchLocation;
            SelectedLocation = defaultLocation;
        }

        public SqlInstanceAddress InstanceAddress { get; }

        public ExplorerType ExplorerType { get; }

        public SearchLocation SearchLocation { get; }

        public string SelectedLocation { get; set; }
    }
}
