/*
 * Drives the Schedules, Activities and Statistics pages of the main window through private
 * controls read by field name. The ByNameOrderer makes Step1, Step2 and Step3 run in name order
 * and share one window. The first use of Main builds everything they need, once per process: the
 * repository database (created only if missing), its config, the H20Sales database with an Orders
 * row, the instance registration, the UI service, the alert monitor and the shown MainForm. UI
 * work goes through m_fixture.Ui. Dialogs are answered by callbacks registered before the click
 * that opens them. Undo, the class fixture, is disposed after the last test and removes what setup
 * made.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid.Views.Grid;
using SelsaRen.Backup.CentralRepositoryDatabase;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Forms;
using SelsaRen.Backup.UI.Reports.Models;
using Xunit;

namespace UI.Tests
{
    /// <summary>
    /// The pages Activities, Schedules, Statistics and History of the main window, with the repository installed, this
    /// machine's instance registered and a few jobs run through its agent. What a run made (repository, registered
    /// server, database) is undone at the end, so that the other UI tests find the state they found before.
    /// </summary>
    [Collection("UI")]
    [TestCaseOrderer("UI.Tests.ByNameOrderer", "UI.Tests")]
    public partial class ActivitiesSchedulesStatisticsTests : IClassFixture<ActivitiesSchedulesStatisticsTests.Undo>
    {
        /// <summary>
        /// Undo drops every database whose name starts with this one.
        /// </summary>
        const string Database = "H20Sales";
        /// <summary>
        /// Static because xUnit builds a new class instance per test, and the window must outlive
        /// each one.
        /// </summary>
        static MainForm s_main;
        /// <summary>
        /// True only when Main created the repository. Only then does Undo drop it and delete its
        /// connection file.
        /// </summary>
        static bool s_createdRepository;
        /// <summary>
        /// Undo is created without a UiFixture, so it reaches the fixture through this static.
        /// </summary>
        static UiFixture s_fixture;
        readonly UiFixture m_fixture;

        public ActivitiesSchedulesStatisticsTests(UiFixture fixture)
        {
            m_fixture = s_fixture = fixture;
        }

        SqlInstanceAddress Address => new SqlInstanceAddress(m_fixture.Server);

        /// <summary>The main window, connected, with the instance loaded in the explorer.</summary>
        MainForm Main
        {
            get
            {
                // Later calls return the cached window, so the setup below runs once per process.
                if (s_main != null)
                    return s_main;
                if (!SqlUtils.GetDatabaseNames(m_fixture.Connection("master")).Contains(Utils.CRD_NAME))
                {
                    Assert.True(CrdInstaller.CreateDatabase(m_fixture.Connection("master")));
                    s_createdRepository = true;
                }
                Assert.True(CrdInstaller.SaveConfig(m_fixture.Connection("master")));
                XController.Instance.UpdateCrdConnection();
                // The database is created only if absent. The table is created if missing and one
                // row is inserted each time this setup runs.
                if (!SqlUtils.GetDatabaseNames(m_fixture.Connection("master")).Contains(Database))
                    using (var master = new DatabaseConnection(m_fixture.Connection("master")))
                    {
                        master.Connect();
                        master.ExecuteNonQuery($"CREATE DATABASE [{Database}]");
                    }
                using (var db = new DatabaseConnection(m_fixture.Connection(Database)))
                {
                    db.Connect();
                    db.ExecuteNonQuery("IF OBJECT_ID('Orders') IS NULL CREATE TABLE Orders (Id INT, Amount INT)");
                    db.ExecuteNonQuery("INSERT INTO Orders VALUES (1, 10)");
                }
                XController.Instance.RegisterOrUpdateInstance(m_fixture.Connection("master"));
                // The service is started on the UI thread.
                m_fixture.Ui(() => UIServiceHandler.Instance.Start());
                XController.Instance.SaveConsoleAddress();
                AlertMonitor.Instance.Start();
                s_main = m_fixture.Ui(() =>
                {
                    var form = new MainForm();
                    form.Show();
                    return Task.FromResult(form);
                });
                // Waits up to 90 seconds for the home page to show and the explorer to hold
                // exactly this one server. Both values are read on the UI thread.
                UiFixture.WaitFor(() => m_fixture.Ui(() => Task.FromResult(UiFixture.Field<RibbonPage>(s_main, "rpHome").Visible
                    && s_main.ServerExplorer.LoadedServers.Count == 1)), 90);
                return s_main;
            }
        }

        T Control<T>(string name) => UiFixture.Field<T>(Main, name);

        void Click(string item)
        {
            var main = Main;
            try
            {
                // A missing field or a failing click throws here.
                m_fixture.Ui(() => UiFixture.Field<BarItem>(main, item).PerformClick());
            }
            catch (Exception exception)
            {
                // A zero-second Until times out at once, turning the exception into a message that
                // lists open windows and answered messages.
                Until(() => false, () => item + ": " + exception.Message, 0);
            }
        }

        void Open(string page)
        {
            var main = Main;
            m_fixture.Ui(() => UiFixture.Field<RibbonControl>(main, "ribbon").SelectedPage = UiFixture.Field<RibbonPage>(main, page));
        }

        /// <summary>Runs a job now through the agent and waits for its alert in the repository.</summary>
        Alert Run(CommandInfo command)
        {
            // The alert count before the job lets the wait tell the new alert from older ones.
            int before = XController.Repository.GetAlerts(new AlertFilter()).Count;
            XController.Instance.ExecuteCommand(Guid.NewGuid(), new JobInfo { InstanceAddress = Address, Command = command });
            Until(() => XController.Repository.GetAlerts(new AlertFilter()).Count > before, () => "", 60);
            // The alert with the highest Id is taken as this job's result.
            return XController.Repository.GetAlerts(new AlertFilter()).OrderBy(a => a.Id).Last();
        }

        BackupCommand Backup(BackupType type = BackupType.Full) => new BackupCommand
        {
            Database = new DatabaseInfo { Name = Database, Address = Address },
            BackupType = type,
            Destinations = new[] { Path.Combine(m_fixture.Folder, "%Database%_" + Guid.NewGuid().ToString("N") + ".bak") }
        };

        /// <summary>
        /// Texts of answered "Open File" questions, reported in timeout errors.
        /// </summary>
        readonly List<string> m_messages = new List<string>();

        /// <summary>Waits for the condition; a timeout tells the windows open and the state given.</summary>
        void Until(Func<bool> condition, Func<object> state, int seconds = 30)
        {
            try
            {
                UiFixture.WaitFor(condition, seconds);
            }
            catch (Exception)
            {
                // Each open form is listed as type:text:message, read on the UI thread because the
                // forms belong to it.
                string forms = m_fixture.Ui(() => Task.FromResult(string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + ":" + f.Text + ":" + UiFixture.MessageText(f)))));
                throw new Exception($"timed out; windows {forms}; messages {string.Join(" | ", m_messages)}; state {state()}");
            }
        }

        /// <summary>
        /// Lists each row's value-type and string properties as Name=value, rows joined by "; ",
        /// for timeout messages.
        /// </summary>
        string Show<T>(GridView view) => string.Join("; ", Rows<T>(view).Select(r => string.Join(",", typeof(T).GetProperties().Where(p => p.GetIndexParameters().Length == 0 && p.PropertyType.IsValueType || p.PropertyType == typeof(string)).Select(p => p.Name + "=" + p.GetValue(r)))));

        /// <summary>The rows a grid view shows, in order.</summary>
        List<T> Rows<T>(GridView view) => m_fixture.Ui(() => Task.FromResult(Enumerable.Range(0, view.RowCount).Select(i => view.GetRow(view.GetRowHandle(i))).OfType<T>().ToList()));

        /// <summary>Answers the next save dialog with the file (once it has settled), and the question to open it with No.</summary>
        string AnswerSave(string name)
        {
            string file = Path.Combine(m_fixture.Folder, name);
            DateTime? seen = null;
            m_fixture.Answer(form =>
            {
                // Only the save dialog's host form is answered.
                if (form.GetType().Name != "DialogForm")
                    return false;
                // The first sight starts a one-second wait, so the dialog has settled before its
                // controls are touched.
                seen = seen ?? DateTime.Now;
                if (DateTime.Now - seen < TimeSpan.FromSeconds(1))
                    return false;
                var dialog = UiFixture.Field<CommonDialog>(form, "owner");
                // The private fields "owner", "fileNameComboBox" and "openSaveButton" are read by
                // name from the dialog.
                UiFixture.Field<ComboBox>(dialog, "fileNameComboBox").Text = file;
                UiFixture.Field<Button>(dialog, "openSaveButton").PerformClick();
                return true;
            });
            m_fixture.Answer(form =>
            {
                string text = UiFixture.MessageText(form);
                // Only a message starting "Open File" is answered; the text is kept and No is
                // given.
                if (text == null || !text.StartsWith("Open File"))
                    return false;
                m_messages.Add(text);
                form.DialogResult = DialogResult.No;
                form.Close();
                return true;
            });
            return file;
        }

        [Fact]
        public void Step2_ActivitiesListFilterDeleteAndExport()
        {
            var main = Main;
            // Purging first means the counts below (four exported rows, then three, then two)
            // cover only this test's alerts.
            XController.Instance.PurgeAlertHistory(0);
            Settings.Default.FilterDays = 2;
            AlertMonitor.Instance.Filter = new AlertFilter { LastNDays = 2 };
            Alert success = Run(Backup());
            Alert failure = Run(new ExecuteTSQLCommand { InstanceAddress = Address, TSQLScript = "SELECT * FROM Missing" });
            // Dated ten days back, outside the two-day filter, so it shows only once the range
            // widens.
            XController.Repository.AddAlert(new Alert(JobResult.Success, Database, "Backup", Address.ToString(), "old", "kept 10 days", DateTime.Now.AddDays(-10)));
            Assert.Equal(JobResult.Success, success.Result);
            Assert.Equal(JobResult.Failed, failure.Result);
            Open("rpActivities");
            var activities = Control<Activities>("activities");
            var view = UiFixture.Field<GridView>(activities, "gridViewAlerts");

            // The list shows the last FilterDays (2) days, and refreshes by itself when a job ends.
            Until(() => Rows<Alert>(view).Select(a => a.Id).Contains(failure.Id), () => Show<Alert>(view));
            Assert.DoesNotContain(Rows<Alert>(view), a => a.User == "old");
            Alert later = Run(Backup());
            Until(() => Rows<Alert>(view).Any(a => a.Id == later.Id), () => Show<Alert>(view));

            // The result filter narrows the list.
            Click("chActivitiesFailed");
            // The first click removes failed results from the list. The second brings them back.
            Until(() => Rows<Alert>(view).All(a => a.Result != JobResult.Failed), () => Show<Alert>(view));
            Click("chActivitiesFailed");
            Until(() => Rows<Alert>(view).Any(a => a.Result == JobResult.Failed), () => Show<Alert>(view));

            // The time range widens it to the old activity.
            m_fixture.Answer(form =>
            {
                if (!(form is FilterActivitiesForm filter))
                    return false;
                filter.Days = 30;
                // BeginInvoke clicks accept after the dialog has finished showing, not from inside
                // the answer callback.
                filter.BeginInvoke(new Action(() => filter.AcceptButton.PerformClick()));
                return true;
            });
            Click("btnFilterActivities");
            Until(() => Rows<Alert>(view).Any(a => a.User == "old"), () => Show<Alert>(view));

            // Exports of the checked rows.
            m_fixture.Ui(() => view.SelectAll());
            var exports = new Dictionary<string, string>();
            foreach (string format in new[] { "CSV", "HTML", "XML", "PDF" })
            {
                exports[format] = AnswerSave("activities." + format.ToLower());
                Click("btnExport" + format);
                // Each export is waited for until its file exists and is non-empty.
                Until(() => File.Exists(exports[format]) && new FileInfo(exports[format]).Length > 0, () => format);
            }
            Assert.Contains("kept 10 days", File.ReadAllText(exports["CSV"]));
            Assert.Contains("Invalid object name", File.ReadAllText(exports["CSV"]));
            // Four rows: the success, the failure, the later backup and the old alert. Splitting
            // on "<tr>" gives one more part than there are rows.
            Assert.Equal(4, File.ReadAllText(exports["HTML"]).Split(new[] { "<tr>" }, StringSplitOptions.None).Length - 1);
            Assert.Equal(4, System.Xml.Linq.XDocument.Load(exports["XML"]).Descendants("Activity").Count());
            string pdf = File.ReadAllText(exports["PDF"]);
            Assert.StartsWith("%PDF", pdf);
            Assert.Contains("kept 10 days", pdf);
            Assert.Contains(Database, pdf);

            // Delete older than 5 days removes the old one from the repository.
            m_fixture.Answer(form =>
            {
                if (!(form is DeleteAlertsForm delete))
                    return false;
                delete.Days = 5;
                delete.BeginInvoke(new Action(() => delete.AcceptButton.PerformClick()));
                return true;
            });
            // AnswerMessage returns a function that gives the text of the answered question.
            var question = m_fixture.AnswerMessage(DialogResult.Yes);
            Click("btnDeleteActivities");
            Assert.Contains("older than 5 days", question());
            Until(() => XController.Repository.GetAlerts(new AlertFilter()).All(a => a.User != "old"), () => "", 30);
            // Three rows remain once the old alert is deleted.
            Until(() => Rows<Alert>(view).Count == 3, () => Show<Alert>(view));

            // Delete the checked row (the failure) removes it.
            m_fixture.Ui(() =>
            {
                view.ClearSelection();
                // Selects the failure's row by its handle, after clearing the selection from
                // SelectAll.
                view.SelectRow(Enumerable.Range(0, view.RowCount).Select(view.GetRowHandle).First(h => ((Alert)view.GetRow(h)).Id == failure.Id));
            });
            var confirm = m_fixture.AnswerMessage(DialogResult.Yes);
            Click("btnDeleteSelectedActivities");
            confirm();
            Until(() => XController.Repository.GetAlerts(new AlertFilter()).All(a => a.Id != failure.Id), () => "", 30);
            // Two rows remain: the two backups.
            Until(() => Rows<Alert>(view).Count == 2, () => Show<Alert>(view));
        }

        [Fact]
        public void Step1_SchedulesListDisableEnableDetailsDelete()
        {
            var main = Main;
            // Stored as the wizards store a scheduled job; it would run in a week.
            XController.Instance.ScheduleJob(new JobInfo { InstanceAddress = Address, Command = Backup(), Schedule = new OneTimeSchedule(DateTime.Now.AddDays(7)) });
            JobInfo stored = XController.Instance.GetJobs().Single();
            Open("rpSchedules");
            var schedules = Control<Schedules>("schedules");
            var view = UiFixture.Field<GridView>(schedules, "gridViewJobs");
            Until(() => Rows<JobInfoWrapper>(view).Count == 1, () => Show<JobInfoWrapper>(view));
            Assert.Equal(stored.Id, Rows<JobInfoWrapper>(view).Single().Id);
            m_fixture.Ui(() => view.SelectRow(view.GetRowHandle(0)));

            // Disable and enable are stored.
            Click("btnDisableJob");
            // Both the stored job and its grid row must show as disabled.
            UiFixture.WaitFor(() => !XController.Instance.GetJobs().Single().Enabled, 30);
            UiFixture.WaitFor(() => !Rows<JobInfoWrapper>(view).Single().Enabled, 30);
            Click("btnEnableJob");
            Until(() => XController.Instance.GetJobs().Single().Enabled, () => "", 30);

            // Details list the job's properties.
            List<Property> details = null;
            m_fixture.Answer(form =>
            {
                if (!(form is JobDetailsForm dialog))
                    return false;
                // Reading the properties and closing happen inside the callback, while the dialog
                // is open.
                details = dialog.JobProperties;
                dialog.Close();
                return true;
            });
            Click("btnScheduleDetails");
            UiFixture.WaitFor(() => details != null);
            Assert.Contains(details, p => p.Value == Database);

            // Delete removes it from the repository.
            m_fixture.Ui(() => view.SelectRow(view.GetRowHandle(0)));
            var confirm = m_fixture.AnswerMessage(DialogResult.Yes);
            Click("btnDeleteSchedules");
            // The question must match the UI's resource text for this key.
            Assert.Equal(Text("DeleteSchedulesQuestion"), confirm());
            Until(() => XController.Instance.GetJobs().Count == 0, () => "", 30);
            Until(() => Rows<JobInfoWrapper>(view).Count == 0, () => Show<JobInfoWrapper>(view));
        }

        [Fact]
        public void Step3_StatisticsServerAndDatabaseViewsAndReports()
        {
            var main = Main;
            XController.Instance.PurgeAlertHistory(0);
            Run(Backup());
            // A second backup makes the database view below show two successful alerts.
            Run(Backup());
            var explorer = main.ServerExplorer;
            m_fixture.Ui(() => explorer.RefreshServers());
            // Focusing the server node makes the Statistics page show its server view.
            Focus(record => record is SqlServerInfo);
            Open("rpStatistics");
            var statistic = Control<Statistic>("statistic");

            // Server view: backups per database, from the agent's figures.
            var server = UiFixture.Field<ModelStatisticsServer>(statistic, "m_modelStatisticsServer");
            // The agent's count of full backups also covers earlier steps' backups, so the views
            // are checked against this figure and not a constant.
            int fulls = XController.Instance.GetBackupHistory(Address, Database).Count(b => b.BackupType == BackupType.Full);
            Until(() => m_fixture.Ui(() => Task.FromResult(server.numberOfBackupsWrapper?.FirstOrDefault(w => w.DatabaseName == Database)?.Full == fulls)),
                () => string.Join(";", server.numberOfBackupsWrapper?.Select(w => w.DatabaseName + "=" + w.Full) ?? new string[0]), 60);
            var chart = UiFixture.Field<DevExpress.XtraCharts.ChartControl>(statistic, "chartBarNumberOfBackups");
            var full = m_fixture.Ui(() => Task.FromResult(chart.Series.Cast<DevExpress.XtraCharts.Series>().First(s => s.Name == "Full")));
            // The chart's "Full" series must carry the same count as its point for the database.
            Assert.Equal(fulls, full.Points.Cast<DevExpress.XtraCharts.SeriesPoint>().Single(p => p.Argument == Database).Values.Single());
            string serverPdf = AnswerSave("server.pdf");
            Click("btnExportStatisticsToPDF");
            string serverHtml = AnswerSave("server.html");
            Click("btnExportStatisticsToHTML");
            Until(() => File.Exists(serverPdf) && File.Exists(serverHtml), () => "");
            Assert.StartsWith("%PDF", File.ReadAllText(serverPdf));
            foreach (string file in new[] { serverPdf, serverHtml })
                Assert.Contains($"{Database} | {fulls} | 0 | 0 | 0 | 0 | {fulls}", File.ReadAllText(file));

            // The export options are kept.
            m_fixture.Answer(form =>
            {
                if (!(form is ExportOptionsForm options))
                    return false;
                // The indexer gives the PDF options. Turning off backup history there changes the
                // database report below.
                options[ExportOptionsType.PDF].ShowBackupHistory = false;
                options.BeginInvoke(new Action(() => options.AcceptButton.PerformClick()));
                return true;
            });
            Click("btnExportOptions");
            UiFixture.WaitFor(() => !Settings.Default.PdfShowBackupHistory);
            // Settings.Load reads the stored settings, which shows the option was saved and not
            // only changed in memory.
            Assert.False(Settings.Load().PdfShowBackupHistory);

            // Database view: its backups and its job results.
            Focus(record => record is DatabaseInfo database && database.Name == Database);
            // Waits until the database view's backup list holds all full backups.
            Until(() => m_fixture.Ui(() => Task.FromResult(UiFixture.Field<List<BackupInfo>>(statistic, "m_history").Count == fulls)),
                () => UiFixture.Field<List<BackupInfo>>(statistic, "m_history").Count, 60);
            var alerts = m_fixture.Ui(() => Task.FromResult(UiFixture.Field<List<AlertWrapper>>(statistic, "a_history").ToList()));
            // The two successes are this step's backups, since history was purged at its start.
            Assert.Equal(2, alerts.Count(a => a.JobResultWrap == JobResult.Success));
            string databasePdf = AnswerSave("database.pdf");
            Click("btnExportStatisticsToPDF");
            Until(() => File.Exists(databasePdf), () => "");
            string pdf = File.ReadAllText(databasePdf);
            Assert.Contains("Activities", pdf);
            // With the option off, the database PDF has no backup history section.
            Assert.DoesNotContain("Backup history", pdf);
            // Resets the option in memory for later use.
            Settings.Default.PdfShowBackupHistory = true;
        }

        /// <summary>Focuses the explorer's node of the record, as a click on it does.</summary>
        void Focus(Func<object, bool> record)
        {
            var tree = UiFixture.Field<DevExpress.XtraTreeList.TreeList>(Main.ServerExplorer, "treeServers");
            m_fixture.Ui(() =>
            {
                // The local function yields each node before its children, covering the whole tree
                // depth-first.
                IEnumerable<DevExpress.XtraTreeList.Nodes.TreeListNode> all(IEnumerable<DevExpress.XtraTreeList.Nodes.TreeListNode> nodes) => nodes.SelectMany(n => new[] { n }.Concat(all(n.Nodes)));
                try
                {
                    // First throws InvalidOperationException if no node's record matches.
                    tree.FocusedNode = all(tree.Nodes).First(n => record(tree.GetDataRecordByNode(n)));
                }
                catch (ArgumentOutOfRangeException)
                {
                    // Mono's grid cannot make a node under a collapsed server its current row; the focus (and the
                    // explorer's selection) has been set before.
                }
            });
        }

        /// <summary>
        /// Reads a text of the UI's resources by key, to compare with what a dialog showed.
        /// </summary>
        static string Text(string key) => new System.Resources.ResourceManager("SelsaRen.Backup.UI.Properties.Strings", typeof(MainForm).Assembly).GetString(key);

        public sealed class Undo : IDisposable
        {
            public void Dispose()
            {
                // If no test was constructed, nothing was set up and nothing is undone.
                if (s_fixture == null)
                    return;
                s_fixture.Ui(() => s_main?.Close());
                AlertMonitor.Instance.Stop();
                // Unregistering comes before the drops, so the agent no longer works on this
                // instance.
                XController.Instance.UnregisterAgent(new SqlInstanceAddress(s_fixture.Server));
                using (var master = new DatabaseConnection(s_fixture.Connection("master")))
                {
                    master.Connect();
                    // H20Sales is always dropped, and the repository only if this class created
                    // it. && binds tighter than ||.
                    foreach (string name in SqlUtils.GetDatabaseNames(s_fixture.Connection("master")).Where(n => n.StartsWith(Database) || s_createdRepository && n == Utils.CRD_NAME))
                    {
                        // SINGLE_USER WITH ROLLBACK IMMEDIATE ends other sessions, so the DROP
                        // does not fail on a database in use.
                        master.ExecuteNonQuery($"ALTER DATABASE [{name}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE");
                        master.ExecuteNonQuery($"DROP DATABASE [{name}]");
                    }
                    if (s_createdRepository)
                    {
                        File.Delete(Utils.CrdConnectionFile);
                    }
                }
                // connections pooled to the dropped databases would fail the next class's first commands
                System.Data.SqlClient.SqlConnection.ClearAllPools();
            }
        }
    }
}
