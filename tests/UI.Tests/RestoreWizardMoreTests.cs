using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Transfer;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Enums;
using SelsaRen.Backup.UI.Forms;
using Xunit;

namespace UI.Tests
{
    /// <summary>
    /// The wizards' repository (as ScheduleRestoreWizardTests has it), taken away after the class; the connection
    /// pools, whose connections still name the dropped repository, are cleared for the classes after this one.
    /// </summary>
    public sealed class RestoreWizardRepository : IDisposable
    {
        public WizardRepository Repository { get; } = new WizardRepository();

        public void Dispose()
        {
            Repository.Dispose();
            System.Data.SqlClient.SqlConnection.ClearAllPools();
        }
    }

    /// <summary>
    /// The restore wizard (Home › Tasks › Restore) from Amazon S3 (s3rver, started by tests/run.sh with the bucket
    /// "backups"), on a schedule that the agent runs, and saved as the batch line that the command-line program runs.
    /// </summary>
    [Collection("UI")]
    [TestCaseOrderer("UI.Tests.ByNameOrderer", "UI.Tests")]
    public class RestoreWizardMoreTests : IClassFixture<RestoreWizardRepository>
    {
        const string Bucket = "backups", Credential = "s3rver", S3Key = "S3RVER";
        readonly UiFixture m_fixture;
        static ServerExplorer s_explorer;

        public RestoreWizardMoreTests(UiFixture fixture, RestoreWizardRepository repository)
        {
            m_fixture = fixture;
            repository.Repository.Ensure(fixture);
        }

        static T Field<T>(object owner, string name) => UiFixture.Field<T>(owner, name);

        static void Check(Control owner, string name) => Field<CheckEdit>(owner, name).Checked = true;

        /// <summary>A database with the rows given, backed up full into the folder; gives the file.</summary>
        string BackedUp(string database, int rows, string folder)
        {
            Directory.CreateDirectory(folder);
            using (var master = new DatabaseConnection(m_fixture.Connection("master")))
            {
                Assert.True(master.Connect());
                master.ExecuteNonQuery($"CREATE DATABASE [{database}]");
            }
            string file = Path.Combine(folder, database + ".bak");
            using (var source = new DatabaseConnection(m_fixture.Connection(database)))
            {
                Assert.True(source.Connect());
                source.ExecuteNonQuery("CREATE TABLE Orders (Id int)");
                for (int i = 1; i <= rows; i++)
                    source.ExecuteNonQuery($"INSERT INTO Orders VALUES ({i})");
                source.ExecuteNonQuery($"BACKUP DATABASE [{database}] TO DISK = '{file}'");
            }
            return file;
        }

        int Rows(string database) => Convert.ToInt32(m_fixture.Scalar(database, "SELECT COUNT(*) FROM Orders"));

        /// <summary>
        /// Answers the wizard once it lists its servers: the server, the new database, overwrite and kill connections
        /// are chosen, then fill goes on from there.
        /// </summary>
        void AnswerWizard(string database, Action<RestoreWizardForm> fill)
        {
            m_fixture.Answer(form =>
            {
                if (!(form is RestoreWizardForm wizard) || Field<ComboBoxEdit>(wizard, "cmbSqlServer").Properties.Items.Count == 0)
                    return false;
                Field<ComboBoxEdit>(wizard, "cmbSqlServer").SelectedIndex = 0;
                Field<ComboBoxEdit>(wizard, "cmbDatabase").Text = database;
                Check(wizard, "chkOverwriteExistinDatabase");
                Check(wizard, "chkKillConnections");
                fill(wizard);
                return true;
            });
        }

        /// <summary>Opens the wizard as Home › Tasks › Restore does and gives its result.</summary>
        DialogResult OpenWizard()
        {
            var explorer = Explorer;
            return m_fixture.Ui(() => Task.FromResult(new RestoreWizardForm { ServerExplorer = explorer }.ShowDialog()), 240);
        }

