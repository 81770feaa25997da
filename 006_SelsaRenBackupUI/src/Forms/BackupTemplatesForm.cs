using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Manages the backup templates (the central repository's policies).</summary>
    public class BackupTemplatesForm : XtraForm
    {
        public ServerExplorer serverExplorer { get; set; }

        public bool NeedJobRefresh { get; private set; }
    }
}
