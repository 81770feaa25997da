/*
 * Shows one database's backup history twice: as appointments on a timeline scheduler and as rows
 * in a grid. Both views are bound to the same list, m_history. A database node arriving through
 * ServerManager_SelectionChanged is stored and its history loaded through LoadHistory; any other
 * node brings the notice panel forward and empties the list. Every change to the list must be
 * followed by refreshing both views, since neither is notified on its own. Grid focus and
 * scheduler selection mirror each other by mapping appointments back to their row objects in the
 * storage, and popup-menu buttons open restore forms for the stored database.
 */
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Forms;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraScheduler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using SelsaRen.Common.UI;

namespace SelsaRen.Backup.UI.Controls
{
    public partial class History : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Bound as data source to both the scheduler storage and the grid, so it is changed in
        /// place (Clear, Add, Reverse) rather than replaced; a new list would leave both bindings
        /// on the old one.
        /// </summary>
        private List<BackupInfoWrapper> m_history = new List<BackupInfoWrapper>();
        private GridViewHelper m_gridViewHelper;
        /// <summary>
        /// Non-null only while a database node is selected; both restore methods refuse to open a
        /// form when it is null.
        /// </summary>
        private DatabaseInfo m_selectedDatabase;
        /// <summary>
        /// Custom date pattern for the timeline's day scale, weekday name then two-digit day, e.g.
        /// "Friday 07".
        /// </summary>
        private string dateFormat = "dddd dd";
        /// <summary>
        /// Raised with Context.BackupHistory whenever the scheduler or the grid gains focus.
        /// </summary>
        public event Action<Context> ContextChanged;

        public History()
        {
            // Assigned through the type rather than an instance, so the setting is process-wide,
            // not limited to this control.
            DevExpress.XtraEditors.Controls.ImagesComparer.CryptoServiceProvider = DevExpress.XtraEditors.Controls.CryptoServiceProvider.SHA1;

            InitializeComponent();
            // Must follow InitializeComponent, because the buttons and label it sets are created
            // there.
            SetIcons();

            ApplyUILanguage();

            // Both views read the same list object, which is what lets grid rows and appointments
            // be matched by reference later.
            schedulerStorage.Appointments.DataSource = m_history;
            gridHistory.DataSource = m_history;

            SetDateFormat(schedulerHistory);

            // The notice panel starts in front, so only the notice is visible until a database
            // node is selected.
            layoutNotSupportedInfo.BringToFront();
            schedulerHistory.GotoDateFormShowing += SchedulerHistory_GotoDateFormShowing;

            m_gridViewHelper = new GridViewHelper(gridViewHistory);
            m_gridViewHelper.SetupSingleSelection();

            barManager.Images = imageCollection;

            // These helper handlers run in addition to the handlers wired in InitializeComponent,
            // including the grid's own popup handler.
            gridViewHistory.MouseDown += m_gridViewHelper.GridView_MouseDown;
            gridViewHistory.PopupMenuShowing += m_gridViewHelper.GridView_PopupMenuShowing;
        }

        public void Clear()
        {
            // Empties the shared list in place and redraws both views from it.
            m_history.Clear();

            schedulerHistory.RefreshData();
            gridHistory.RefreshDataSource();
        }

        /// <summary>
        /// Runs synchronously and returns an already completed task, so the list is loaded by the
        /// time the call returns. Failures are shown as a warning and logged rather than surfacing
        /// through the task.
        /// </summary>
        public Task LoadHistory(SqlInstanceAddress instance, string database)
        {
            try
            {
                Clear();

                var backups = XController.Instance.GetBackupHistory(instance, database);
                if (backups != null)
                {
                    foreach (var info in backups)
                    {
                        m_history.Add(new BackupInfoWrapper(info));
                    }
                }

                // Reverses the order returned by GetBackupHistory: items A, B, C are shown as C,
                // B, A, and MoveFirst below focuses C.
                m_history.Reverse();

                schedulerHistory.RefreshData();
                gridHistory.RefreshDataSource();

                SetupTimelineRange();
                gridViewHistory.MoveFirst();
                // Best-fit sizing and the width check run only when rows were returned.
                if (backups.Count > 0)
                {
                    gridViewHistory.BestFitColumns();
                    m_gridViewHelper.CheckColumnWidth(350);
                }
            }
            catch (Exception ex)
            {
                MetroMessage.Warning(this, ex.Message, MessageBoxButtons.OK);
                Logger.Exception(ex);
            }
            return Task.FromResult(0);
        }

