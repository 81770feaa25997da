using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Reorganizes the indexes of the chosen databases (ReorganizeIndexCommand).</summary>
    public class ReorganizeIndexWizardForm : JobWizardForm
    {
        public ReorganizeIndexWizardForm()
        {
        }

        public ReorganizeIndexWizardForm(JobInfo jobInfo) : base(jobInfo)
        {
        }
    }
}
