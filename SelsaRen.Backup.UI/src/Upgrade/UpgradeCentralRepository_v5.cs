/*
 * Clears the remember-password flag on every stored agent address, saving each agent back before
 * recording version 5.
 */
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI;
using System.Collections.Generic;

namespace SelsaRen.Backup.UI.Upgrade
{
    class UpgradeCentralRepository_v5
    {
        public const int UPGRADE_VERSION = 5;

        public void DoUpgrade()
        {
            //Don't remember the password for any agent
            foreach (KeyValuePair<SelsaRen.Backup.Shared.SqlInstanceAddress,SelsaRen.Backup.Shared.SqlConnectionInfo> pair in SelsaRen.Backup.UI.XController.Repository.GetAllAgents())
            {
                SelsaRen.Backup.Shared.SqlConnectionInfo info = pair.Value;
                info.InstanceAddress.RememberPassword = false;
                SelsaRen.Backup.UI.XController.Repository.AddOrUpdateAgent(info);
            }
            
            // The version is stored last, so if saving any agent throws, the repository stays at 4
            // and this step runs again on the next upgrade.
            SelsaRen.Backup.UI.XController.Repository.SetVersion(UPGRADE_VERSION);
        }
    }
}
