/*
 * Collects a T-SQL script for the server chosen in the shared wizard layout and turns it into a
 * single execute command; when a job is edited, its stored script is shown back in the memo box.
 */
using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Runs a T-SQL script on the chosen server (ExecuteTSQLCommand).</summary>
    public class ExecuteTSqlWizardForm : JobWizardForm
    {
        private MemoEdit txtScript;

        public ExecuteTSqlWizardForm()
        {
            InitializeComponent();
        }

        public ExecuteTSqlWizardForm(JobInfo jobInfo) : base(jobInfo)
        {
            InitializeComponent();
        }

        protected override void ShowCommand(CommandInfo command)
        {
            txtScript.Text = ((ExecuteTSQLCommand)command).TSQLScript;
        }

        protected override List<CommandInfo> CreateCommands(SqlServerInfo server)
        {
            // A blank or whitespace-only script stops OK with a message; returning null tells the
            // base wizard not to build any jobs.
            if (string.IsNullOrWhiteSpace(txtScript.Text))
            {
                MetroMessage.Info(this, Strings.TSQLScriptMustBeProvided);
                return null;
            }
            return new List<CommandInfo> { new ExecuteTSQLCommand { InstanceAddress = server.Address, TSQLScript = txtScript.Text } };
        }

        private void InitializeComponent()
        {
            txtScript = new MemoEdit { Name = "txtScript" };
            InitializeComponent("Execute T-SQL", 160, (txtScript, "T-SQL script:"));
        }
    }
}
