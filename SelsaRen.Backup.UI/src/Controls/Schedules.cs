/*
 * Shows the scheduled jobs that XController reports in a checkbox grid and carries out the user's
 * actions on the checked rows. DownloadSchedules and GetStatusInfo rebuild the shared m_jobs
 * dictionary on a pool thread under m_refreshLock. RefreshSchedules then overlays the newest alert
 * result and the running job ids onto those wrappers and redraws the grid on the UI thread. Menu
 * actions (edit, delete, run, enable, stop) read the checked rows through GridViewHelper, call
 * XController, and usually end with a full reload. Each refresh raises StatusChanged with counts
 * taken from m_jobs, while EndTime keeps polling a started job's progress until its process list
 * comes back empty.
 */
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Info;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Forms;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.UI;
using SelsaRen.Common.UI.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SelsaRen.Backup.UI.Controls
{
    /// <summary>
    /// Controlling the user actions with schedules
    /// </summary>
    public partial class Schedules : XtraUserControl
    {
        /// <summary>
        /// The server explorer used by the wizards
        /// </summary>
        public ServerExplorer ServerExplorer;

        /// <summary>
        /// The collection of schedules
        /// </summary>
        private Dictionary<int, JobInfoWrapper> m_jobs =
            new Dictionary<int, JobInfoWrapper>();

        /// <summary>
        /// The refresh lock
        /// </summary>
        private object m_refreshLock = new object();

        /// <summary>
        /// The helper class for work with grid view
        /// </summary>
        private Classes.GridViewHelper m_gridViewHelper;

        /// <summary>
        /// Row handles to scroll into view after each DownloadSchedules. They start as two zeros,
        /// so the first row is shown, and EnableJobs replaces them with the rows that were checked.
        /// </summary>
        int[] selrow = new int[2];


        /// <summary>
        /// Initializes a new instance of the <see cref="Schedules" /> class.
        /// </summary>
        public Schedules()
        {
            // Set before InitializeComponent, so the setting is already in place when the designer
            // code creates the editors and loads the image collection.
            DevExpress.XtraEditors.Controls.ImagesComparer.CryptoServiceProvider = DevExpress.XtraEditors.Controls.CryptoServiceProvider.SHA1;
            // Must run before SetIcons and the grid helper setup, because both use controls that
            // only exist once the designer code has run.
            InitializeComponent();
            // Refills the image collection that the designer's image combo items index into.
            SetIcons();
            // Status pushes from the service handler reach UpdateJobStatus, which patches a single
            // wrapper without reloading the job list.
            UIServiceHandler.Instance.OnUpdateJobStatus += UpdateJobStatus;

            // Initialize the grid view helper
            m_gridViewHelper = new GridViewHelper(gridViewJobs);

            // The grid view already has MultiSelect with CheckBoxRowSelect from the designer, and
            // the helper's checked-row queries are what every action below works from.
            m_gridViewHelper.SetupMultiSelection();
            // The bar items and the grid editors share one image collection.
            barManager.Images = imageCollection;

            // Initialize custom drawing process
            gridViewJobs.CustomDrawColumnHeader +=
                m_gridViewHelper.GridView_CustomDrawColumnHeader;

            // Initialize check/uncheck row on mouse down
            gridViewJobs.MouseDown +=
                m_gridViewHelper.GridView_MouseDown;

            // Initialize context menu
            m_gridViewHelper.AddBarItemLinkToExistingPopup(popupMenu, -1);
            // The designer already attached gridViewJobs_PopupMenuShowing. Handlers run in the
            // order they were added, so the control's own handler runs first and this helper
            // handler runs second.
            gridViewJobs.PopupMenuShowing +=
                m_gridViewHelper.GridView_PopupMenuShowing;
        }

        /// <summary>
        /// Occurs when [context changed]
        /// </summary>
        public event Action<Context> ContextChanged;

        /// <summary>
        /// Occurs when [schedules status changed]
        /// </summary>
        public event Action<int, int, int, int, int> StatusChanged;

        /// <summary>
        /// Downloads the jobs
        /// </summary>
        public async Task DownloadSchedules()
        {
            // The XController call runs on a pool thread so the UI stays responsive. The grid is
            // only touched after the await, back on the calling thread.
            await Task.Run(() =>
            {
                try
                {
                    // Held while m_jobs is cleared and refilled, so RefreshSchedules and
                    // GetStatusInfo never walk the dictionary halfway through a rebuild.
                    lock (m_refreshLock)
                    {
                        // Get all the jobs
                        List<JobInfo> jobs = XController.Instance.GetJobs();
                        // Each load replaces every wrapper with a new object. Status, progress and
                        // result values set on the old wrappers are not carried over.
                        m_jobs.Clear();

                        // Add the detected jobs
                        foreach (JobInfo job in jobs)
                        {
                            // Keyed by job Id. A duplicate Id makes Add throw, which lands in the
                            // catch below and leaves m_jobs holding only the jobs added before it.
                            m_jobs.Add(job.Id, new JobInfoWrapper(job));
                        }

                    }
                }
                catch (Exception ex)
                {
                    SelsaRen.Common.Logging.Logger.Exception(ex);
                    // The catch runs on the pool thread, so the message box is posted to the UI
                    // thread with BeginInvoke.
                    this.BeginInvoke(new MethodInvoker(() => MetroMessage.Exception(ParentForm, ex)));
                }
            });


            // Clearing the source first makes the grid drop its binding before it binds to the
            // values collection again, so the rebuilt wrappers are picked up.
            gridJobs.DataSource = null;
            gridJobs.DataSource = m_jobs.Values;
            // Fills in last run, last result and running state on the fresh wrappers and best-fits
            // the columns.
            await RefreshSchedules();

            //this code for saving selected job after updating grid view 
            {
                // Each stored handle is scrolled into view in turn, without forcing a repaint.
                // With the default {0, 0} this just shows the first row.
                for (int i = 0; i < selrow.Length; i++)
                {
                    int sel = 0;
                    sel = selrow[i];
                    gridViewJobs.MakeRowVisible(sel, false);

                }
            }
        }

        /// <summary>
        /// Edits the schedule.
        /// </summary>
        public async void EditSchedule(ServerExplorer serverExplorer)
        {
            // Editing works on exactly one checked row. Zero rows and more than one row both end
            // with the same message.
            int[] rows = m_gridViewHelper.GetCheckedRows();

            if (rows.Length == 0)
            {
                MetroMessage.Info(this.ParentForm, Strings.ScheduleMustBeProvided);
            }
            else if (rows.Length > 1)
            {
                MetroMessage.Info(this.ParentForm, Strings.ScheduleMustBeProvided);
            }
            else
            {
                // The row handle comes from the checked-row list, so it is the checked row that
                // gets edited, not the focused one.
                JobInfoWrapper job =
                    gridViewJobs.GetRow(rows[(0)]) as JobInfoWrapper;

                if (job == null)
                    return;

                // Ask a user to edit a selected job
                if (job.JobInfo.Command.GetType() == typeof(BackupCommand))
                {
                    // The wizard is picked by the exact runtime type of the command, so a subclass
                    // of a listed command matches no branch and nothing opens. Every branch
                    // reloads the job list only when the dialog returns OK.
                    if (new BackupWizardForm(job.JobInfo) { ServerExplorer = serverExplorer, EditMode = true }.ShowDialog() == DialogResult.OK)
                    {
                        await DownloadSchedules();
                    }
                }
                else if (job.JobInfo.Command.GetType() == typeof(RestoreCommand))
                {
                    if (new RestoreWizardForm(job.JobInfo) { ServerExplorer = serverExplorer, EditMode = true }.ShowDialog() == DialogResult.OK)
                    {
                        await DownloadSchedules();
                    }
                }
                else if (job.JobInfo.Command.GetType() == typeof(LogShippingRestoreCommand) ||
                    job.JobInfo.Command.GetType() == typeof(LogShippingBackupCommand))
                {
                    // Both log-shipping command types open a new log-shipping wizard. This wizard
                    // is not given the selected job and is not put in edit mode.
                    if (new LogShippingWizardForm { ServerExplorer = serverExplorer }.ShowDialog() == DialogResult.OK)
                    {
                        await DownloadSchedules();
                    }
                }
                else if (job.JobInfo.Command.GetType() == typeof(BackupHistoryCleanupCommand))
                {
                    if (new CleanupWizardForm(job.JobInfo) { ServerExplorer = serverExplorer, EditMode = true }.ShowDialog() == DialogResult.OK)
                    {
                        await DownloadSchedules();
                    }
                }
                else if (job.JobInfo.Command.GetType() == typeof(ReorganizeIndexCommand))
                {
                    if (new ReorganizeIndexWizardForm(job.JobInfo) { ServerExplorer = serverExplorer, EditMode = true }.ShowDialog() == DialogResult.OK)
                    {
                        await DownloadSchedules();
                    }
                }
                else if (job.JobInfo.Command.GetType() == typeof(RebuildIndexCommand))
                {
                    if (new RebuildIndexWizardForm(job.JobInfo) { ServerExplorer = serverExplorer, EditMode = true }.ShowDialog() == DialogResult.OK)
                    {
                        await DownloadSchedules();
                    }
                }
                else if (job.JobInfo.Command.GetType() == typeof(ShrinkDatabaseCommand))
                {
                    if (new ShrinkDatabaseWizardForm(job.JobInfo) { ServerExplorer = serverExplorer, EditMode = true }.ShowDialog() == DialogResult.OK)
                    {
                        await DownloadSchedules();
                    }
                }
                else if (job.JobInfo.Command.GetType() == typeof(ExecuteTSQLCommand))
                {
                    if (new ExecuteTSqlWizardForm(job.JobInfo) { ServerExplorer = serverExplorer, EditMode = true }.ShowDialog() == DialogResult.OK)
                    {
                        await DownloadSchedules();
                    }
                }
            }
        }


        ///<summary>
        ///End time for backup release
        ///</summary>
        public void EndTime(JobInfoWrapper job)
        {
            // Asks the server for the processes running against this job's instance and database.
            // Only the first entry is used for the progress display.
            List<CurrentJobInfo> runnningJob =
                XController.Instance.GetProcessID(job.InstanceAddress, job.Database);
            // No running process means the job has finished. Progress is shown as 100 and no
            // further poll is scheduled, which is what ends the polling chain.
            if (runnningJob.Count == 0)
            {
                job.PercentComplete = "100";
                gridViewJobs.RefreshData();
                return;
            }
            // Stored as text because the Progress (%) and Completes in columns show these wrapper
            // fields as they are.
            job.PercentComplete = runnningJob.FirstOrDefault().PercentDone.ToString();
            job.CompleteTime = runnningJob.FirstOrDefault().EndTime.ToString();

            gridViewJobs.RefreshData();

            // The estimated total run time, from the reported start to the reported expected end.
            // It decides how long to wait before the next poll.
            TimeSpan time = (Convert.ToDateTime(runnningJob.FirstOrDefault().EndTime) -
                Convert.ToDateTime(runnningJob.FirstOrDefault().StartTime));

            //convert time to acceptable for task.delay wait time diration
            if (1 < time.TotalSeconds && 10 >= time.TotalSeconds)
            {
                // Runs of more than 1 and up to 10 seconds wait the whole estimate before checking
                // again. A 5 second estimate is polled again after 5 seconds.
                Task.Run(async () =>
                {
                    await Task.Delay(time);

                    // The re-check comes back to the UI thread through BeginInvoke, because
                    // EndTime updates wrapper fields and refreshes the grid.
                    this.BeginInvoke(new MethodInvoker(() => EndTime(job)));
                });
            }
            else if (time.TotalSeconds <= 60)
            {
                // Estimates up to 60 seconds, including any of one second or less, wait a fifth of
                // the estimate. A 30 second job is polled every 6 seconds.
                time = TimeSpan.FromTicks((long)(time.Ticks * 0.2));
                Task.Run(async () =>
                {
                    await Task.Delay(time);
                    this.BeginInvoke(new MethodInvoker(() => EndTime(job)));
                });
            }
            else if (60 < time.TotalSeconds)
            {
                // Longer runs wait a tenth of the estimate, so a 600 second job is polled every 60
                // seconds. This branch always matches when it is reached.
                time = TimeSpan.FromTicks((long)(time.Ticks * 0.1));
                Task.Run(async () =>
                {
                    await Task.Delay(time);

                    this.BeginInvoke(new MethodInvoker(() => EndTime(job)));
                });
            }
        }
        /// <summary>
        /// Rebuilds m_jobs the same way DownloadSchedules does, but it neither rebinds nor
        /// refreshes the grid. It only raises StatusChanged with counts taken from the new
        /// wrappers, before any alert or running-job overlay.
        /// </summary>
        public async Task GetStatusInfo()
        {
            await Task.Run(() =>
            {
                try
                {
                    lock (m_refreshLock)
                    {
                        // Get all the jobs
                        List<JobInfo> jobs = XController.Instance.GetJobs();
                        m_jobs.Clear();

                        // Add the detected jobs
                        foreach (JobInfo job in jobs)
                        {
                            m_jobs.Add(job.Id, new JobInfoWrapper(job));
                        }

                    }
                }
                catch (Exception ex)
                {
                    SelsaRen.Common.Logging.Logger.Exception(ex);
                    this.BeginInvoke(new MethodInvoker(() => MetroMessage.Exception(ParentForm, ex)));
                }
            });

            OnStatusChanged();
        }

        /// <summary>
        /// Calls to refresh jobs
        /// </summary>
        public async void RefreshJobs()
        {
            // An async void entry point for callers that cannot await RefreshSchedules.
            await RefreshSchedules();
        }


        /// <summary>
        /// Refreshes the schedule information
        /// </summary>
        public async Task RefreshSchedules()
        {
            // The running job ids are fetched before the lock is taken. The lock then guards the
            // pass over m_jobs against a concurrent rebuild.
            await Task.Run(() =>
            {
                try
                {
                    // Get running jobs
                    List<int> runningJobs =
                        XController.Instance.GetRunningJobs();

                    // Iterate all schedules
                    lock (m_refreshLock)
                    {
                    foreach (var wrapper in m_jobs.Values)
                    {
                        // Read from logs jobs which are done 
                        {
                            // OrderBy is stable, so LastOrDefault returns the alert with the
                            // latest Time for this job. When times tie, it is the one that comes
                            // later in the alert list.
                            Alert last = AlertMonitor.Instance.Alerts
                                .Where(c => c.JobId == wrapper.Id)
                                .OrderBy(c => c.Time)
                                .LastOrDefault();
                            if (last != null)
                            {
                                // Jobs with no alert keep whatever LastRun and LastResult their
                                // wrapper already holds.
                                wrapper.LastRun = last.Time;
                                wrapper.LastResult = last.Result;
                                //reset backup percent complete and complete time
                                if (wrapper.LastResult != null)
                                {
                                    // Once a result is known, the progress and expected completion
                                    // cells are cleared, so the Progress and Completes in columns
                                    // go blank for finished jobs.
                                    wrapper.PercentComplete = null;
                                    wrapper.CompleteTime = null;
                                }
                            }
                        }
                    }

                    // Refresh the job status
                    foreach (int jobId in runningJobs)
                    {
                        // This only ever sets Running; nothing here sets a job back to Idle. A
                        // running Id that is not in m_jobs is skipped.
                        JobInfoWrapper runningWrapper;
                        if (m_jobs.TryGetValue(jobId, out runningWrapper))
                            runningWrapper.Status = JobStatus.Running;
                    }
                    }
                }
                catch (Exception ex)
                {
                    SelsaRen.Common.Logging.Logger.Exception(ex);
                    this.BeginInvoke(new MethodInvoker(() => MetroMessage.Exception(ParentForm, ex)));
                }
            });
            // Raised after the background pass, so the counts include the new results and running
            // flags.
            OnStatusChanged();

            //this code for refresh gridview
            {
                // RefreshDataSource re-reads the bound wrappers, so the fields changed above
                // appear without rebinding.
                gridJobs.RefreshDataSource();
                // Best-fit is skipped when the grid has no rows.
                if (gridViewJobs.RowCount > 0)
                {
                    gridViewJobs.BestFitColumns();
                }
                // Runs after BestFitColumns, so the helper's width check with 350 sees the fitted
                // widths.
                m_gridViewHelper.CheckColumnWidth(350);
            }
        }

        /// <summary>
        /// Removes the selected schedule
        /// </summary>
        public async void RemoveSchedules()
        {
            // Any number of checked rows can be removed, after a single confirmation covering all
            // of them.
            int[] rows = m_gridViewHelper.GetCheckedRows();

            if (rows.Length == 0)
            {
                MetroMessage.Info(this.ParentForm, Strings.ScheduleMustBeProvided);
            }
            else
            {
                // Ask a user to remove the selected jobs
                if (MetroMessage.Question(this.ParentForm, Strings.DeleteSchedulesQuestion, MessageBoxButtons.YesNo)
                    == DialogResult.No)
                {
                    return;
                }

                // Remove all the selected jobs
                foreach (int row in rows)
                {
                    try
                    {
                        JobInfoWrapper job =
                            gridViewJobs.GetRow(row) as JobInfoWrapper;

                        if (job == null)
                            return;

                        // Exceptions are swallowed row by row, so one failed removal does not stop
                        // the rest. The list is reloaded once the loop is done.
                        XController.Instance.RemoveJob(job.JobInfo);
                    }
                    catch
                    {
                    }
                }

                // Refresh controls
                await DownloadSchedules();
            }
        }

        /// <summary>
        /// Call to run selected schedules now
        /// </summary>
        public void RunSchedules()
        {

            // Unlike edit and details, running accepts several checked rows.
            if (m_gridViewHelper.GetCheckedRows().Length == 0)
            {
                MetroMessage.Info(this.ParentForm, Strings.ScheduleMustBeProvided);
            }
            else
            {
                var jobs = m_gridViewHelper.GetCheckedRowsObjects<JobInfoWrapper>();

                // If every checked job is disabled, nothing is started.
                if (jobs.All(i => i.Enabled == false))
                {
                    MetroMessage.Info(this.Parent,
                        Strings.DisabledScheduleCannotRun);
                }
                else
                {

                    // When only some of the checked jobs are disabled, the user can cancel.
                    // Answering Yes continues into the loop below.
                    if (jobs.Any(i => i.Enabled == false) &&
                        MetroMessage.Question(
                        this.Parent,
                        Strings.SomeSchedulesDisabledRunEnabled,
                        MessageBoxButtons.YesNo) ==
                        DialogResult.No)
                    {
                        return;
                    }

                    // Iterate selected rows
                    foreach (var job in jobs)
                    {
                        try
                        {
                            // The first null entry stops the loop, and the jobs after it are not
                            // started.
                            if (job == null)
                                break;

                            // Reset last results
                            job.LastResult = null;

                            // Ask the user to run the selected job
                            XController.Instance.RunJobNow(job.JobInfo);

                            //progress bar and check complete time
                            EndTime(job);

                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Shows the schedule details
        /// </summary>
        public void ShowDetails()
        {
            // Details can only be shown for exactly one checked row.
            int[] rows = m_gridViewHelper.GetCheckedRows();
            if (rows.Length > 1)
            {
                MetroMessage.Info(this.ParentForm, Strings.UnableToShowDetailsForMultiple);
            }
            else if (rows.Length == 0)
            {
                // The shared NothingChecked text is filled in with the word schedule.
                MetroMessage.Info(this.ParentForm,
                    string.Format(Strings.NothingChecked, "schedule"));
            }
            else
            {
                JobInfoWrapper wrapper =
                    gridViewJobs.GetRow(rows.First()) as JobInfoWrapper;
                if (wrapper != null)
                {
                    // The details dialog shows the property list extracted from the job.
                    JobDetailsForm form = new JobDetailsForm(wrapper.JobInfo.ExtractProperties());
                    form.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Stops the selected schedule
        /// </summary>
        public void StopSchedule()
        {
        }

        /// <summary>
        /// Updates the job status
        /// </summary>
        /// <param name="jobId">The job id</param>
        /// <param name="jobStatus">The job status</param>
        public void UpdateJobStatus(int jobId, JobStatus jobStatus)
        {
            // An Id that is not in m_jobs is skipped, for example when the event arrives before
            // DownloadSchedules has filled the dictionary.
            JobInfoWrapper wrapper;
            if (m_jobs.TryGetValue(jobId, out wrapper))
                wrapper.Status = jobStatus;
            // Raised even when the Id was not found, so listeners always get current counts after
            // a push.
            OnStatusChanged();

            // Refresh grid
            gridJobs.RefreshDataSource();
            // Best-fit and the width check run on every push, even when the grid has no rows.
            gridViewJobs.BestFitColumns();
            m_gridViewHelper.CheckColumnWidth(350);
        }

        /// <summary>
        /// Alert_s the monitor_ new alerts.
        /// </summary>
        internal async void AlertMonitor_NewAlerts()
        {
            // Alert notifications can arrive off the UI thread. Invoke re-enters this method on
            // the UI thread, and the return keeps the calling thread from refreshing a second
            // time.
            if (this.InvokeRequired)
            {
                // Invoke waits for the re-entered call, but that call is async void and returns at
                // its first await. The calling thread is therefore held only until
                // RefreshSchedules has handed its work to the pool.
                this.Invoke(new MethodInvoker(() => { AlertMonitor_NewAlerts(); }));
                return;
            }
            // Reapplies the newest alert results to the wrappers and redraws the grid.
            await RefreshSchedules();
        }


        /// <summary>
        /// Enable shed jobs 
        /// </summary>
        internal async void EnableJobs(bool enable)
        {
            int[] rows = m_gridViewHelper.GetCheckedRows();
            // Remembers the checked row handles so DownloadSchedules scrolls them back into view
            // after the reload.
            selrow = rows;
            List<JobInfoWrapper> selectedJobs = new List<JobInfoWrapper>();
            if (rows.Length == 0)
            {
                MetroMessage.Info(this.ParentForm, Strings.ScheduleMustBeProvided);
            }
            else
            {
                // Disable the selected jobs 
                foreach (int row in rows)
                {
                    {
                        try
                        {
                            JobInfoWrapper job =
                                gridViewJobs.GetRow(row) as JobInfoWrapper;

                            if (job == null)
                                return;

                            // The wrapper is kept so its Id can be matched after the reload, which
                            // replaces every wrapper object.
                            selectedJobs.Add(job);
                            // Set the job 
                            job.JobInfo.Enabled = enable;
                            // The flag is changed on the job info and then sent back through
                            // ScheduleJob. A failure for one row is swallowed and the loop moves
                            // on.
                            XController.Instance.ScheduleJob(job.JobInfo);
                        }
                        catch
                        {
                        }

                    }
                }
                // Refresh controls
                await DownloadSchedules();

                //save choice with grid row abject but choice ussualy depend from properity as it is.Enabled
                for (int i = 0; i < ((BaseView)gridViewJobs).RowCount; i++)
                {
                    // The loop runs over visible row indexes, and each index is turned into a row
                    // handle before the row is read.
                    int rowHandle = gridViewJobs.GetRowHandle(i);
                    JobInfoWrapper job =
                        gridViewJobs.GetRow(rowHandle) as JobInfoWrapper;
                    if (job != null)
                    {
                        // Rows are matched by job Id, not by reference, because the reload made
                        // new wrappers. If jobs 4 and 7 were changed, only the rows holding Ids 4
                        // and 7 end up checked again.
                        if (selectedJobs.Where(c => c.Id == job.Id).Count() > 0)
                        {
                            gridViewJobs.SelectRow(rowHandle);
                        }
                        else
                        {
                            // Every other row is unchecked, so the checkbox selection matches only
                            // the jobs that were just enabled or disabled.
                            gridViewJobs.UnselectRow(rowHandle);
                        }

                    }
                }
            }
        }


        /// <summary>
        /// Opens an empty backup wizard with no job passed in. The list is reloaded only when the
        /// wizard returns OK.
        /// </summary>
        private async void btnContextBackup_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (new BackupWizardForm() { ServerExplorer = this.ServerExplorer }.ShowDialog() == DialogResult.OK)
            {
                await DownloadSchedules();
            }
        }

        /// <summary>
        /// Opens an empty restore wizard with no job passed in, and reloads the list only on OK.
        /// </summary>
        private async void btnContextRestore_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (new RestoreWizardForm() { ServerExplorer = this.ServerExplorer }.ShowDialog() == DialogResult.OK)
            {
                await DownloadSchedules();
            }
        }

        /// <summary>
        /// Delete, details, enable, disable, edit, refresh and run now all just forward to the
        /// public methods above, which work on the checked rows.
        /// </summary>
        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RemoveSchedules();
        }

        private void btnDetails_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ShowDetails();
        }

        private void btnDisable_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            EnableJobs(false);
        }

        private void btnEdit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            EditSchedule(this.ServerExplorer);
        }

        private void btnEnable_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            EnableJobs(true);
        }

        private async void btnRefresh_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            await RefreshSchedules();
        }

        private void btnRunNow_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RunSchedules();
        }

        private void gridJobs_Enter(object sender, EventArgs e)
        {
            // Tells the host that the schedules grid now has focus, so it can switch to the
            // schedules context.
            if (ContextChanged != null)
            {
                ContextChanged(Context.Schedules);
            }
        }

        /// <summary>
        /// Fills the unbound columns. It matches on the column Name (Action, Status, LastResult),
        /// not on the unboundAction style FieldName the designer set.
        /// </summary>
        private void gridViewJobs_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            var row = e.Row as JobInfoWrapper;
            if (e.Column.Name == "Action")
            {
                // The Action text has to equal one of the Action image combo item values to get
                // its caption and icon, such as Full database backup.
                e.Value = row.Action;
            }
            else if (e.Column.Name == "Status")
            {
                // If job is in running state,
                // the progress percentage will be shown
                if (row.Status == JobStatus.Running)
                {
                    // While a job runs, the Status cell shows the progress text that EndTime
                    // stores, or nothing if no progress has been read yet.
                    e.Value = row.PercentComplete != null ? row.PercentComplete.ToString() : "";
                }
                // Otherwise, if job is done,
                // the result will be shown
                else if (row.Status == JobStatus.Idle)
                {
                    // An idle job shows its last result as text. Any other status leaves the cell
                    // value unset.
                    e.Value = row.LastResult.ToString();
                }
            }
            else if (e.Column.Name == "LastResult")
            {
                // The text form of the result is matched against the result combo's item values
                // (Success, SuccessInfo, Fail, Cancel, Skipped) to pick a caption and icon.
                e.Value = row.LastResult.ToString();
            }
        }

        private void gridViewJobs_DoubleClick(object sender, EventArgs e)
        {
            // The cursor position is turned into grid coordinates, so a double click on a header
            // or on empty space does not open details.
            Point p = gridViewJobs.GridControl.PointToClient(Control.MousePosition);
            if (gridViewJobs.CalcHitInfo(p).InRow == true)
            {
                ShowDetails();
            }
        }

        private void gridViewJobs_EndGrouping(object sender, EventArgs e)
        {

        }

        private void gridViewJobs_PopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {
            // The context menu opens at the cursor only when the grid has at least one row.
            if (gridViewJobs.RowCount != 0)
                popupMenu.ShowPopup(Control.MousePosition);
        }

        /// <summary>
        /// The five counts are raised in this order: total jobs, running jobs, succeeded jobs
        /// (Success and SuccessInfo together), failed jobs, and canceled jobs. Skipped results and
        /// jobs with no result are not counted in any of the last three. For example, five jobs
        /// with one running and results Success, SuccessInfo, Fail, none and Skipped give (5, 1, 2,
        /// 1, 0).
        /// </summary>
        private void OnStatusChanged()
        {
            if (StatusChanged != null)
            {
                StatusChanged(
                    m_jobs.Count,
                    m_jobs.Where(c => c.Value.Status == JobStatus.Running).Count(),
                    m_jobs.Where(c => c.Value.LastResult == JobResult.Success || c.Value.LastResult == JobResult.SuccessInfo).Count(),
                    m_jobs.Where(c => c.Value.LastResult == JobResult.Fail).Count(),
                    m_jobs.Where(c => c.Value.LastResult == JobResult.Cancel).Count()
                    );
            }
        }

        private void scheduleButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The schedule button acts on the focused row, not on the checked rows.
            JobInfoWrapper job =
                    gridViewJobs.GetFocusedRow() as JobInfoWrapper;

            if (job != null)
            {
                PropertyViewerForm prf =
                    new PropertyViewerForm("Schedule", job.Schedule);
                prf.ShowDialog();
            }

        }

        private void SetIcons()
        {
            // The designer's streamed images are dropped and rebuilt here. The icon size is taken
            // from the small toolbar icon.
            imageCollection.Clear();

            imageCollection.ImageSize = new System.Drawing.Size(
                SelsaRen.Common.UI.Icons.AlignCenterToolbar.Small().Width,
                SelsaRen.Common.UI.Icons.AlignCenterToolbar.Small().Height);

            // The order of the AddImage calls fixes the image indexes the designer items use: 0
            // success, 1 info, 2 error, 3 backup, 4 restore, 5 log shipping, 6 cleanup, 7 rebuild
            // index, 8 reorganize index, 9 shrink, 10 T-SQL, 11 running, 12 cancel and disabled,
            // 13 skipped. Adding or moving an image shifts every index after it.
            imageCollection.AddImage(SelsaRen.Common.UI.Icons.Success.Small());
            imageCollection.AddImage(SelsaRen.Common.UI.Icons.Success.Small(
                SelsaRen.Common.UI.Overlays.Info,
                SelsaRen.Common.UI.OverlayDock.BottomRight,
                SelsaRen.Common.UI.OverlaySize.Small));
            imageCollection.AddImage(SelsaRen.Common.UI.Icons.Error.Small());
            imageCollection.AddImage(SelsaRen.Common.UI.Icons.Backup.Small());
            imageCollection.AddImage(SelsaRen.Common.UI.Icons.Restore.Small());
            imageCollection.AddImage(SelsaRen.Common.UI.Icons.LogShippingBackup.Small());
            imageCollection.AddImage(SelsaRen.Common.UI.Icons.CleanHistory.Small());
            imageCollection.AddImage(SelsaRen.Common.UI.Icons.RebuildIndexes.Small());
            imageCollection.AddImage(SelsaRen.Common.UI.Icons.ReorganizeIndexTable.Small());
            imageCollection.AddImage(SelsaRen.Common.UI.Icons.Shrink.Small());
            imageCollection.AddImage(SelsaRen.Common.UI.Icons.ExcuteSql.Small());
            imageCollection.AddImage(SelsaRen.Common.UI.Icons.UpdateNow.Small());
            imageCollection.AddImage(SelsaRen.Common.UI.Icons.Cancel.Small());
            imageCollection.AddImage(SelsaRen.Common.UI.Icons.Skip.Small());

            // Bar item icons are set directly and do not use the image collection indexes.
            btnRunNow.ImageOptions.Image = SelsaRen.Common.UI.Icons.UpdateNow.Small();
            btnEdit.ImageOptions.Image = SelsaRen.Common.UI.Icons.JobDetails.Small();
            btnDetails.ImageOptions.Image = SelsaRen.Common.UI.Icons.JobDetails.Small();
            btnDelete.ImageOptions.Image = SelsaRen.Common.UI.Icons.Delete.Small();
            btnDisable.ImageOptions.Image = SelsaRen.Common.UI.Icons.Cancel.Small();
            btnRefresh.ImageOptions.Image = SelsaRen.Common.UI.Icons.Reload.Small();
            btnEnable.ImageOptions.Image = SelsaRen.Common.UI.Icons.ScheduleUpdate.Small();
            btnContextNew.ImageOptions.Image = SelsaRen.Common.UI.Icons.DeleteAll.Small();
            btnContextBackup.ImageOptions.Image = SelsaRen.Common.UI.Icons.Backup.Small();
            btnContextRestore.ImageOptions.Image = SelsaRen.Common.UI.Icons.Restore.Small();
            // The Stop column's glyph button gets its icon here.
            stopButton.Buttons[0].ImageOptions.Image = SelsaRen.Common.UI.Icons.LogShippingOff.Small();
        }

        private void stopButton_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The stop button works on all checked rows, not just the row whose button was
            // clicked.
            int[] rows = m_gridViewHelper.GetCheckedRows();

            if (rows.Length == 0)
            {
                MetroMessage.Info(this.ParentForm, Strings.ScheduleMustBeProvided);
            }
            else
            {
                bool writeToLog = false;

                // Stop all the selected jobs
                foreach (int row in rows)
                {
                    try
                    {

                        JobInfoWrapper job =
                            gridViewJobs.GetRow(row) as JobInfoWrapper;

                        if (job == null)
                            return;

                        // Disabled jobs are not stopped and are reported in the closing message.
                        if (!job.Enabled)
                        {
                            writeToLog = true;
                            continue;
                        }
                        // Looks up the processes running for this job's instance and database. An
                        // empty list means there is nothing to stop, which is also reported.
                        List<CurrentJobInfo> runnningJob =
                            XController.Instance.GetProcessID(job.JobInfo.InstanceAddress, job.Database);

                        if (runnningJob.Count == 0)
                        {
                            writeToLog = true;
                        }
                        foreach (var runningJobInfo in runnningJob)
                        {
                            // Only entries with a nonzero process id are killed. A zero id is
                            // reported instead.
                            if (runningJobInfo.JobID != 0)
                            {
                                XController.Instance.KillProcess(job.JobInfo.InstanceAddress, runningJobInfo.JobID, job.Database);
                                continue;
                            }
                            writeToLog = true;
                        }

                    }
                    catch
                    {
                        // Any failure while stopping a row is reported, and the remaining rows are
                        // still tried.
                        writeToLog = true;
                    }
                }

                if (writeToLog)
                {
                    // A single message covers every row that was skipped or could not be stopped.
                    MetroMessage.Info(this.ParentForm,
                         Strings.SomeJobDidntStopped);
                }
            }
        }
    }
}
