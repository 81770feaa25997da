using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Upgrades the registered agents and the central repository (Upgrade/Upgrade.cs).</summary>
    public class AutomaticUpgradeForm : XtraForm
    {
    }
}
