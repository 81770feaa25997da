using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Asks for a backup file on the agent's machine.</summary>
    public class AddBackupFile : XtraForm
    {
        public AddBackupFile(SqlInstanceAddress instanceAddress, ExplorerType explorerType, string selectedLocation)
        {
            InstanceAddress = instanceAddress;
            ExplorerType = explorerType;
            SelectedLocation = selectedLocation;
        }

        public SqlInstanceAddress InstanceAddress { get; }

        public ExplorerType ExplorerType { get; }

        public string SelectedLocation { get; set; }
    }
}
