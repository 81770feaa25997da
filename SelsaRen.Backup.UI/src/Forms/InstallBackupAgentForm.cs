/*
 * Asks for the service account and, for the User account, its credentials. It then runs the agent
 * installer on a background task while the status label shows progress and Install is disabled. A
 * zero exit code closes the dialog with OK; any other outcome clears the status, shows a message
 * and leaves the form open.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI.Forms;
using Strings = SelsaRen.Backup.UI.Properties.Strings;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Installs the backup agent on a machine (Classes/AgentInstaller): asks for the account the
    /// agent service runs under, with its user and password, and runs the agent's setup program.
    /// </summary>
    public class InstallBackupAgentForm : XtraForm
    {
        private LabelControl lblStatus;
        private ComboBoxEdit cmbServiceAccount;
        private TextEdit txtUsername;
        private TextEdit txtPassword;
        private SimpleButton btnInstall;
        private SimpleButton btnCancel;

        public InstallBackupAgentForm(string machineAddress)
        {
            // Set before InitializeComponent, because the heading label's text is built from it.
            MachineAddress = machineAddress;
            InitializeComponent();
        }

        public string MachineAddress { get; }

        private void InitializeComponent()
        {
            cmbServiceAccount = new ComboBoxEdit { Location = new Point(130, 40), Width = 260 };
            cmbServiceAccount.Properties.Items.AddRange(new[] { "LocalSystem", "NetworkService", "User" });
            cmbServiceAccount.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbServiceAccount.EditValue = "LocalSystem";
            txtUsername = new TextEdit { Location = new Point(130, 70), Width = 260 };
            txtPassword = new TextEdit { Location = new Point(130, 100), Width = 260 };
            txtPassword.Properties.PasswordChar = '*';
            lblStatus = new LabelControl { Location = new Point(12, 135), AutoSize = false, Size = new Size(380, 40) };
            btnInstall = new SimpleButton { Text = "Install", Location = new Point(230, 185), Width = 80 };
            btnInstall.Click += async (sender, e) => await Install();
            btnCancel = new SimpleButton { Text = "Cancel", Location = new Point(315, 185), Width = 80, DialogResult = DialogResult.Cancel };

            Controls.Add(new LabelControl { Text = "Install the SelsaRen Backup agent on " + MachineAddress, Location = new Point(12, 12), AutoSize = true });
            Controls.Add(new LabelControl { Text = "Service account:", Location = new Point(12, 43), AutoSize = true });
            Controls.Add(new LabelControl { Text = "User name:", Location = new Point(12, 73), AutoSize = true });
            Controls.Add(new LabelControl { Text = "Password:", Location = new Point(12, 103), AutoSize = true });
            Controls.AddRange(new Control[] { cmbServiceAccount, txtUsername, txtPassword, lblStatus, btnInstall, btnCancel });
            AcceptButton = btnInstall;
            CancelButton = btnCancel;
            ClientSize = new Size(410, 225);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            Text = "Install agent";
        }

        /// <summary>
        /// Runs the setup program; a zero exit code closes the form with OK, another code or a
        /// setup program that cannot be started is reported and the form stays open.
        /// </summary>
        private async Task Install()
        {
            string account = (string)cmbServiceAccount.EditValue;
            // Only the User account needs a user name and password; for LocalSystem and
            // NetworkService, whatever is typed is passed on unchecked.
            if (account == "User" && string.IsNullOrEmpty(txtUsername.Text))
            {
                MetroMessage.Info(this, Strings.UsernameMustBeProvided);
                return;
            }
            if (account == "User" && string.IsNullOrEmpty(txtPassword.Text))
            {
                MetroMessage.Info(this, Strings.PasswordMustBeProvided);
                return;
            }

            lblStatus.Text = Strings.InstallingAgentLocally;
            // Disabling Install keeps a second click from starting another run while one is
            // awaited; the finally block enables it again whatever the outcome.
            btnInstall.Enabled = false;
            try
            {
                // Task.Run keeps the window responsive while the installer runs.
                int exitCode = await Task.Run(() => AgentInstaller.InstallAgentLocally(account, txtUsername.Text, txtPassword.Text));
                if (exitCode == 0)
                {
                    DialogResult = DialogResult.OK;
                    return;
                }
                lblStatus.Text = string.Empty;
                MetroMessage.Warning(this, string.Format(Strings.AgentInstallationFailedErrorCode, exitCode));
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                lblStatus.Text = string.Empty;
                MetroMessage.Exception(this, exception);
            }
            finally
            {
                btnInstall.Enabled = true;
            }
        }
    }
}
