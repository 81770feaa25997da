using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// What the maintenance wizards share with their callers: the server explorer they take the
    /// selected server and databases from, and the stored job they edit (EditMode).
    /// </summary>
    public class JobWizardForm : XtraForm
    {
        public JobWizardForm()
        {
        }

        public JobWizardForm(JobInfo jobInfo)
        {
            JobInfo = jobInfo;
        }

        public ServerExplorer ServerExplorer { get; set; }

        public bool EditMode { get; set; }

        public JobInfo JobInfo { get; }
    }
}