        /// <summary>
        /// Runs the wizard as AnswerWizard fills it (dialogs gives the answers to the dialogs it opens) up to its OK;
        /// the task window's tasks are taken when it has run them, and Finish is pressed. Gives those tasks.
        /// </summary>
        List<BackupTask> RunWizard(string database, Action<RestoreWizardForm> fill, Action dialogs = null)
        {
            List<BackupTask> tasks = null;
            AnswerWizard(database, fill);
            dialogs?.Invoke();
            m_fixture.Answer(UiFixture.TaskWindowDone(done => tasks = done));
            Assert.Equal(DialogResult.OK, OpenWizard());
            // OK refreshes the explorer's servers; the next wizard lists them once they are back.
            UiFixture.WaitFor(() => m_fixture.Ui(() => Task.FromResult(Explorer.LoadedServers.Any(s => s.ConnectionState == AgentConnectionState.Active))), 60);
            return tasks;
        }

        /// <summary>The server explorer the wizard is opened from, once the agent has answered for the server.</summary>
        ServerExplorer Explorer => s_explorer ?? (s_explorer = m_fixture.Ui(async () =>
        {
            var explorer = new ServerExplorer();
            for (int i = 0; i < 30 && explorer.LoadedServers.Count == 0; i++)
            {
                if (i > 0)
                    await Task.Delay(2000);
                await explorer.RefreshServers();
            }
            return explorer;
        }));

        static void PressOk(RestoreWizardForm wizard) => wizard.BeginInvoke(new Action(Field<SimpleButton>(wizard, "btnOk").PerformClick));

        [Fact]
        public void Step2_RestoreFromAmazonS3WithTheStoredCredential()
        {
            string file = BackedUp("CloudSource", 4, Path.Combine(m_fixture.Folder, "Cloud"));
            using (var client = new AmazonS3Client(new BasicAWSCredentials(S3Key, S3Key), AWSAgentHelper.GetS3Config("us-east-1")))
                new TransferUtility(client).Upload(file, Bucket, "CloudSource.bak");
            // The credential as the credential wizard keeps it (credentials.dat).
            // (the only credential kept: this machine's credentials.dat may hold others from earlier runs)
            EncryptedCredentials.AwsCredentials = new List<AwsCredential> { new AwsCredential { Name = Credential, AccessKey = S3Key, SecretKey = S3Key } };
            EncryptedCredentials.SaveEncryptedCredentials();
            try
            {
                // Restore from: Amazon, its credential; Add opens the bucket's files.
                object credential = null;
                var tasks = RunWizard("RestoredFromS3", wizard =>
                {
                    Field<ComboBoxEdit>(wizard, "cbRestoreSource").SelectedIndex = 2;
                    credential = Field<ComboBoxEdit>(wizard, "cbCredentials").SelectedItem;
                    wizard.BeginInvoke(new Action(() =>
                    {
                        // The Add button under the grid of backup files.
                        var grid = Field<DestinationGrid>(wizard, "backupFilesDestinationGrid");
                        grid.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "Add").PerformClick();
                        PressOk(wizard);
                    }));
                }, () => m_fixture.Answer(form =>
                {
                    if (!(form is AddBackupCloudFile dialog) || Field<ComboBoxEdit>(dialog, "cbBucket").Properties.Items.Count == 0)
                        return false;
                    Field<ComboBoxEdit>(dialog, "cbBucket").SelectedItem = Bucket;
                    Field<ListBoxControl>(dialog, "lbFiles").SelectedItem = "CloudSource.bak";
                    dialog.BeginInvoke(new Action(Field<SimpleButton>(dialog, "btnOk").PerformClick));
                    return true;
                }));
                Assert.Equal(Credential, credential);
                Assert.Equal(BackupTaskStatus.Success, tasks.Single().Status);
                Assert.Equal(4, Rows("RestoredFromS3"));
            }
            finally
            {
                AWSHelper.RemoveCredential(Credential);
            }
        }

