using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Cleans up the backup history of the chosen databases (BackupHistoryCleanupCommand).</summary>
    public class CleanupWizardForm : JobWizardForm
    {
        public CleanupWizardForm()
        {
        }

        public CleanupWizardForm(JobInfo jobInfo) : base(jobInfo)
        {
        }
    }
}