        public void RestoreDatabaseHistory()
        {
            if (m_selectedDatabase == null)
            {
                MetroMessage.Info(ParentForm, Strings.DatabaseIsNotProvided);
                return;
            }

            try
            {
                // Takes the first checked or selected row handle and passes it to the restore
                // form. With nothing selected the indexer throws and the catch below reports and
                // logs it, so the dialog does not open.
                var row = gridViewHistory.GetSelectedRows()[0];
                // The form receives the grid row handle, not the BackupInfoWrapper.
                var form = new RestoreDatabaseForm(m_selectedDatabase, row);
                form.ShowDialog();

            }
            catch (Exception ex)
            {
                MetroMessage.Warning(this, ex.Message, MessageBoxButtons.OK);
                Logger.Exception(ex);
            }
        }

        public void RestoreFilegroupsHistory()
        {
            if (m_selectedDatabase == null)
            {
                MetroMessage.Info(ParentForm, Strings.DatabaseIsNotProvided);
                return;
            }
            // Unlike the database restore, this form gets only the database and ignores the grid
            // selection.
            var form = new RestoreFilesAndFilegroupsForm(m_selectedDatabase);
            form.ShowDialog();
        }

        public void ServerManager_SelectionChanged(object node)
        {
            // A null node changes nothing, so the previous database, list and panel stay as they
            // were.
            if (node == null)
            {
                return;
            }

            m_selectedDatabase = null;
            if (node is DatabaseInfo)
            {
                var databaseInfo = node as DatabaseInfo;

                if (databaseInfo == null)
                {
                    return;
                }
                m_selectedDatabase = databaseInfo;
                // The list is fully loaded before the panel is sent back, because LoadHistory
                // completes synchronously.
                LoadHistory(databaseInfo.Address, databaseInfo.Name);
                layoutNotSupportedInfo.SendToBack();
            }
            else
            {
                // Any node that is not a DatabaseInfo shows the notice and empties both views,
                // with m_selectedDatabase already reset to null.
                layoutNotSupportedInfo.BringToFront();
                Clear();
                return;
            }
        }

        public void SetDateFormat(SchedulerControl control)
        {
            foreach (var scale in control.TimelineView.Scales)
            {
                // Exact type comparison, so only scales whose runtime type is TimeScaleDay receive
                // the pattern; a derived scale type would not match.
                if (scale.GetType() == typeof(TimeScaleDay))
                {
                    scale.DisplayFormat = dateFormat;
                }
            }
        }

        private void ApplyUILanguage()
        {
            lblNotSupportedInfo.Text = Strings.HistoryNotSupportedInfo;
        }

