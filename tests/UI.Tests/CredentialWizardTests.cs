/*
 * Tests the credential wizard as the backup wizard opens it, and the Credentials dialog, against
 * the test server and the configured S3 endpoint. CredentialWizardSetup wraps a BackupWizardSetup
 * for the class and empties the stored S3 credential list both before and after, so the steps
 * start and finish with no S3 credentials. Each test queues answers for the forms it expects, then
 * shows a modal form on the UI thread and reads what the answers recorded once that form returns.
 * The steps build on one another: 5b stores s3-nightly, 5c adds s3-archive, and 5d deletes the
 * first one.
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
using SelsaRen.Backup.UI.Enums;
using SelsaRen.Backup.UI.Forms;
using SelsaRen.Backup.UI.Forms.Wizards;
using Xunit;

namespace UI.Tests
{
    /// <summary>The backup wizard's setup, made after the console's tests and taken away again afterwards.</summary>
    public sealed class CredentialWizardSetup : IDisposable
    {
        public CredentialWizardSetup(UiFixture fixture)
        {
            // Drops pooled SQL connections left over from earlier tests before the backup wizard's
            // setup runs.
            System.Data.SqlClient.SqlConnection.ClearAllPools();
            Setup = new BackupWizardSetup(fixture);
            // Replaces the stored S3 list with an empty one and writes it, so the credential file
            // starts with no entries.
            EncryptedCredentials.AwsCredentials = new List<AwsCredential>();
            EncryptedCredentials.SaveEncryptedCredentials();
        }

        public BackupWizardSetup Setup { get; }

        public void Dispose()
        {
            // The wrapped setup is disposed first, then pools are dropped and the S3 list is
            // emptied and written again.
            Setup.Dispose();
            System.Data.SqlClient.SqlConnection.ClearAllPools();
            EncryptedCredentials.AwsCredentials = new List<AwsCredential>();
            EncryptedCredentials.SaveEncryptedCredentials();
        }
    }

    /// <summary>
    /// The credential wizard as the backup wizard's "Add credential" opens it: a SQL credential made on the server
    /// through the task window and the agent, S3 credentials checked against the S3 stand-in (tests/run.sh's s3rver,
    /// whose keys are S3RVER) and kept in credentials.dat; then Configuration › Credentials.
    /// </summary>
    [Collection("UI")]
    [TestCaseOrderer("UI.Tests.ByNameOrderer", "UI.Tests")]
    public class CredentialWizardTests : IClassFixture<CredentialWizardSetup>
    {
        readonly UiFixture m_fixture;
        readonly BackupWizardSetup m_setup;

        public CredentialWizardTests(UiFixture fixture, CredentialWizardSetup setup)
        {
            m_fixture = fixture;
            m_setup = setup.Setup;
        }

        static T Field<T>(object owner, string name) => UiFixture.Field<T>(owner, name);

        static string Text(string key) => new System.Resources.ResourceManager("SelsaRen.Backup.UI.Properties.Strings", typeof(CredentialWizard).Assembly).GetString(key);

        /// <summary>
        /// Posted with BeginInvoke so that the answer returns before whatever window the click
        /// opens.
        /// </summary>
        static void Click(Control button) => button.BeginInvoke(new Action(((Button)button).PerformClick));

        /// <summary>
        /// Opens the backup wizard; once it lists its servers, the first is chosen with "Back up to" at the index
        /// given, then Add credential is clicked and queueAnswers answers what follows; once a credential is chosen in
        /// its list, the wizard is closed. Gives the list's texts, the chosen one's and the buckets shown.
        /// </summary>
        List<string> AddCredentialInBackupWizard(int backupTo, Action queueAnswers)
        {
            // Stays null unless the last answer runs before the wizard closes.
            List<string> listed = null;
            var wizard = m_fixture.Ui(() => Task.FromResult(new BackupWizardForm { ServerExplorer = m_setup.Explorer }));
            m_fixture.Answer(form =>
            {
                // Waits until the server list is filled; choosing earlier would find no item at
                // index 0.
                if (form != wizard || Field<ComboBoxEdit>(wizard, "cmbSqlServer").Properties.Items.Count == 0)
                    return false;
                Field<ComboBoxEdit>(wizard, "cmbSqlServer").SelectedIndex = 0;
                // The tests pass 1 for a credential made on the SQL server and 2 for an S3
                // credential.
                Field<ComboBoxEdit>(wizard, "cbBackupTo").SelectedIndex = backupTo;
                Click(Field<SimpleButton>(wizard, "btnAddCredentials"));
                return true;
            });
            // Runs between the two wizard answers, so its answers are queued after the Add click
            // and before the answer that closes the wizard.
            queueAnswers();
            m_fixture.Answer(form =>
            {
                var credentials = Field<ComboBoxEdit>(wizard, "cmbUrlCredentials");
                // The closing answer waits until a credential is selected, which happens once the
                // credential wizard has finished.
                if (form != wizard || credentials.SelectedItem == null)
                    return false;
                // the list, then the chosen credential and the buckets shown
                listed = credentials.Properties.Items.Cast<object>().Select(i => i.ToString()).ToList();
                listed.Add("chosen: " + credentials.SelectedItem);
                listed.AddRange(Field<ComboBoxEdit>(wizard, "cbBucket").Properties.Items.Cast<object>().Select(i => "bucket: " + i));
                wizard.Close();
                return true;
            });
            // ShowDialog returns when the last answer closes the wizard; 180 is the limit passed
            // to Ui.
            m_fixture.Ui(() => Task.FromResult(wizard.ShowDialog()), 180);
            return listed;
        }

        /// <summary>Answers the credential wizard: the name and the two keys; OK.</summary>
        void AnswerCredentialWizard(string name, string identity, string secret)
        {
            m_fixture.Answer(form =>
            {
                if (!(form is CredentialWizard wizard))
                    return false;
                Field<TextEdit>(wizard, "txtName").Text = name;
                Field<TextEdit>(wizard, "txtIdentity").Text = identity;
                Field<TextEdit>(wizard, "txtPassword").Text = secret;
                Click(Field<SimpleButton>(wizard, "btnOK"));
                return true;
            });
        }

        [Fact]
        public void Step5a_ASqlCredentialIsCreatedOnTheServerThroughTheTaskWindow()
        {
            // (a name of its own: the stand-in's master keeps its credentials when the tests are run again)
            string name = "BlobStore]" + DateTime.Now.Ticks;
            List<BackupTask> tasks = null;
            // Index 1 creates the credential on the server, so a task window follows the
            // credential wizard and its task list is captured.
            var listed = AddCredentialInBackupWizard(1, () =>
            {
                // The quotes in the identity and secret check that they reach the server intact.
                AnswerCredentialWizard(name, "O'Neil", "se'cret");
                m_fixture.Answer(UiFixture.TaskWindowDone(done => tasks = done));
            });

            Assert.Equal(BackupTaskStatus.Success, tasks.Single().Status);
            // Only the last two entries are compared, because earlier runs leave their credentials
            // in the list.
            Assert.Equal(new[] { name, "chosen: " + name }, listed.Skip(listed.Count - 2));
            using (var master = new DatabaseConnection(m_fixture.Connection("master")))
            {
                master.Connect();
                // The identity is read back from sys.credentials unchanged, quote included.
                Assert.Equal("O'Neil", master.ExecuteScalar($"SELECT credential_identity FROM sys.credentials WHERE name = '{name}'"));
            }
        }

        [Fact]
        public void Step5b_AnS3CredentialIsCheckedAgainstS3AndKeptEncrypted()
        {
            Func<string> message = null;
            var listed = AddCredentialInBackupWizard(2, () =>
            {
                // The wrong keys are refused with a message and the wizard stays open, so the next
                // answer fills the same wizard again with the right keys.
                AnswerCredentialWizard("s3-nightly", "NOTAKEY", "wrong");
                message = m_fixture.AnswerMessage();
                AnswerCredentialWizard("s3-nightly", "S3RVER", "S3RVER");
            });

            Assert.Equal(string.Format(Text("CredentialNotValid"), "s3-nightly"), message());
            // Exactly this list: 5b starts from the empty list written by the setup.
            Assert.Equal(new[] { "s3-nightly", "chosen: s3-nightly", "bucket: backups" }, listed);
            // Nulling the cached list before loading makes the values come from the file.
            EncryptedCredentials.AwsCredentials = null;
            EncryptedCredentials.LoadEncryptedCredentials();
            var stored = EncryptedCredentials.AwsCredentials.Single();
            Assert.Equal(("s3-nightly", "S3RVER", "S3RVER"), (stored.Name, stored.AccessKey, stored.SecretKey));
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SelsaRen", "SelsaRenBackup", "credentials.dat");
            // The key must not appear as UTF-8 text anywhere in the file's bytes.
            Assert.DoesNotContain("S3RVER", System.Text.Encoding.UTF8.GetString(File.ReadAllBytes(file)));
        }

        [Fact]
        public void Step5c_TheS3CredentialIsOfferedInTheBackupWizardAndANameIsTakenOnce()
        {
            Func<string> message = null;
            var listed = AddCredentialInBackupWizard(2, () =>
            {
                // s3-nightly from 5b is offered again, so the uniqueness message follows; the
                // second answer uses a new name.
                AnswerCredentialWizard("s3-nightly", "S3RVER", "S3RVER");
                message = m_fixture.AnswerMessage();
                AnswerCredentialWizard("s3-archive", "S3RVER", "S3RVER");
            });

            Assert.Equal(Text("CredentialMustBeUnique"), message());
            // The earlier credential comes first, then the new one, which is selected.
            Assert.Equal(new[] { "s3-nightly", "s3-archive", "chosen: s3-archive", "bucket: backups" }, listed);
        }

        [Fact]
        public void Step5d_CredentialsListsTheWizardsCredentialsAndDeletesOne()
        {
            var listed = new List<string>();
            // Records each row's name, focuses row 0 and deletes it. In the order recorded here
            // that row is s3-nightly.
            m_fixture.Answer(form =>
            {
                if (!(form is CredentialsForm dialog))
                    return false;
                var view = Field<GridView>(dialog, "gridViewCredentials");
                for (int i = 0; i < view.RowCount; i++)
                    listed.Add(((AwsCredential)view.GetRow(i)).Name);
                view.FocusedRowHandle = 0;
                Click(Field<SimpleButton>(dialog, "btnDelete"));
                return true;
            });
            var question = m_fixture.AnswerMessage(DialogResult.Yes);
            // Closes only when one row remains, which means the deletion confirmed by Yes has
            // taken effect.
            m_fixture.Answer(form =>
            {
                if (!(form is CredentialsForm dialog) || Field<GridView>(dialog, "gridViewCredentials").RowCount != 1)
                    return false;
                Click(Field<SimpleButton>(dialog, "btnClose"));
                return true;
            });

            // Shown on the UI thread; returns after the close answer.
            m_fixture.Ui(() => new CredentialsForm { ServerExplorer = m_setup.Explorer }.ShowDialog());

            Assert.Equal(new[] { "s3-nightly", "s3-archive" }, listed);
            Assert.Equal(Text("DeleteCheckedRowsQuestion"), question());
            // Reloaded from the file, so this checks that the deletion was saved.
            EncryptedCredentials.LoadEncryptedCredentials();
            Assert.Equal("s3-archive", EncryptedCredentials.AwsCredentials.Single().Name);
        }
    }
}
