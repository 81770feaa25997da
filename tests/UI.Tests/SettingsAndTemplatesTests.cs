using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Forms;
using SelsaRen.Common.UI;
using SelsaRen.Common.UI.Controls;
using Xunit;

namespace UI.Tests
{
    /// <summary>
    /// The dialogs of the page Configuration and the backup templates, opened as the ribbon's handlers open them,
    /// against a repository and a registered server (made as the console makes them, where the console's own tests
    /// have not left them).
    /// </summary>
    [Collection("UI")]
    public class SettingsAndTemplatesTests
    {
        readonly UiFixture m_fixture;

        public SettingsAndTemplatesTests(UiFixture fixture)
        {
            m_fixture = fixture;
            if (!File.Exists(Utils.CrdConnectionFile))
            {
                CrdInstaller.CreateDatabase(fixture.Connection("master"));
                CrdInstaller.SaveConfig(fixture.Connection(Utils.CRD_NAME));
                XController.Instance.UpdateCrdConnection();
            }
            if (!XController.Instance.GetAllRegisteredAgents().Any())
                XController.Instance.RegisterOrUpdateInstance(fixture.Connection("master"));
        }

        /// <summary>Answers the next dialog of type T: fills it in, then clicks the button named.</summary>
        void AnswerDialog<T>(Action<T> fill, string button) where T : Form
        {
            m_fixture.Answer(form =>
            {
                if (!(form is T dialog))
                    return false;
                fill(dialog);
                dialog.BeginInvoke(new Action(() => UiFixture.Field<Button>(dialog, button).PerformClick()));
                return true;
            });
        }

        [Fact]
        public void Credentials_lists_the_stored_credentials_and_deletes_one()
        {
            EncryptedCredentials.AwsCredentials = new List<AwsCredential>
            {
                new AwsCredential { Name = "nightly", AccessKey = "AKIA1", SecretKey = "one" },
                new AwsCredential { Name = "archive", AccessKey = "AKIA2", SecretKey = "two" }
            };
            EncryptedCredentials.SaveEncryptedCredentials();
            var listed = new List<string>();
            AnswerDialog<CredentialsForm>(dialog =>
            {
                var view = UiFixture.Field<GridView>(dialog, "gridViewCredentials");
                for (int i = 0; i < view.RowCount; i++)
                    listed.Add(((AwsCredential)view.GetRow(i)).Name);
                view.FocusedRowHandle = 1;
            }, "btnDelete");
            var question = m_fixture.AnswerMessage(DialogResult.Yes);
            AnswerDialog<CredentialsForm>(dialog => { }, "btnClose");

            m_fixture.Ui(() => new CredentialsForm().ShowDialog());

            Assert.Equal(new[] { "nightly", "archive" }, listed);
            Assert.NotNull(question());
            EncryptedCredentials.LoadEncryptedCredentials();
            Assert.Equal("nightly", EncryptedCredentials.AwsCredentials.Single().Name);
        }

        [Fact]
        public void Email_settings_are_stored_and_the_agent_mails_a_job_result_with_them()
        {
            string subject = "Console test " + Guid.NewGuid().ToString("N");
            AnswerDialog<EmailConfigurationForm>(dialog =>
            {
                UiFixture.Field<Control>(dialog, "txtEmail").Text = "console@example.test";
                UiFixture.Field<Control>(dialog, "txtSmtpServer").Text = "127.0.0.1";
                UiFixture.Field<Control>(dialog, "txtSmtpPort").Text = "25";
                UiFixture.Field<Control>(dialog, "txtSubject").Text = subject;
            }, "btnOk");

            Assert.Equal(DialogResult.OK, m_fixture.Ui(() => Task.FromResult(new EmailConfigurationForm().ShowDialog())));

            Assert.Equal(subject, XController.Instance.GetEmailConfiguration().Subject);
            var address = new SqlInstanceAddress(m_fixture.Server);
            var job = new JobInfo
            {
                InstanceAddress = address,
                Command = new ExecuteTSQLCommand { InstanceAddress = address, TSQLScript = "SELECT 1" },
                Notification = new NotificationInfo(new List<NotifyEvents> { NotifyEvents.Success }, new List<string> { "dba@example.test" })
            };
            XController.Instance.ExecuteCommand(job);
            // tests/run.sh's SMTP sink writes each message it takes to .run/smtp.log.
            string log = Path.Combine(Path.GetDirectoryName(typeof(SettingsAndTemplatesTests).Assembly.Location), "../../../../../.run/smtp.log");
            UiFixture.WaitFor(() => File.ReadAllText(log).Contains("Subject: " + subject), 60);
        }

        [Fact]
        public void Options_are_kept_after_the_console_restarts()
        {
            string theme = Theming.Themes.First(t => t != Settings.Default.Theme);
            AnswerDialog<OptionsForm>(dialog =>
            {
                UiFixture.Field<ThemeChooser>(dialog, "themeChooser").Controls.OfType<ComboBox>().Single().SelectedItem = theme;
                UiFixture.Field<SpinEdit>(dialog, "spIntervalGap").Value = 30;
            }, "btnOk");

            Assert.Equal(DialogResult.OK, m_fixture.Ui(() => Task.FromResult(new OptionsForm().ShowDialog())));

            var restarted = Settings.Load();
            Assert.Equal(theme, restarted.Theme);
            Assert.Equal(30.0 / 1440, restarted.IntervalGap, 6);
        }
    }
}
