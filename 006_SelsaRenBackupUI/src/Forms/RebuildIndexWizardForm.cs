using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Rebuilds the indexes of the chosen databases (RebuildIndexCommand).</summary>
    public class RebuildIndexWizardForm : JobWizardForm
    {
        public RebuildIndexWizardForm()
        {
        }

        public RebuildIndexWizardForm(JobInfo jobInfo) : base(jobInfo)
        {
        }
    }
}
