/*
 * Edits the alert e-mail settings. The load handler fills the fields from XController, and
 * ReadConfiguration checks the fields and builds an EmailConfiguration. That object is then either
 * used to send a test message or saved through XController. Both buttons go through
 * ReadConfiguration, so a test and a save accept exactly the same input.
 */
using System;
using System.Net.Mail;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using SelsaRen.Backup.Shared.Alerts;
using SelsaRen.Backup.Shared.Email;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Edits the e-mail settings kept in the central repository.</summary>
    public class EmailConfigurationForm : XtraForm
    {
        public EmailConfigurationForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The settings are read once, when the dialog opens; an empty repository row leaves the
        /// fields empty with the usual SMTP port.
        /// </summary>
        private void EmailConfigurationForm_Load(object sender, EventArgs e)
        {
            try
            {
                // With no stored settings the fields start empty, with port 25 and SSL off. A load
                // error is shown and leaves the fields as they are.
                var configuration = XController.Instance.GetEmailConfiguration() ?? new EmailConfiguration { SmtpServerPort = 25, EnableSsl = false };
                txtEmail.Text = configuration.EmailAddress;
                txtPassword.Text = configuration.Password;
                txtSmtpServer.Text = configuration.SmtpServerAddress;
                txtSmtpPort.Text = configuration.SmtpServerPort?.ToString();
                // EnableSsl is nullable, so null shows as unchecked.
                chkEnableSsl.Checked = configuration.EnableSsl == true;
                txtSubject.Text = configuration.Subject;
            }
            catch (Exception ex)
            {
                MetroMessage.Exception(this, ex);
            }
        }

        /// <summary>Checks the fields in the order shown; the first one missing is reported.</summary>
        private EmailConfiguration ReadConfiguration()
        {
            if (string.IsNullOrWhiteSpace(txtEmail.Text))
            {
                MetroMessage.Info(this, Strings.EmailAddressCannotBeEmpty);
                return null;
            }
            try
            {
                // The MailAddress constructor serves only as a format check, since it throws
                // FormatException when the address cannot be parsed.
                new MailAddress(txtEmail.Text.Trim());
            }
            catch (FormatException)
            {
                MetroMessage.Info(this, Strings.EmailAddressIsNotValid);
                return null;
            }
            if (string.IsNullOrWhiteSpace(txtSmtpServer.Text))
            {
                MetroMessage.Info(this, Strings.SmtpServerCannotBeEmpty);
                return null;
            }
            // Any text that does not parse as an integer, such as "" or "abc", gets the empty-port
            // message, while "587" passes as port 587.
            if (!int.TryParse(txtSmtpPort.Text, out int port))
            {
                MetroMessage.Info(this, Strings.SmtpServerPortCannotBeEmpty);
                return null;
            }

            // The address and server are stored trimmed, while the password and subject are kept
            // exactly as typed.
            return new EmailConfiguration
            {
                EmailAddress = txtEmail.Text.Trim(),
                Password = txtPassword.Text,
                SmtpServerAddress = txtSmtpServer.Text.Trim(),
                SmtpServerPort = port,
                EnableSsl = chkEnableSsl.Checked,
                Subject = txtSubject.Text
            };
        }

        /// <summary>Sends a test message from the account to itself with the settings as entered.</summary>
        private void btnTest_Click(object sender, EventArgs e)
        {
            var configuration = ReadConfiguration();
            if (configuration == null)
                return;
            try
            {
                // The casts hold because ReadConfiguration always sets EnableSsl and
                // SmtpServerPort. The message goes to the sender's own address, and any send
                // failure is shown in place of the sent notice.
                new SmtpEmailClient(configuration.EmailAddress, configuration.Password, configuration.SmtpServerAddress,
                        (bool)configuration.EnableSsl, (int)configuration.SmtpServerPort)
                    .SendEmail(new[] { configuration.EmailAddress }, Strings.SelsarenBackupTestEmailAlerter, Strings.SelsarenBackupEmailAlerterConfiguredSuccessfully, false, "");
                MetroMessage.Info(this, Strings.EmailSent);
            }
            catch (Exception ex)
            {
                MetroMessage.Exception(this, ex);
            }
        }

        /// <summary>
        /// Saves to the repository and has every registered agent reload the settings; the dialog
        /// stays open when that fails.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            var configuration = ReadConfiguration();
            if (configuration == null)
                return;
            try
            {
                // The dialog closes only after a successful update. OK has no DialogResult of its
                // own, because ReadConfiguration may reject the input and the dialog must then
                // stay open.
                XController.Instance.UpdateEmailConfiguration(configuration);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MetroMessage.Exception(this, ex);
            }
        }

        #region Designer

        private LayoutControl layoutControl1;
        private TextEdit txtEmail;
        private TextEdit txtPassword;
        private TextEdit txtSmtpServer;
        private TextEdit txtSmtpPort;
        private CheckEdit chkEnableSsl;
        private TextEdit txtSubject;
        private SimpleButton btnTest;
        private SimpleButton btnOk;
        private SimpleButton btnCancel;

        /// <summary>
        /// Builds the fields in label order inside a layout control, and the password box masks its
        /// text with '*'. Only Cancel closes the dialog by itself, since OK and the test button run
        /// their own handlers.
        /// </summary>
        private void InitializeComponent()
        {
            layoutControl1 = new LayoutControl { Dock = DockStyle.Fill, Name = "layoutControl1" };
            txtEmail = new TextEdit { Name = "txtEmail" };
            txtPassword = new TextEdit { Name = "txtPassword" };
            txtPassword.Properties.PasswordChar = '*';
            txtSmtpServer = new TextEdit { Name = "txtSmtpServer" };
            txtSmtpPort = new TextEdit { Name = "txtSmtpPort" };
            chkEnableSsl = new CheckEdit { Name = "chkEnableSsl", Text = "Use SSL" };
            txtSubject = new TextEdit { Name = "txtSubject" };
            btnTest = new SimpleButton { Name = "btnTest", Text = "Send test e-mail" };
            btnOk = new SimpleButton { Name = "btnOk", Text = "OK" };
            btnCancel = new SimpleButton { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnTest.Click += btnTest_Click;
            btnOk.Click += btnOk_Click;

            layoutControl1.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(7, 7, 7, 7);
            layoutControl1.Root.Size = new System.Drawing.Size(370, 200);
            LayoutItems.Add(layoutControl1, 0, 360, 95, new (Control, string)[]
            {
                (txtEmail, "E-mail address:"), (txtPassword, "Password:"), (txtSmtpServer, "SMTP server:"),
                (txtSmtpPort, "SMTP port:"), (chkEnableSsl, " "), (txtSubject, "Subject:")
            });
            LayoutItems.AddButtons(layoutControl1, 162, 360, btnTest, btnOk, btnCancel);

            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Controls.Add(layoutControl1);
            LayoutItems.Dialog(this, "E-mail settings", new System.Drawing.Size(374, 202));
            Load += EmailConfigurationForm_Load;
        }

        #endregion
    }
}
