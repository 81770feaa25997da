using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Shrinks the chosen databases (ShrinkDatabaseCommand).</summary>
    public class ShrinkDatabaseWizardForm : JobWizardForm
    {
        public ShrinkDatabaseWizardForm()
        {
        }

        public ShrinkDatabaseWizardForm(JobInfo jobInfo) : base(jobInfo)
        {
        }
    }
}
