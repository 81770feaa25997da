/*
 * Turns on connection pooling in every stored agent's SQL parameters, saves each agent back, and
 * then records version 4. With no agents stored, only the version changes.
 */
using SelsaRen.Backup.UI;
using System.Collections.Generic;

namespace SelsaRen.Backup.UI.Upgrade
{
    class UpgradeCentralRepository_v4
    {
        public const int UPGRADE_VERSION = 4;

        public void DoUpgrade()
        {
            //Enable connection pool for every agent to start using connection pool.
            foreach (KeyValuePair<SelsaRen.Backup.Shared.SqlInstanceAddress,SelsaRen.Backup.Shared.SqlConnectionInfo> pair in SelsaRen.Backup.UI.XController.Repository.GetAllAgents())
            {
                SelsaRen.Backup.Shared.SqlConnectionInfo info = pair.Value;
                info.SqlParameters.Pooling = true;
                // The change reaches the repository through this AddOrUpdateAgent call.
                SelsaRen.Backup.UI.XController.Repository.AddOrUpdateAgent(info);
            }

            SelsaRen.Backup.UI.XController.Repository.SetVersion(UPGRADE_VERSION);
        }

    }
}
