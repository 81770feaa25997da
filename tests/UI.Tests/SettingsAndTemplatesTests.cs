/*
 * Opens the console's email, options and backup template dialogs on the UI thread, fills them
 * through queued answers and checks what they store. The constructor creates the repository
 * database and registers the server only where they are missing. Each test queues its answers
 * before calling ShowDialog, because the modal call returns only after an answer clicks a closing
 * button. Results are then read back through XController or Settings. The template test chains
 * several answers on one dialog, each posting its step with BeginInvoke, plus one for the deletion
 * question.
 */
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
using SelsaRen.Backup.UI.Controls;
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
            // The repository is made only when no connection file exists; nothing made here is
            // removed by this class.
            if (!File.Exists(Utils.CrdConnectionFile))
            {
                CrdInstaller.CreateDatabase(fixture.Connection("master"));
                // The saved configuration names the repository database, and UpdateCrdConnection
                // points the controller at it.
                CrdInstaller.SaveConfig(fixture.Connection(Utils.CRD_NAME));
                XController.Instance.UpdateCrdConnection();
            }
            // Registers only when no agent is registered, and otherwise reuses the one already
            // there.
            if (!XController.Instance.GetAllRegisteredAgents().Any())
                XController.Instance.RegisterOrUpdateInstance(fixture.Connection("master"));
        }

        /// <summary>A text of the console's Strings.resx.</summary>
        static string Text(string key) => new System.Resources.ResourceManager("SelsaRen.Backup.UI.Properties.Strings", typeof(MainForm).Assembly).GetString(key);

        /// <summary>Answers the next dialog of type T (once ready): fills it in, then clicks the button named.</summary>
        void AnswerDialog<T>(Action<T> fill, string button, Func<T, bool> ready = null) where T : Form
        {
            m_fixture.Answer(form =>
            {
                // With no ready check, ready?.Invoke gives null, which is not false, so any form
                // of type T is taken; with one, the form is declined each time it returns false.
                if (!(form is T dialog) || ready?.Invoke(dialog) == false)
                    return false;
                fill(dialog);
                // Posted so the click runs after the predicate has returned.
                dialog.BeginInvoke(new Action(() => UiFixture.Field<Button>(dialog, button).PerformClick()));
                return true;
            });
        }

        [Fact]
        public void Email_settings_are_stored_and_the_agent_mails_a_job_result_with_them()
        {
            // A GUID in N format, 32 hex digits, makes the subject unique, so the log check below
            // can match only this run's mail.
            string subject = "Console test " + Guid.NewGuid().ToString("N");
            AnswerDialog<EmailConfigurationForm>(dialog =>
            {
                UiFixture.Field<Control>(dialog, "txtEmail").Text = "console@example.test";
                UiFixture.Field<Control>(dialog, "txtSmtpServer").Text = "127.0.0.1";
                UiFixture.Field<Control>(dialog, "txtSmtpPort").Text = "25";
                UiFixture.Field<Control>(dialog, "txtSubject").Text = subject;
            }, "btnOk");

            Assert.Equal(DialogResult.OK, m_fixture.Ui(() => Task.FromResult(new EmailConfigurationForm().ShowDialog())));

            // The subject the dialog stored is read back from the controller before the job relies
            // on it.
            Assert.Equal(subject, XController.Instance.GetEmailConfiguration().Subject);
            var address = new SqlInstanceAddress(m_fixture.Server);
            var job = new JobInfo
            {
                InstanceAddress = address,
                Command = new ExecuteTSQLCommand { InstanceAddress = address, TSQLScript = "SELECT 1" },
                Notification = new NotificationInfo(new List<NotifyEvents> { NotifyEvents.Success }, new List<string> { "dba@example.test" })
            };
            // The job asks for a notification on success to one recipient, so its success makes
            // the agent send mail with the stored settings.
            XController.Instance.ExecuteCommand(job);
            // tests/run.sh's SMTP sink writes each message it takes to .run/smtp.log.
            string log = Path.Combine(Path.GetDirectoryName(typeof(SettingsAndTemplatesTests).Assembly.Location), "../../../../../.run/smtp.log");
            UiFixture.WaitFor(() => File.ReadAllText(log).Contains("Subject: " + subject), 60);
        }

        [Fact]
        public void Options_are_kept_after_the_console_restarts()
        {
            // A theme other than the current one, so a kept value shows that the dialog saved it.
            string theme = Theming.Themes.First(t => t != Settings.Default.Theme);
            AnswerDialog<OptionsForm>(dialog =>
            {
                UiFixture.Field<ThemeChooser>(dialog, "themeChooser").Controls.OfType<ComboBox>().Single().SelectedItem = theme;
                // 30 minutes; it is read back below as 30/1440, about 0.020833 of a day, compared
                // to six decimals.
                UiFixture.Field<SpinEdit>(dialog, "spIntervalGap").Value = 30;
            }, "btnOk");

            Assert.Equal(DialogResult.OK, m_fixture.Ui(() => Task.FromResult(new OptionsForm().ShowDialog())));

            // Settings are loaded anew, as on a restart, instead of being read from
            // Settings.Default.
            var restarted = Settings.Load();
            Assert.Equal(theme, restarted.Theme);
            Assert.Equal(30.0 / 1440, restarted.IntervalGap, 6);
        }

        /// <summary>One step on the templates dialog, run after the answer (a message it shows is answered next).</summary>
        void TemplatesStep(Action<BackupTemplatesForm> step)
        {
            m_fixture.Answer(form =>
            {
                if (!(form is BackupTemplatesForm dialog))
                    return false;
                // Posted so the step runs after the answer returns; a message the step opens is
                // then offered to the next answer.
                dialog.BeginInvoke(new Action(() => step(dialog)));
                return true;
            });
        }

        [Fact]
        public void Templates_are_added_edited_removed_and_one_is_deployed_to_two_databases_as_jobs()
        {
            using (var master = new DatabaseConnection(m_fixture.Connection("master")))
            {
                master.Connect();
                foreach (string name in new[] { "TplOne", "TplTwo" })
                    master.ExecuteNonQuery($"IF DB_ID('{name}') IS NULL CREATE DATABASE [{name}]");
            }
            // Counted beforehand, so only the jobs past this count are taken as the deployed ones.
            var jobsBefore = XController.Instance.GetJobs().Count;
            foreach (string name in new[] { "Nightly", "Weekly" })
            {
                TemplatesStep(dialog =>
                {
                    UiFixture.Field<Button>(dialog, "btnNew").PerformClick();
                    UiFixture.Field<Control>(dialog, "txtName").Text = name;
                    UiFixture.Field<Control>(dialog, "txtDestination").Text = Path.Combine(m_fixture.Folder, "%Database%.bak");
                    UiFixture.Field<Schedule>(dialog, "schedule").ScheduleInfo = new OneTimeSchedule(DateTime.Now.AddDays(1));
                    UiFixture.Field<Button>(dialog, "btnSave").PerformClick();
                });
            }
            TemplatesStep(dialog =>
            {
                // Row 0, the first template saved, gets the description.
                UiFixture.Field<GridView>(dialog, "gridViewTemplates").FocusedRowHandle = 0;
                UiFixture.Field<Control>(dialog, "txtDescription").Text = "every night";
                UiFixture.Field<Button>(dialog, "btnSave").PerformClick();
            });
            TemplatesStep(dialog =>
            {
                // Row 1 is deleted once the question below is answered Yes.
                UiFixture.Field<GridView>(dialog, "gridViewTemplates").FocusedRowHandle = 1;
                UiFixture.Field<Button>(dialog, "btnDelete").PerformClick();
            });
            var question = m_fixture.AnswerMessage(DialogResult.Yes);
            TemplatesStep(dialog =>
            {
                UiFixture.Field<GridView>(dialog, "gridViewTemplates").FocusedRowHandle = 0;
                UiFixture.Field<Button>(dialog, "btnDeploy").PerformClick();
            });
            // The two databases are checked once the explorer lists them, again where a reload of the list took the
            // check marks (as a user checks them again), and OK is clicked once both are checked.
            AnswerDialog<BackupTemplatesDeployForm>(dialog => { }, "btnOk", dialog =>
            {
                var explorer = UiFixture.Field<ServerExplorer>(dialog, "serverExplorer");
                // Every Tpl database is checked again on each offer, which restores check marks
                // lost to a reload of the list.
                explorer.CheckDatabases(explorer.LoadedServers.SelectMany(s => s.Databases ?? new List<DatabaseInfo>()).Where(d => d.Name.StartsWith("Tpl")).ToList());
                // Ready only when exactly two Tpl databases are checked; the fill does nothing, so
                // OK is clicked at once.
                return explorer.GetCheckedDatabases().Count(d => d.Name.StartsWith("Tpl")) == 2;
            });
            TemplatesStep(dialog => UiFixture.Field<Button>(dialog, "btnClose").PerformClick());

            // NeedJobRefresh is expected to be true after the deploy has made jobs.
            Assert.True(m_fixture.Ui(() =>
            {
                var templates = new BackupTemplatesForm();
                templates.ShowDialog();
                return Task.FromResult(templates.NeedJobRefresh);
            }));

            Assert.Equal(Text("DeleteTemplateQuestion"), question());
            var template = XController.Instance.GetPolicies().Single();
            // Only Nightly is left, with the description added in the edit step.
            Assert.Equal(("Nightly", "every night"), (template.Name, template.Description));
            var jobs = XController.Instance.GetJobs().Skip(jobsBefore).ToList();
            // One backup job per deployed database, compared by database name in sorted order.
            Assert.Equal(new[] { "TplOne", "TplTwo" }, jobs.Select(j => ((BackupCommand)j.Command).Database.Name).OrderBy(n => n));
            Assert.All(jobs, j => Assert.IsType<OneTimeSchedule>(j.Schedule));
        }
    }
}
