using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Runs a T-SQL script on the chosen databases (ExecuteTSQLCommand).</summary>
    public class ExecuteTSqlWizardForm : JobWizardForm
    {
        public ExecuteTSqlWizardForm()
        {
        }

        public ExecuteTSqlWizardForm(JobInfo jobInfo) : base(jobInfo)
        {
        }
    }
}
