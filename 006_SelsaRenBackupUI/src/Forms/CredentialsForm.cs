using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Lists the stored credentials.</summary>
    public class CredentialsForm : XtraForm
    {
        public ServerExplorer ServerExplorer { get; set; }
    }
}
