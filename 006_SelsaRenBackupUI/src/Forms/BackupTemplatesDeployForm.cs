using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Deploys a backup template to chosen databases as jobs.</summary>
    public class BackupTemplatesDeployForm : XtraForm
    {
        public ServerExplorer ServerExplorer { get; set; }
    }
}