        /// <summary>Restore from: Local, folder scan (the Options' default backup folder), latest full.</summary>
        static void ScanTheDefaultFolder(RestoreWizardForm wizard)
        {
            Check(wizard, "rbFolderScan");
            Check(wizard, "rbLatestFull");
        }

        [Fact]
        public void Step3_ScheduledRestoreIsRunByTheAgentAndItsBatchLineByTheCommandLineProgram()
        {
            string folder = Path.Combine(m_fixture.Folder, "Scheduled");
            BackedUp("ScheduledSource", 3, folder);
            string savedBackupPath = Settings.Default.BackupPath;
            Settings.Default.BackupPath = folder;
            try
            {
                var tasks = RunWizard("RestoredOnSchedule", wizard =>
                {
                    ScanTheDefaultFolder(wizard);
                    Field<Schedule>(wizard, "schedule").ScheduleInfo = new OneTimeSchedule(DateTime.Now.AddSeconds(20));
                    PressOk(wizard);
                });
                Assert.Equal(BackupTaskStatus.Success, tasks.Single().Status);
                var job = XController.Instance.GetJobs().Single(j => (j.Command as RestoreCommand)?.Database == "RestoredOnSchedule");
                Assert.IsType<OneTimeSchedule>(job.Schedule);
                Assert.Equal(new[] { folder }, ((RestoreCommand)job.Command).Patterns.Select(p => p.Path));
                UiFixture.WaitFor(() => XController.Instance.GetAlerts(new AlertFilter { JobInfoId = job.Id }).Any(a => a.Result == JobResult.Success), 90);
                Assert.Equal(3, Rows("RestoredOnSchedule"));

                // Generate › Save as batch, into a folder of the test's.
                string batchFolder = Path.Combine(m_fixture.Folder, "Batch"), batchFile = null;
                AnswerWizard("RestoredByBatch", wizard =>
                {
                    ScanTheDefaultFolder(wizard);
                    wizard.BeginInvoke(new Action(() =>
                    {
                        Field<DevExpress.XtraBars.BarButtonItem>(wizard, "btnBatch").PerformClick();
                        Field<SimpleButton>(wizard, "btnCancel").PerformClick();
                    }));
                });
                m_fixture.Answer(form =>
                {
                    if (!(form is SaveAsBatchForm save))
                        return false;
                    Field<TextEdit>(save, "tbFolder").Text = batchFolder;
                    batchFile = save.Filename;
                    Field<SimpleButton>(save, "btnSave").PerformClick();
                    return true;
                });
                Assert.Equal(DialogResult.Cancel, OpenWizard());
                string line = File.ReadAllText(batchFile).Trim();
                string arguments = line.Substring(line.IndexOf("\" /cmd:restore", StringComparison.Ordinal) + 2);
                Assert.Equal($"/cmd:restore /server:(local) /restoretype:LatestFull /specificbackupfiles:{folder} /databases:RestoredByBatch /killconn /overwrite", arguments);

                // The line's arguments, run by the command-line program (007) as the batch file runs it.
                var start = new ProcessStartInfo("mono", $"\"{typeof(SelsaRen.Backup.CLI.ManageConsole).Assembly.Location}\" {arguments}") { UseShellExecute = false, RedirectStandardOutput = true };
                start.EnvironmentVariables["MONO_IOMAP"] = "all";
                using (var program = Process.Start(start))
                {
                    string output = program.StandardOutput.ReadToEnd();
                    Assert.True(program.WaitForExit(120000));
                    Assert.Equal(0, program.ExitCode);
                    Assert.Contains("Restore of RestoredByBatch", output);
                }
                Assert.Equal(3, Rows("RestoredByBatch"));
            }
            finally
            {
                Settings.Default.BackupPath = savedBackupPath;
            }
        }
    }
}
