using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Forms;
using Xunit;

namespace UI.Tests
{
    /// <summary>
    /// Schedules › Run now and Stop, the task window's stop button, and the page History with its two restores, run
    /// through the same main window as the activities and statistics. A backup kept running is one whose file is a
    /// named pipe that nobody reads yet. The agent's calls reach the window's thread, as at the program's start.
    /// </summary>
    public partial class ActivitiesSchedulesStatisticsTests
    {
        object Sql(string database, string sql)
        {
            using (var connection = new DatabaseConnection(m_fixture.Connection(database)))
            {
                Assert.True(connection.Connect());
                return connection.ExecuteScalar(sql);
            }
        }

        int Count(string database) => Convert.ToInt32(Sql(database, "SELECT COUNT(*) FROM Orders"));

        /// <summary>Checks only the row of the object, as a click on its check box does.</summary>
        void Check(GridView view, Func<object, bool> row)
        {
            m_fixture.Ui(() =>
            {
                view.ClearSelection();
                view.SelectRow(Enumerable.Range(0, view.RowCount).Select(view.GetRowHandle).First(h => row(view.GetRow(h))));
            });
        }

        /// <summary>A backup of the database into the file, stored as the wizards store it (to run in a week).</summary>
        JobInfo StoreBackup(string file)
        {
            var command = Backup();
            command.Destinations = new[] { file };
            var job = new JobInfo { InstanceAddress = Address, Schedule = new OneTimeSchedule(DateTime.Now.AddDays(7)), Command = command };
            XController.Instance.ScheduleJob(job);
            return job;
        }

        /// <summary>A named pipe: a backup into it waits until someone reads it (Release).</summary>
        string Pipe(string name)
        {
            string path = Path.Combine(m_fixture.Folder, name);
            Process.Start("mkfifo", path).WaitForExit();
            return path;
        }

        /// <summary>Lets the server's session that still waits on the pipe go on (it was ended by then).</summary>
        static void Release(string pipe) => Task.Run(() => { using (new FileStream(pipe, FileMode.Open, FileAccess.Write)) { } });

        /// <summary>Clicks a button of a grid cell's editor.</summary>
        void ClickCellButton(RepositoryItemButtonEdit edit, object sender)
        {
            m_fixture.Ui(() => typeof(RepositoryItemButtonEdit).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(edit, new[] { sender, edit.Buttons[0] }));
        }

        [Fact]
        public void Step4_SchedulesRunNowShowsTheJobLiveAndStopEndsIt()
        {
            var main = Main;
            // Opened on the window's thread, as the program opens it once its window exists.
            m_fixture.Ui(() => UIServiceHandler.Instance.Start());
            string file = Path.Combine(m_fixture.Folder, "RunNow.bak"), pipe = Pipe("RunNowPipe.bak");
            JobInfo done = StoreBackup(file), stopped = StoreBackup(pipe);
            Open("rpSchedules");
            var schedules = Control<Schedules>("schedules");
            var view = UiFixture.Field<GridView>(schedules, "gridViewJobs");
            Func<JobInfo, JobInfoWrapper> row = job => Rows<JobInfoWrapper>(view).SingleOrDefault(w => w.Id == job.Id);
            Func<object> show = () => string.Join("; ", Rows<JobInfoWrapper>(view).Select(w => $"{w.Id} {w.Status} {w.LastResult}"));
            Until(() => row(done) != null && row(stopped) != null, show);

            // Run now: the agent runs the stored job; its result comes back to the list.
            Check(view, r => ((JobInfoWrapper)r).Id == done.Id);
            Click("btnRunSchedules");
            Until(() => XController.Repository.GetAlerts(new AlertFilter()).Any(a => a.JobId == done.Id), show);
            Assert.Equal(JobResult.Success, XController.Repository.GetAlerts(new AlertFilter()).Single(a => a.JobId == done.Id).Result);
            Assert.True(File.Exists(file));
            Until(() => row(done).Status == JobStatus.Idle && row(done).LastResult == JobResult.Success, show);

            // A job that keeps running shows as running, until Stop ends it.
            try
            {
                Check(view, r => ((JobInfoWrapper)r).Id == stopped.Id);
                Click("btnRunSchedules");
                Until(() => row(stopped).Status == JobStatus.Running, show);
                Until(() => XController.Instance.GetProcessID(Address, Database).Count == 1, show);
                Check(view, r => ((JobInfoWrapper)r).Id == stopped.Id);
                ClickCellButton(UiFixture.Field<RepositoryItemButtonEdit>(schedules, "stopButton"), schedules);
                Until(() => XController.Repository.GetAlerts(new AlertFilter()).Any(a => a.JobId == stopped.Id), show);
            }
            finally
            {
                Release(pipe);
            }
            Assert.Equal(JobResult.Fail, XController.Repository.GetAlerts(new AlertFilter()).Single(a => a.JobId == stopped.Id).Result);
            Until(() => row(stopped).Status == JobStatus.Idle && row(stopped).LastResult == JobResult.Fail, show);
            foreach (var job in new[] { done, stopped })
                XController.Instance.RemoveJob(job);
        }

