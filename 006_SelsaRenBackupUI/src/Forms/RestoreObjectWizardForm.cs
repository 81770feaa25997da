using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Restores one object of a database from a backup (RestoreObjectCommand).</summary>
    public class RestoreObjectWizardForm : JobWizardForm
    {
        public RestoreObjectWizardForm()
        {
        }

        public RestoreObjectWizardForm(JobInfo jobInfo) : base(jobInfo)
        {
        }
    }
}
