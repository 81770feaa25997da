/*
 * Runs a list of backup jobs one after another in a modal dialog and shows each job's state,
 * progress and message in a grid. When the form is shown it disables Finish and awaits RunTasks.
 * RunTasks runs each BackupTask off the UI thread and copies the returned OperationStatus onto its
 * row. Unscheduled jobs are started through XController, and the worker then waits on an
 * AutoResetEvent until the notification handler gets a final status for the current job id.
 * m_runningJob, m_currentJobId and m_currentJobStatus are shared by the UI thread, that worker and
 * the notification handler.
 */
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Enums;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.UI;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraWaitForm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SelsaRen.Backup.UI.Forms
{
    public class TaskExcutionForm : XtraForm
    {
        /// <summary>
        /// When true, the first JobResult.Fail makes RunTasks mark every later task Skipped instead
        /// of running it.
        /// </summary>
        bool m_breakOnFail;

        /// <summary>
        /// Starts unsignalled. ExecuteCommand blocks on it, and either the notification handler or
        /// the catch block in ExecuteCommand sets it. Because it is auto-reset, one Set releases
        /// one WaitOne and the event is unsignalled again afterwards.
        /// </summary>
        AutoResetEvent m_autoResetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Replaced with a new Guid by each ExecuteCommand call; notifications are matched against
        /// it.
        /// </summary>
        Guid m_currentJobId = Guid.Empty;
        /// <summary>
        /// Written by the notification handler or the catch block, and read by ExecuteCommand once
        /// the wait ends.
        /// </summary>
        OperationStatus m_currentJobStatus;
        /// <summary>
        /// Wraps the task grid view for single selection, column width checks and the popup menu.
        /// </summary>
        GridViewHelper m_gridViewHelper;

        /// <summary>
        /// Null between jobs, which hides the progress column and makes the stop button do nothing.
        /// </summary>
        BackupTask m_runningJob;
        /// <summary>
        /// Bound directly as the grid's data source, so row order is list order.
        /// </summary>
        List<BackupTask> m_tasks = new List<BackupTask>();

        IContainer components;
        LayoutControl layoutControl1;
        LayoutControlGroup layoutControlGroup1;
        SimpleButton btnClose;
        EmptySpaceItem emptySpaceItem1;
        LayoutControlItem layoutControlItem2;
        EmptySpaceItem emptySpaceItem2;
        GridControl gridTasks;
        GridView gridViewTasks;
        LayoutControlItem layoutControlItem4;
        GridColumn Status;
        GridColumn Action;
        GridColumn Message;
        RepositoryItemPictureEdit repositoryItemPictureEdit1;
        ProgressPanel progress;
        RepositoryItemButtonEdit messageButtonEdit;
        BarManager barManager1;
        BarDockControl barDockControlTop;
        BarDockControl barDockControlBottom;
        BarDockControl barDockControlLeft;
        BarDockControl barDockControlRight;
        RepositoryItemProgressBar repositoryItemProgressBar1;
        GridColumn colProgress;
        RepositoryItemButtonEdit repositoryItemButtonEdit1;

        /// <summary>
        /// One BackupTask per job, in the same order, which is the order RunTasks runs them. An
        /// empty list leaves the grid empty and RunTasks does nothing.
        /// </summary>
        public TaskExcutionForm(List<JobInfo> jobs, bool breakOnFail = false)
        {
            // Must run first, because the grid, view and repository items used below are created
            // there.
            InitializeComponent();

            foreach (var job in jobs)
            {
                m_tasks.Add(new BackupTask(job));
            }

            m_breakOnFail = breakOnFail;

            gridTasks.DataSource = m_tasks;
            m_gridViewHelper = new GridViewHelper(gridViewTasks);
            m_gridViewHelper.SetupSingleSelection();

            // Gives the single glyph button of the progress column's editor its stop image.
            repositoryItemButtonEdit1.Buttons[0].ImageOptions.Image = SelsaRen.Common.UI.Icons.STOP_SQUARED_FILLED.Small();

            gridViewTasks.CustomColumnDisplayText += GridViewTasks_CustomColumnDisplayText;
            // The helper's handler is added here, while gridViewTasks_PopupMenuShowing is wired in
            // InitializeComponent, so both handle the same menu.
            gridViewTasks.PopupMenuShowing += m_gridViewHelper.GridView_PopupMenuShowing;
        }

        /// <summary>
        /// Reset at the start of every RunTasks call, so it reflects only the most recent run.
        /// </summary>
        public bool HasErrors { get; private set; }

        public async Task RunTasks()
        {
            // Subscribe before the first job starts so its progress and completion notifications
            // are not missed, and unsubscribe once every job has been handled.
            UIServiceHandler.Instance.OnNotifyCommandExecuted += Instance_OnNotifyCommandExecuted;

            HasErrors = false;

            OperationStatus result;
            foreach (BackupTask task in m_tasks)
            {
                // m_runningJob marks the job the stop button acts on and whether the progress
                // column is shown.
                m_runningJob = task;
                // The panel shows the current task's action, even for a task that is about to be
                // skipped.
                UpdateProgress(task.Action);

                // With break-on-fail, once any job has failed, every later job is marked Skipped
                // without being run.
                if (HasErrors && m_breakOnFail)
                {
                    task.Status = BackupTaskStatus.Skipped;
                    task.Message = "Skipped";
                    continue;
                }

                task.Status = BackupTaskStatus.Running;
                // The progress column is shown before the refresh, so the running row appears with
                // its stop button.
                CheckRunningTasks();
                RefreshDatasource();

                // Runs off the UI thread so the dialog keeps repainting. Scheduled jobs return the
                // scheduler's result directly; jobs without a schedule block inside ExecuteCommand
                // until the job reports its final status.
                result = await Task.Run(() =>
                {
                    if (task.JobInfo.Schedule != null)
                    {
                        // This just gives the service a bit of time to update the job statistic...
                        Thread.Sleep(TimeSpan.FromSeconds(1));
                        return XController.Instance.ScheduleJob(task.JobInfo);
                    }
                    else
                    {
                        return ExecuteCommand(task.JobInfo);
                    }
                });

                //Update task status
                if (result.Result == JobResult.Success)
                {
                    // Success uses the fixed resource string; every other branch copies the
                    // message from the returned status.
                    task.Status = BackupTaskStatus.Success;
                    task.Message = Strings.AllOperationsSuccess;
                }
                else if (result.Result == JobResult.Info)
                {
                    task.Status = BackupTaskStatus.Info;
                    task.Message = result.Message;
                }
                else if (result.Result == JobResult.Skipped)
                {
                    task.Status = BackupTaskStatus.Skipped;
                    task.Message = result.Message;
                }
                else if (result.Result == JobResult.InProgress)
                {
                    task.Status = BackupTaskStatus.Running;
                    task.Message = result.Message;
                }
                else
                {
                    // Fail and any other result value land here. Such other values show as failed
                    // rows but, by the check below, do not set HasErrors.
                    task.Status = BackupTaskStatus.Fail;
                    task.Message = result.Message;
                }

                // Only a JobResult.Fail result counts as an error for HasErrors and for
                // break-on-fail.
                if (result.Result == JobResult.Fail)
                {
                    HasErrors = true;
                }

                // Forces the progress column to get hidden...
                m_runningJob = null; 
                CheckRunningTasks();
                RefreshDatasource();
            }

            UIServiceHandler.Instance.OnNotifyCommandExecuted -= Instance_OnNotifyCommandExecuted;
        }

        void btnClose_Click(object sender, EventArgs e)
        {
            // Closing with Finish returns OK, while Escape goes through CancelButton and returns
            // Cancel.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The progress column is shown only while a job is running. It is moved to index 1 and
        /// made editable so its stop button can be clicked.
        /// </summary>
        private void CheckRunningTasks()
        {
            // The column is looked up by its field name "Progress", which is colProgress.
            if (m_runningJob == null)
            {
                gridViewTasks.Columns["Progress"].Visible = false;
            }
            else
            {
                gridViewTasks.Columns["Progress"].Visible = true; 
                // Index 1 puts it right after Status and ahead of Action, while it is visible.
                gridViewTasks.Columns["Progress"].VisibleIndex = 1;

                gridViewTasks.Columns["Progress"].OptionsColumn.AllowEdit = true;
                gridViewTasks.Columns["Progress"].OptionsColumn.ReadOnly = false;
            }
        }

        /// <summary>
        /// Finish stays disabled until every job has been handled.
        /// </summary>
        async void CommandExecutorForm_Shown(object sender, EventArgs e)
        {
            // Processes pending window messages, such as paint, before the controls change.
            Application.DoEvents();

            btnClose.Enabled = false;
            Cursor = Cursors.WaitCursor;
            progress.Visible = true;

            // The await resumes on the UI thread, so the lines below run after every task has been
            // handled.
            await RunTasks();

            progress.Visible = false;
            Cursor = Cursors.Default;
            Text = "Running tasks completed";
            btnClose.Enabled = true;
        }

        OperationStatus ExecuteCommand(JobInfo job)
        {
            // A fresh id per call lets the notification handler ignore status updates that belong
            // to any other job.
            m_currentJobId = Guid.NewGuid();
            // The command is started on a separate worker while this thread blocks on the event
            // below. The wait ends only when the notification handler reports a status other than
            // InProgress, or when starting the command throws.
            Task.Run(() =>
            {
                try
                {
                    Thread.Sleep(1000);
                    // This call only starts the job. Its outcome arrives through
                    // Instance_OnNotifyCommandExecuted under the same id.
                    XController.Instance.ExecuteCommand(m_currentJobId, job);
                }
                catch
                {
                    // The status must be stored before Set, because the waiting thread returns
                    // m_currentJobStatus as soon as it wakes.
                    m_currentJobStatus = new OperationStatus()
                    {
                        Result = JobResult.Fail,
                        Message = "Backup agent is currently unavailable"
                    };

                    m_autoResetEvent.Set();
                }
            });

            // Waits for task to finish
            m_autoResetEvent.WaitOne();
            return m_currentJobStatus;
        }

        /// <summary>
        /// The progress value is shown as a percentage, for example 42 becomes "42 %".
        /// </summary>
        void GridViewTasks_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Matched by caption, so renaming the column caption would drop the percent suffix.
            if (e.Column.Caption == "Progress")
            {
                e.DisplayText = e.Value.ToString() + " %";
            }
        }

        /// <summary>
        /// Status is an unbound column whose icon is chosen from the task status. None gives null,
        /// which the picture editor shows as a blank space.
        /// </summary>
        void gridViewTasks_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            // The column is unbound with object type, so its value comes only from this handler.
            // It is matched by caption, as in the display text handler.
            if (e.Column.Caption == "Status")
            {
                // e.Row is the BackupTask from m_tasks for the row being drawn.
                BackupTask task = e.Row as BackupTask;
                if (task.Status == BackupTaskStatus.None)
                {
                    e.Value = null;
                }
                else if (task.Status == BackupTaskStatus.Running)
                {
                    e.Value = Common.UI.Icons.CLOCK.Small();
                }
                else if (task.Status == BackupTaskStatus.Skipped)
                {
                    e.Value = Common.UI.Icons.BACK.Small();
                }
                else if (task.Status == BackupTaskStatus.Success)
                {
                    e.Value = Common.UI.Icons.SYMBOL_OK.Small();
                }
                else if (task.Status == BackupTaskStatus.Info)
                {
                    e.Value = Common.UI.Icons.INFORMATION.Small();
                }
                else if (task.Status == BackupTaskStatus.Fail)
                {
                    e.Value = Common.UI.Icons.BACK.Small();
                }
            }
        }

        void gridViewTasks_ShowingEditor(object sender, CancelEventArgs e)
        {
            if (gridViewTasks.FocusedRowHandle.Equals(""))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Only notifications for the job started by ExecuteCommand count. InProgress updates
        /// refresh the progress and SPID but keep ExecuteCommand waiting; any other result wakes
        /// it.
        /// </summary>
        void Instance_OnNotifyCommandExecuted(Guid jobId, OperationStatus status)
        {
            // Matching on the Guid created by ExecuteCommand drops notifications meant for earlier
            // jobs.
            if (m_currentJobId == jobId)
            {
                // Stored before Set, so that ExecuteCommand returns this status when it wakes.
                m_currentJobStatus = status;
                UpdateRunningTask(status);

                if (status.Result != JobResult.InProgress)
                {
                    m_autoResetEvent.Set();
                }
            }
        }

        /// <summary>
        /// The message viewer opens only when the focused cell shows some text.
        /// </summary>
        void messageButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (gridViewTasks.GetFocusedDisplayText() != "")
            {
                BackupTask backupTask = gridViewTasks.GetFocusedRow() as BackupTask;
                if (backupTask != null)
                {
                    // Opens modally with the task's full message text.
                    PropertyViewerForm form = new PropertyViewerForm("Message", backupTask.Message);
                    form.ShowDialog();
                }
            }
        }

        /// <summary>
        /// The tasks sit in a plain List, so the grid does not see changes to their properties
        /// until it is refreshed. DoEvents first lets pending UI messages run.
        /// </summary>
        void RefreshDatasource()
        {
            Application.DoEvents();

            // The grid is refreshed first so the best fit measures the new text. The helper's
            // width check then runs with 350.
            gridTasks.RefreshDataSource();
            gridViewTasks.BestFitColumns();
            m_gridViewHelper.CheckColumnWidth(350);
        }

        void repositoryItemButtonEdit1_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The stop button on the progress column calls this.
            StopRunningTask();
        }

        /// <summary>
        /// Uses the SPID from the last InProgress notification of the running job. Nothing happens
        /// when no job is running.
        /// </summary>
        void StopRunningTask()
        {
            if (m_runningJob != null )
            {
                // Passes the instance address, the SPID and the command's database name of the
                // running job.
                XController.Instance.KillProcess(m_runningJob.JobInfo.InstanceAddress, m_runningJob.SPID, m_runningJob.JobInfo.Command.DatabaseName);
            }
        }

        void UpdateProgress(string description)
        {
            // Shown under the panel's "Please wait" caption.
            progress.Description = description;
        }

        /// <summary>
        /// Only InProgress statuses carry progress and an SPID; final statuses are applied by
        /// RunTasks.
        /// </summary>
        void UpdateRunningTask(OperationStatus status)
        {
            if (status.Result == JobResult.InProgress && m_runningJob != null )
            {
                // PercentDone feeds the Progress column, which the display text handler shows as,
                // for example, "42 %".
                m_runningJob.Progress = status.PercentDone;
                m_runningJob.SPID = status.SPID;
                RefreshDatasource();
            }
        }

        /// <summary>
        /// Hides the sort entries in the column header menu.
        /// </summary>
        void gridViewTasks_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // Only column header menus are changed; other menu types pass through untouched.
            if (e.MenuType == GridMenuType.Column)
            {
                // The cast holds because MenuType is Column.
                foreach (DXMenuItem item in ((GridViewColumnMenu)e.Menu).Items)
                {
                    // This removes a DevExpress bug which causes an error message to be displayed
                    // when trying to autofilter a column that contains no rows in ther GridView
                    if (Equals(item.Tag, GridStringId.MenuColumnSortDescending) ||
                        Equals(item.Tag, GridStringId.MenuColumnSortAscending))
                    {
                        // The items stay in the menu but are not displayed.
                        item.Visible = false;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // components owns the BarManager created in InitializeComponent.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the task grid above a Finish button, with the progress panel docked
        /// at the top and hidden until the form is shown. Status is an unbound picture column.
        /// colProgress uses a glyph-only button editor that carries the stop button. Message uses a
        /// button editor with its text editor hidden, whose button opens the message viewer. The
        /// grid, its column editors and the Finish button get their event handlers here.
        /// </summary>
        void InitializeComponent()
        {
            components = new Container();
            layoutControl1 = new LayoutControl();
            gridTasks = new GridControl();
            gridViewTasks = new GridView();
            Status = new GridColumn();
            repositoryItemPictureEdit1 = new RepositoryItemPictureEdit();
            colProgress = new GridColumn();
            repositoryItemButtonEdit1 = new RepositoryItemButtonEdit();
            Action = new GridColumn();
            Message = new GridColumn();
            messageButtonEdit = new RepositoryItemButtonEdit();
            repositoryItemProgressBar1 = new RepositoryItemProgressBar();
            btnClose = new SimpleButton();
            layoutControlGroup1 = new LayoutControlGroup();
            emptySpaceItem1 = new EmptySpaceItem();
            layoutControlItem2 = new LayoutControlItem();
            emptySpaceItem2 = new EmptySpaceItem();
            layoutControlItem4 = new LayoutControlItem();
            progress = new ProgressPanel();
            barManager1 = new BarManager(components);
            barDockControlTop = new BarDockControl();
            barDockControlBottom = new BarDockControl();
            barDockControlLeft = new BarDockControl();
            barDockControlRight = new BarDockControl();
            ((ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((ISupportInitialize)gridTasks).BeginInit();
            ((ISupportInitialize)gridViewTasks).BeginInit();
            ((ISupportInitialize)repositoryItemPictureEdit1).BeginInit();
            ((ISupportInitialize)repositoryItemButtonEdit1).BeginInit();
            ((ISupportInitialize)messageButtonEdit).BeginInit();
            ((ISupportInitialize)repositoryItemProgressBar1).BeginInit();
            ((ISupportInitialize)layoutControlGroup1).BeginInit();
            ((ISupportInitialize)emptySpaceItem1).BeginInit();
            ((ISupportInitialize)layoutControlItem2).BeginInit();
            ((ISupportInitialize)emptySpaceItem2).BeginInit();
            ((ISupportInitialize)layoutControlItem4).BeginInit();
            ((ISupportInitialize)barManager1).BeginInit();
            SuspendLayout();

            // layoutControl1
            layoutControl1.AllowCustomization = false;
            layoutControl1.Controls.Add(gridTasks);
            layoutControl1.Controls.Add(btnClose);
            layoutControl1.Dock = DockStyle.Fill;
            layoutControl1.Location = new Point(0, 46);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(677, 256, 410, 476);
            layoutControl1.OptionsView.UseParentAutoScaleFactor = true;
            layoutControl1.Root = layoutControlGroup1;
            layoutControl1.Size = new Size(574, 336);
            layoutControl1.TabIndex = 0;
            layoutControl1.Text = "layoutControl1";

            // gridTasks
            gridTasks.Location = new Point(12, 12);
            gridTasks.MainView = gridViewTasks;
            gridTasks.Name = "gridTasks";
            gridTasks.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemPictureEdit1, messageButtonEdit, repositoryItemProgressBar1, repositoryItemButtonEdit1 });
            gridTasks.Size = new Size(550, 276);
            gridTasks.TabIndex = 8;
            gridTasks.ViewCollection.AddRange(new BaseView[] { gridViewTasks });

            // gridViewTasks
            gridViewTasks.Columns.AddRange(new GridColumn[] { Status, colProgress, Action, Message });
            gridViewTasks.FocusRectStyle = DrawFocusRectStyle.None;
            gridViewTasks.GridControl = gridTasks;
            gridViewTasks.Name = "gridViewTasks";
            gridViewTasks.OptionsBehavior.AlignGroupSummaryInGroupRow = DefaultBoolean.False;
            gridViewTasks.OptionsBehavior.AllowFixedGroups = DefaultBoolean.False;
            gridViewTasks.OptionsBehavior.AllowGroupExpandAnimation = DefaultBoolean.False;
            gridViewTasks.OptionsBehavior.AllowPartialGroups = DefaultBoolean.False;
            gridViewTasks.OptionsCustomization.AllowFilter = false;
            gridViewTasks.OptionsCustomization.AllowGroup = false;
            gridViewTasks.OptionsCustomization.AllowMergedGrouping = DefaultBoolean.False;
            gridViewTasks.OptionsMenu.EnableGroupPanelMenu = false;
            gridViewTasks.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            gridViewTasks.OptionsMenu.ShowGroupSortSummaryItems = false;
            gridViewTasks.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridViewTasks.OptionsSelection.ShowCheckBoxSelectorInGroupRow = DefaultBoolean.False;
            gridViewTasks.OptionsView.AllowHtmlDrawGroups = false;
            gridViewTasks.OptionsView.AnimationType = GridAnimationType.NeverAnimate;
            gridViewTasks.OptionsView.ColumnAutoWidth = false;
            gridViewTasks.OptionsView.GroupFooterShowMode = GroupFooterShowMode.Hidden;
            gridViewTasks.OptionsView.RowAutoHeight = true;
            gridViewTasks.OptionsView.ShowGroupExpandCollapseButtons = false;
            gridViewTasks.OptionsView.ShowGroupPanel = false;
            gridViewTasks.OptionsView.ShowIndicator = false;
            gridViewTasks.PopupMenuShowing += gridViewTasks_PopupMenuShowing;
            gridViewTasks.ShowingEditor += gridViewTasks_ShowingEditor;
            gridViewTasks.CustomUnboundColumnData += gridViewTasks_CustomUnboundColumnData;

            // Status
            Status.Caption = "Status";
            Status.ColumnEdit = repositoryItemPictureEdit1;
            Status.FieldName = "column1";
            Status.Name = "Status";
            Status.OptionsColumn.AllowEdit = false;
            Status.OptionsColumn.AllowShowHide = false;
            Status.OptionsColumn.AllowSort = DefaultBoolean.False;
            Status.UnboundType = UnboundColumnType.Object;
            Status.Visible = true;
            Status.VisibleIndex = 0;

            // repositoryItemPictureEdit1
            repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
            repositoryItemPictureEdit1.NullText = " ";

            // colProgress
            colProgress.Caption = "Progress";
            colProgress.ColumnEdit = repositoryItemButtonEdit1;
            colProgress.FieldName = "Progress";
            colProgress.Name = "colProgress";
            colProgress.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
            colProgress.UnboundType = UnboundColumnType.Object;
            colProgress.Visible = true;
            colProgress.VisibleIndex = 3;

            // repositoryItemButtonEdit1
            repositoryItemButtonEdit1.AutoHeight = false;
            repositoryItemButtonEdit1.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Glyph) });
            repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            repositoryItemButtonEdit1.TextEditStyle = TextEditStyles.HideTextEditor;
            repositoryItemButtonEdit1.ButtonClick += repositoryItemButtonEdit1_ButtonClick;

            // Action
            Action.Caption = "Action";
            Action.FieldName = "Action";
            Action.Name = "Action";
            Action.OptionsColumn.AllowEdit = false;
            Action.OptionsColumn.AllowShowHide = false;
            Action.Visible = true;
            Action.VisibleIndex = 1;

            // Message
            Message.Caption = "Message";
            Message.ColumnEdit = messageButtonEdit;
            Message.FieldName = "Message";
            Message.Name = "Message";
            Message.OptionsColumn.AllowShowHide = false;
            Message.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
            Message.Visible = true;
            Message.VisibleIndex = 2;

            // messageButtonEdit
            messageButtonEdit.AutoHeight = false;
            messageButtonEdit.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            messageButtonEdit.Name = "messageButtonEdit";
            messageButtonEdit.TextEditStyle = TextEditStyles.HideTextEditor;
            messageButtonEdit.ButtonClick += messageButtonEdit_ButtonClick;

            // repositoryItemProgressBar1
            repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
            repositoryItemProgressBar1.Step = 1;

            // btnClose
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Location = new Point(484, 302);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(78, 22);
            btnClose.StyleController = layoutControl1;
            btnClose.TabIndex = 5;
            btnClose.Text = "Finish";
            btnClose.Click += btnClose_Click;

            // layoutControlGroup1
            layoutControlGroup1.EnableIndentsWithoutBorders = DefaultBoolean.True;
            layoutControlGroup1.GroupBordersVisible = false;
            layoutControlGroup1.Items.AddRange(new BaseLayoutItem[] { emptySpaceItem1, layoutControlItem2, emptySpaceItem2, layoutControlItem4 });
            layoutControlGroup1.Name = "Root";
            layoutControlGroup1.Size = new Size(574, 336);
            layoutControlGroup1.TextVisible = false;

            // emptySpaceItem1
            emptySpaceItem1.AllowHotTrack = false;
            emptySpaceItem1.Location = new Point(0, 280);
            emptySpaceItem1.MaxSize = new Size(0, 10);
            emptySpaceItem1.MinSize = new Size(10, 10);
            emptySpaceItem1.Name = "emptySpaceItem1";
            emptySpaceItem1.Size = new Size(554, 10);
            emptySpaceItem1.SizeConstraintsType = SizeConstraintsType.Custom;
            emptySpaceItem1.TextSize = new Size(0, 0);

            // layoutControlItem2
            layoutControlItem2.Control = btnClose;
            layoutControlItem2.Location = new Point(472, 290);
            layoutControlItem2.MaxSize = new Size(82, 26);
            layoutControlItem2.MinSize = new Size(82, 26);
            layoutControlItem2.Name = "layoutControlItem2";
            layoutControlItem2.Size = new Size(82, 26);
            layoutControlItem2.SizeConstraintsType = SizeConstraintsType.Custom;
            layoutControlItem2.TextSize = new Size(0, 0);
            layoutControlItem2.TextVisible = false;

            // emptySpaceItem2
            emptySpaceItem2.AllowHotTrack = false;
            emptySpaceItem2.Location = new Point(0, 290);
            emptySpaceItem2.Name = "emptySpaceItem2";
            emptySpaceItem2.Size = new Size(472, 26);
            emptySpaceItem2.TextSize = new Size(0, 0);

            // layoutControlItem4
            layoutControlItem4.Control = gridTasks;
            layoutControlItem4.Location = new Point(0, 0);
            layoutControlItem4.Name = "layoutControlItem4";
            layoutControlItem4.Size = new Size(554, 280);
            layoutControlItem4.TextSize = new Size(0, 0);
            layoutControlItem4.TextVisible = false;

            // progress
            progress.AnimationToTextDistance = 10;
            progress.Appearance.BackColor = Color.Transparent;
            progress.Appearance.Options.UseBackColor = true;
            progress.AppearanceCaption.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            progress.AppearanceCaption.Options.UseFont = true;
            progress.AppearanceDescription.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            progress.AppearanceDescription.Options.UseFont = true;
            progress.AutoHeight = true;
            progress.BarAnimationElementThickness = 2;
            progress.BorderStyle = BorderStyles.NoBorder;
            progress.Caption = "Please wait";
            progress.Dock = DockStyle.Top;
            progress.ImageHorzOffset = 20;
            progress.Location = new Point(0, 10);
            progress.Name = "progress";
            progress.Size = new Size(574, 36);
            progress.TabIndex = 9;
            progress.Text = "progressPanel1";
            progress.Visible = false;

            // barManager1
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;

            // barDockControlTop
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = DockStyle.Top;
            barDockControlTop.Location = new Point(0, 10);
            barDockControlTop.Manager = barManager1;
            barDockControlTop.Size = new Size(574, 0);

            // barDockControlBottom
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = DockStyle.Bottom;
            barDockControlBottom.Location = new Point(0, 382);
            barDockControlBottom.Manager = barManager1;
            barDockControlBottom.Size = new Size(574, 0);

            // barDockControlLeft
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = DockStyle.Left;
            barDockControlLeft.Location = new Point(0, 10);
            barDockControlLeft.Manager = barManager1;
            barDockControlLeft.Size = new Size(0, 372);

            // barDockControlRight
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = DockStyle.Right;
            barDockControlRight.Location = new Point(574, 10);
            barDockControlRight.Manager = barManager1;
            barDockControlRight.Size = new Size(0, 372);

            // TaskExcutionForm
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = btnClose;
            ClientSize = new Size(574, 382);
            Controls.Add(layoutControl1);
            Controls.Add(progress);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(590, 420);
            Name = "TaskExcutionForm";
            Padding = new Padding(0, 10, 0, 0);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Running tasks...";
            Shown += CommandExecutorForm_Shown;

            ((ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((ISupportInitialize)gridTasks).EndInit();
            ((ISupportInitialize)gridViewTasks).EndInit();
            ((ISupportInitialize)repositoryItemPictureEdit1).EndInit();
            ((ISupportInitialize)repositoryItemButtonEdit1).EndInit();
            ((ISupportInitialize)messageButtonEdit).EndInit();
            ((ISupportInitialize)repositoryItemProgressBar1).EndInit();
            ((ISupportInitialize)layoutControlGroup1).EndInit();
            ((ISupportInitialize)emptySpaceItem1).EndInit();
            ((ISupportInitialize)layoutControlItem2).EndInit();
            ((ISupportInitialize)emptySpaceItem2).EndInit();
            ((ISupportInitialize)layoutControlItem4).EndInit();
            ((ISupportInitialize)barManager1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