        [Fact]
        public void Step5_TaskWindowStopEndsTheRunningJob()
        {
            var main = Main;
            string pipe = Pipe("TaskPipe.bak");
            var command = Backup();
            command.Destinations = new[] { pipe };
            var job = new JobInfo { InstanceAddress = Address, Command = command };
            TaskExcutionForm window = null;
            m_fixture.Ui(() =>
            {
                window = new TaskExcutionForm(new List<JobInfo> { job });
                window.Show(main);
            });
            var tasks = UiFixture.Field<List<BackupTask>>(window, "m_tasks");
            try
            {
                // The agent reports the server's process of the job while it runs; the stop button kills it.
                Until(() => tasks[0].SPID != 0, () => tasks[0].Status + " " + tasks[0].Message);
                ClickCellButton(UiFixture.Field<RepositoryItemButtonEdit>(window, "repositoryItemButtonEdit1"), window);
                Until(() => m_fixture.Ui(() => Task.FromResult(UiFixture.Field<SimpleButton>(window, "btnClose").Enabled)), () => tasks[0].Status);
            }
            finally
            {
                Release(pipe);
            }
            Assert.Equal(SelsaRen.Backup.UI.Enums.BackupTaskStatus.Fail, tasks[0].Status);
            Assert.True(window.HasErrors);
            m_fixture.Ui(() => window.Close());
        }

        /// <summary>Waits for the task window the restore opens, and gives its tasks once they are done; Finish closes it.</summary>
        Func<List<BackupTask>> AnswerTaskWindow()
        {
            List<BackupTask> tasks = null;
            m_fixture.Answer(UiFixture.TaskWindowDone(done => tasks = done));
            return () =>
            {
                Until(() => tasks != null, () => "");
                return tasks;
            };
        }

        [Fact]
        public void Step6_HistoryShowsTheBackupsAndRestoresADatabaseFromARowAndItsFiles()
        {
            var main = Main;
            // A full backup of the rows there are, a file backup of one more, then another row.
            int rows = Count(Database);
            RunNow(Backup());
            Sql(Database, "INSERT INTO Orders VALUES (2, 0)");
            var file = Backup(BackupType.FilesOrFilegroups);
            file.FilesOrFilegroups = new[] { "PRIMARY" };
            RunNow(file);
            Sql(Database, "INSERT INTO Orders VALUES (3, 0)");
            Open("rpHistory");
            Focus(record => record is DatabaseInfo database && database.Name == Database);
            var history = Control<History>("history");
            var view = UiFixture.Field<GridView>(history, "gridViewHistory");
            Func<List<BackupInfo>> shown = () => Rows<object>(view).Select(r => (BackupInfo)r.GetType().GetProperty("BackupInfo").GetValue(r)).ToList();
            var backups = XController.Instance.GetBackupHistory(Address, Database);
            Until(() => shown().Count == backups.Count, () => shown().Count);
            // Newest first, in the grid and on the timeline.
            Assert.Equal(backups.Select(b => b.BackupsetId).Reverse(), shown().Select(b => b.BackupsetId));
            Assert.Equal<BackupType>(new[] { BackupType.FilesOrFilegroups, BackupType.Full }, shown().Take(2).Select(b => b.BackupType).ToArray());
            var appointments = UiFixture.Field<DevExpress.XtraScheduler.SchedulerStorage>(history, "schedulerStorage").Appointments;
            Assert.Equal(backups.Count, m_fixture.Ui(() => Task.FromResult(appointments.Count)));

            // Restore database from the first row (the file backup, focused as the page opens), under another name:
            // its chain starts at the full backup before it.
            Assert.Equal(new[] { 0 }, m_fixture.Ui(() => Task.FromResult(view.GetSelectedRows())));
            m_fixture.Answer(form =>
            {
                if (!(form is RestoreDatabaseForm restore))
                    return false;
                restore.TargetDatabase = Database + "Restored";
                restore.BeginInvoke(new Action(() => restore.AcceptButton.PerformClick()));
                return true;
            });
            var restored = AnswerTaskWindow();
            Click("btnRestoreDatabaseHistory");
            Assert.Equal(SelsaRen.Backup.UI.Enums.BackupTaskStatus.Success, restored().Single().Status);
            Assert.Equal(rows, Count(Database + "Restored"));

            // Restore files and filegroups: the file backup's primary file, back into the database.
            System.Data.SqlClient.SqlConnection.ClearAllPools();
            m_fixture.Answer(form =>
            {
                if (!(form is RestoreFilesAndFilegroupsForm restore))
                    return false;
                var files = UiFixture.Field<GridView>(restore, "gridViewFiles");
                files.ClearSelection();
                files.SelectRow(Enumerable.Range(0, files.RowCount).Select(files.GetRowHandle)
                    .First(h => files.GetRow(h) is FilesAndFilegroupInfoWrapper file && file.BackupType == BackupType.FilesOrFilegroups && file.Type == "D"));
                restore.BeginInvoke(new Action(() => restore.AcceptButton.PerformClick()));
                return true;
            });
            var filesRestored = AnswerTaskWindow();
            Click("btnRestoreFilegroupsHistory");
            Assert.Equal(SelsaRen.Backup.UI.Enums.BackupTaskStatus.Success, filesRestored().Single().Status);
            Assert.Equal(rows + 1, Count(Database));
        }

        void RunNow(BackupCommand command)
        {
            Assert.Equal(JobResult.Success, XController.Instance.ExecuteCommand(new JobInfo { InstanceAddress = Address, Command = command }).Result);
        }
    }
}
