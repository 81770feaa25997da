using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Installs the backup agent on a machine (Classes/AgentInstaller).</summary>
    public class InstallBackupAgentForm : XtraForm
    {
        public InstallBackupAgentForm(string machineAddress)
        {
            MachineAddress = machineAddress;
        }

        public string MachineAddress { get; }
    }
}