        private void btnResoreFilesOrFilegroups_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RestoreFilegroupsHistory();
        }

        private void btnRestoreDatabase_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RestoreDatabaseHistory();
        }

        /// <summary>
        /// Linear scan comparing each appointment's source object to the wrapper by reference. If
        /// several match, the last one wins; a null wrapper or no match returns null.
        /// </summary>
        private DevExpress.XtraScheduler.Appointment GetAppointmentByObject(BackupInfoWrapper wrapper)
        {
            Appointment appointment = null;
            for (var i = 0; i < schedulerStorage.Appointments.Count; i++)
            {
                if (schedulerStorage.Appointments.GetObjectRow(schedulerStorage.Appointments[i]) == wrapper)
                {
                    appointment = schedulerStorage.Appointments[i];
                }
            }
            return appointment;
        }

        private void gridViewHistory_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            var row = e.Row as BackupInfoWrapper;

            // Columns are told apart by their Name values set in InitializeComponent.
            if (e.Column.Name == "BackupType")
            {
                // The enum name must equal one of the image combo item values (Full,
                // DifferentialDatabase, TransactionLog, File, DifferentialFile) for an icon and
                // caption to appear.
                e.Value = row.BackupType.ToString();
            }
            else if (e.Column.Name == "Compressed")
            {
                // When the flag is false, Value is left unset and the picture editor shows its
                // blank NullText.
                if (row.Compressed)
                {
                    e.Value = Icons.Status_OK.Small(BackColorType.Colored);
                }
            }
            else if (e.Column.Name == "Encrypted")
            {
                if (row.Encrypted)
                {
                    e.Value = Icons.Status_OK.Small(BackColorType.Colored);
                }
            }
        }

        private void gridViewHistory_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            var gridRow = gridViewHistory.GetFocusedRow() as BackupInfoWrapper;
            // Maps the focused grid row to its appointment and selects it alone. The
            // SelectionChanged this can raise maps back to the row already focused.
            Appointment schedulerRow = GetAppointmentByObject(gridRow);

            if (schedulerRow != null)
            {
                schedulerHistory.SelectedAppointments.Clear();
                schedulerHistory.ActiveView.SelectAppointment(schedulerRow);
            }
        }

        private void gridViewHistory_PopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {

            // With an empty grid, no restore menu appears.
            if (gridViewHistory.RowCount != 0)
            {
                popupMenu.ShowPopup(Control.MousePosition);
            }
        }

        private void history_Enter(object sender, EventArgs e)
        {
            if (ContextChanged != null)
            {
                ContextChanged.Invoke(Context.BackupHistory);
            }
        }

        private void schedulerHistory_CustomizeAppointmentFlyout(object sender, CustomizeAppointmentFlyoutEventArgs e)
        {
            e.ShowSubject = true;
            // Keeps the subject's first whitespace-separated word and appends the start in the "f"
            // pattern (long date, short time). For example, the subject "Full backup" becomes
            // "Full - " followed by that date and time.
            e.Subject = string.Format("{0} - {1:f}", e.Subject.Split()[0], e.Start);
            e.ShowReminder = false;
            e.ShowLocation = false;
            e.ShowEndDate = true;
            e.ShowStartDate = true;
            e.ShowStatus = false;
        }

        private void SchedulerHistory_GotoDateFormShowing(object sender, GotoDateFormEventArgs e)
        {
            using (CustomGotoDateForm form = new CustomGotoDateForm(schedulerHistory.Views, e.Date,
                e.SchedulerViewType))
            {
                form.SetMenuManager(schedulerHistory.MenuManager);
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    schedulerHistory.GoToDate(form.Date, form.TargetView);
                }
                // Marked handled whether or not the user clicks OK, so the built-in dialog never
                // opens.
                e.Handled = true;
            }
        }

        private void schedulerHistory_PopupMenuShowing(object sender, DevExpress.XtraScheduler.PopupMenuShowingEventArgs e)
        {
            try
            {
                if (e.Menu.Id == SchedulerMenuItemId.AllDayAreaMenu)
                {
                    // The all-day area menu is emptied so it shows nothing.
                    e.Menu.Items.Clear();
                    return;
                }

                if (e.Menu.Id == SchedulerMenuItemId.TimeAreaMenu)
                {
                    // Each item is looked up and null-checked before relabelling, so a menu
                    // without that item is skipped without error.
                    var menuItem1 = e.Menu.GetMenuItemById(SchedulerMenuItemId.GotoToday);
                    if (menuItem1 != null)
                    {
                        menuItem1.Caption = "Go to &today";
                    }

                    var menuItem2 = e.Menu.GetMenuItemById(SchedulerMenuItemId.GotoDate);
                    if (menuItem2 != null)
                    {
                        menuItem2.Image = null;
                        menuItem2.Caption = "&Go to date";
                    }

                    var menuItem3 = e.Menu.GetPopupMenuById(SchedulerMenuItemId.TimeScales);
                    if (menuItem3 != null)
                    {
                        menuItem3.Caption = "&Time scales";
                    }

                    var menuItem4 = e.Menu.GetPopupMenuById(SchedulerMenuItemId.TimeScaleHeaders);
                    if (menuItem4 != null)
                    {
                        menuItem4.Caption = "Time scale &captions";
                    }

                    var menuItem5 = e.Menu.GetPopupMenuById(SchedulerMenuItemId.ChangeView);
                    if (menuItem5 != null)
                    {
                        menuItem5.Caption = "Change view to";
                        var viewItem = menuItem5.GetMenuCheckItemById(SchedulerMenuItemId.WeekView);
                        if (viewItem != null)
                        {
                            viewItem.Image = null;
                        }
                        viewItem = menuItem5.GetMenuCheckItemById(SchedulerMenuItemId.TimelineView);
                        if (viewItem != null)
                        {
                            viewItem.Image = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Menu failures are only logged, so the menu still opens.
                Logger.Exception(ex);
            }
        }

        private void schedulerHistory_SelectionChanged(object sender, EventArgs e)
        {
            var appointment = schedulerHistory.SelectedAppointments.FirstOrDefault();
            if (appointment != null)
            {
                // The storage returns the row object behind the appointment, and FindRow locates
                // that same wrapper in the grid.
                var wrapper =
                    schedulerStorage.Appointments.GetObjectRow(appointment) as BackupInfoWrapper;
                gridViewHistory.FocusedRowHandle = gridViewHistory.FindRow(wrapper);
            }
        }

        private void SetIcons()
        {
            btnRestoreDatabase.ImageOptions.Image = Icons.File_Preview.Small();
            btnResoreFilesOrFilegroups.ImageOptions.Image = Icons.Folder_Open.Small();
        }

        private void SetupTimelineRange()
        {
            if (m_history.Count > 0)
            {
                // Pads the visible range by 15 minutes on each side. With an earliest start of
                // 10:00 and a latest end of 18:40 on the same day, the range runs from 09:45 to
                // 18:55. The start and end may come from different backups. An empty list leaves
                // the previous limits unchanged.
                schedulerHistory.LimitInterval.Start = m_history.OrderBy(c => c.BackupInfo.StartDate).First().BackupInfo.StartDate - TimeSpan.FromMinutes(15);
                schedulerHistory.LimitInterval.End = m_history.OrderBy(c => c.BackupInfo.EndDate).Last().BackupInfo.EndDate + TimeSpan.FromMinutes(15);
            }
        }
    }
}
