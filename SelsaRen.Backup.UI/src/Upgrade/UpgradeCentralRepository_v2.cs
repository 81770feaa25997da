/*
 * Brings the repository to version 2 by rewriting stored jobs and policies through
 * XController.Instance and then storing the new version. The version is written only after every
 * job and policy has been saved, so a failure midway leaves it at 1 and the whole step runs again
 * on the next upgrade.
 */
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI;

namespace SelsaRen.Backup.UI.Upgrade
{
    public class UpgradeCentralRepository_v2
    {
        public const int UPGRADE_VERSION = 2;

        /// <summary>
        /// Upgrades the repository to version 2
        /// </summary>
        public void DoUpgrade()
        {
            foreach (JobInfo job in XController.Instance.GetJobs())
            {
                if (job.Command is BackupCommand)
                {
                    DoUpgrade(job.Command as BackupCommand);
                    XController.Instance.UpdateJob(job);
                }
                else if (job.Command is LogShippingBackupCommand)
                {
                    DoUpgrade(job.Command as LogShippingBackupCommand);
                    XController.Instance.UpdateJob(job);
                }
            }

            // Every policy is saved back, whether or not its command changed.
            foreach (BackupPolicy policy in XController.Instance.GetPolicies())
            {
                DoUpgrade(policy.Command);
                XController.Instance.AddOrUpdatePolicy(policy);
            }

            // Set the central repository version to 2
            XController.Repository.SetVersion(UPGRADE_VERSION);
        }

        /// <summary>
        /// Only transaction-log backup commands change: FullDatabase becomes Copy and
        /// DifferentialDatabase becomes Differential. Any other type or component is left as it is.
        /// </summary>
        public void DoUpgrade(BackupCommand command)
        {
            if (command.BackupComponent == BackupComponent.TlogBackup)
            {
                if (command.BackupType == BackupType.FullDatabase)
                {
                    command.BackupType = BackupType.Copy;
                }
                else if (command.BackupType == BackupType.DifferentialDatabase)
                {
                    command.BackupType = BackupType.Differential;
                }
            }
        }

        /// <summary>
        /// Upgrades Log shipping backup command to version 2
        /// </summary>
        /// <param name="command"></param>
        private void DoUpgrade(LogShippingBackupCommand command)
        {
            // Overwrites any existing name, description and file name with fixed token templates.
            command.BackupName = "%Database% - %BackupType% backup";
            command.BackupDescription = "%BackupType% backup of %Database% on %Date% %Time24h%";
            command.BackupFilename = "%Database%_%BackupType%_%Date%_%Time24h%.bak";
        }
    }
}
