/*
 * Handles the main window's ribbon buttons, page switches, filter toggles, window lifecycle and
 * log collection by handing work to the activities, schedules, history, statistics and server
 * explorer views. ChangePage detaches every page's event subscriptions before it attaches only
 * those of the chosen page, so each visit leaves one set of handlers. Actions that need a server
 * check the explorer's selection first and show an info message instead of going on. Wizards that
 * close with OK reload the schedules through RefreshJobs. Window geometry and activity filters
 * live in the application settings, which are written on change or close and read back on load or
 * on entering a page.
 */
using DevExpress.XtraCharts;
using SelsaRen.Backup.Shared;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Repository;
using SelsaRen.Common.UI;
using SelsaRen.Common.UI.Controls;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Forms;
using SelsaRen.Backup.UI.Forms.Wizards;
using SelsaRen.Backup.UI.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraGrid.Columns;
using Microsoft.Win32;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Common.UI.Classes;
using SelsaRen.Common.Logging;
using System.IO;
using System.IO.Compression;

namespace SelsaRen.Backup.UI
{
    public partial class MainForm : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        /// <summary>
        /// Restore database from history
        /// </summary>
        private void btnRestoreDatabaseHistory_ItemClick(object sender, ItemClickEventArgs e)
        {
            history.RestoreDatabaseHistory();
        }

        /// <summary>
        /// Restore Filegroups
        /// </summary>
        private void btnRestoreFilegroupsHistory_ItemClick(object sender, ItemClickEventArgs e)
        {
            history.RestoreFilegroupsHistory();
        }

        /// <summary>
        /// Invokes restore object wizard
        /// </summary>
        private void btnRestoreObject_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Checked before the wizard is built; with no selected server the action stops after
            // an info message that names it.
            if (ServerExplorer.SelectedSqlServer == null)
            {
                SelsaRen.Common.UI.Forms.MetroMessage.Info(this, string.Format(Properties.Strings.NoSqlServerToOpenTab, "restore object"));
                return;
            }

            RestoreObjectWizardForm restoreObjectWizardForm = new RestoreObjectWizardForm();
            restoreObjectWizardForm.ServerExplorer = serverExplorer;
            
            // Azure servers are refused before the dialog is shown.
            if (this.serverExplorer.SelectedSqlServer.IsAzure)
            {
                SelsaRen.Common.UI.Forms.MetroMessage.Info(this, Properties.Strings.AzureOperationsNotSupported);
                return;
            }
            
            // Only an OK result reloads schedules; a cancelled wizard leaves the jobs list as it
            // was.
            if (restoreObjectWizardForm.ShowDialog() == DialogResult.OK)
            {
                RefreshJobs();
            }
        }

        /// <summary>
        /// Run schedules
        /// </summary>
        private void btnRunSchedules_ItemClick(object sender, ItemClickEventArgs e)
        {
            schedules.RunSchedules();
        }

        /// <summary>
        /// Shows schedule details
        /// </summary>
        private void btnScheduleDetails_ItemClick(object sender, ItemClickEventArgs e)
        {
            schedules.ShowDetails();
        }

        /// <summary>
        /// Handles Shrink database button click event
        /// </summary>
        private void btnShrinkDatabase_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Same selected-server check as restore object, with the action name in the message.
            if (ServerExplorer.SelectedSqlServer == null)
            {
                SelsaRen.Common.UI.Forms.MetroMessage.Info(this, string.Format(Properties.Strings.NoSqlServerToOpenTab, "shrink database"));
                return;
            }

            // A server whose connection state is disabled or stopped is also rejected, so the
            // shrink wizard opens only for a selected server not in that state.
            if (ServerExplorer.SelectedSqlServer.ConnectionState == Shared.AgentConnectionState.DisabledOrStopped)
            {
                SelsaRen.Common.UI.Forms.MetroMessage.Info(this, Properties.Strings.SQLServerNotRunning);
                return;
            }

            ShrinkDatabaseWizardForm frm = new ShrinkDatabaseWizardForm() {ServerExplorer = serverExplorer};
            if (frm.ShowDialog() == DialogResult.OK)
            {
                RefreshJobs();
            }
        }

        /// <summary>
        /// Show options form
        /// </summary>
        private async void btnTools_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Status bar icons and the server list are refreshed only when the options dialog
            // closes with OK; the handler is async void, so the refresh finishes after the click
            // event has returned.
            OptionsForm frm = new OptionsForm();
            if (frm.ShowDialog() == DialogResult.OK)
            {
                //change status bar icons
                SetStatusBarIcons();

                await this.serverExplorer.RefreshServers();
            }
        }
        
        /// <summary>
        /// changed "Failed" status
        /// </summary>
        private void chActivitiesFailed_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            // ChangePage copies these settings back into the check boxes when the Activities page
            // opens, so the choice survives page switches.
            Settings.Default.FilterFailed = chActivitiesFailed.Checked;
            // RefreshAlerts is started without await, so the handler returns before the list
            // reloads.
            this.activities.RefreshAlerts();
        }

        /// <summary>
        /// changed "Info" status
        /// </summary>
        private void chActivitiesInfo_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            Settings.Default.FilterInfo = chActivitiesInfo.Checked;
            this.activities.RefreshAlerts();
        }

        /// <summary>
        /// changed "Skipped" status
        /// </summary>
        private void chActivitiesSkipped_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            Settings.Default.FilterSkipped = chActivitiesSkipped.Checked;
            this.activities.RefreshAlerts();
        }

        /// <summary>
        /// changed "Succeeded" status
        /// </summary>
        private void chActivitiesSuccess_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            Settings.Default.FilterSuccess = chActivitiesSuccess.Checked;
            this.activities.RefreshAlerts();
        }

        /// <summary>
        /// change context menu 
        /// </summary>
        private void ChangeContextMenu()
        {
            // Reads a non-public static ImageList property of TextEdit by reflection; the
            // collection comes from a static member, so the replacement is made once for the
            // process rather than per editor.
            DevExpress.Utils.ImageCollection images = typeof(DevExpress.XtraEditors.TextEdit).GetProperty("ImageList",
                                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null, null) as ImageCollection;

            // Slots 0 to 5 are overwritten in place, so which command shows which icon depends on
            // the slot order of the built-in menu.
            images.Images[0] = SelsaRen.Common.UI.Icons.CopyLog.Small();
            images.Images[5] = SelsaRen.Common.UI.Icons.CopySnippet.Small();

            images.Images[1] = SelsaRen.Common.UI.Icons.Refresh.Small();
            images.Images[2] = SelsaRen.Common.UI.Icons.ClearLog2.Small();
            images.Images[3] = SelsaRen.Common.UI.Icons.ExportReport.Small();
            images.Images[4] = SelsaRen.Common.UI.Icons.Information.Small();
        }

        /// <summary>
        /// Manages tab selection changed
        /// </summary>
        private async Task ChangePage(RibbonPage page)
        {
            // Every page's subscriptions are removed first. Removing a handler that is not
            // attached does nothing, while adding one twice would attach it twice, so without this
            // step repeated visits would stack duplicate handlers.
            serverExplorer.SelectionChanged -= history.ServerManager_SelectionChanged;
            serverExplorer.SelectionChanged -= statistic.ServerManager_SelectionChanged;
            AlertMonitor.Instance.OnNewAlerts -= activities.AlertMonitor_NewAlerts;
            AlertMonitor.Instance.OnNewAlerts -= schedules.AlertMonitor_NewAlerts;
            DateRangeChanged -= statistic.DateRangeChanged;
            // Progress is shown before any branch runs; the Schedules, History and Statistics
            // branches may throw before HideProgress is reached, so the caller hides progress in
            // its catch blocks.
            ShowProgress("Refreshing...");

            if (page == rpActivities)
            {
                transitionManager.StartTransition(splitContainerControl.Panel2);
                activities.BringToFront();

                AlertMonitor.Instance.OnNewAlerts += activities.AlertMonitor_NewAlerts;
                await activities.RefreshAlerts();

                //set visibility for serverexplorer
                splitContainerControl.PanelVisibility = SplitPanelVisibility.Panel2;

                // Restores the check boxes from the settings that the filter handlers store.
                chActivitiesSuccess.Checked = Settings.Default.FilterSuccess;
                chActivitiesFailed.Checked = Settings.Default.FilterFailed;
                chActivitiesInfo.Checked = Settings.Default.FilterInfo;
                chkActivitiesCanceled.Checked = Settings.Default.FilterCanceled;
                chActivitiesSkipped.Checked = Settings.Default.FilterSkipped;
            }

            else if (page == rpSchedules)
            {
                // With no loaded servers the page cannot open; ribbon_SelectedPageChanging turns
                // this exception into an info message and a cancelled page change.
                if (serverExplorer.LoadedServers.Count == 0)
                {
                    throw new NoSqlServerException(string.Format(Strings.NoSqlServerToOpenTab, "view Schedules tab"));
                }

                transitionManager.StartTransition(splitContainerControl.Panel2);
                this.schedules.BringToFront();

                schedules.ServerExplorer = serverExplorer;
                AlertMonitor.Instance.OnNewAlerts += schedules.AlertMonitor_NewAlerts;
                await schedules.DownloadSchedules();

                //set visibility for serverexplorer
                splitContainerControl.PanelVisibility = SplitPanelVisibility.Panel2;
            }

            else if (page == rpHistory)
            {
                if (serverExplorer.LoadedServers.Count == 0)
                {
                    throw new NoSqlServerException(string.Format(Strings.NoSqlServerToOpenTab, "view History tab"));
                }

                transitionManager.StartTransition(splitContainerControl.Panel2);
                this.history.BringToFront();

                serverExplorer.SelectionChanged += history.ServerManager_SelectionChanged;
                
                // When no database is selected nothing is pushed to history; the view then waits
                // for the next explorer selection through the handler attached above.
                var database = serverExplorer.SelectedDatabase;
                if (database != null)
                {
                    // As a click on the database does: the restores then have it too.
                    history.ServerManager_SelectionChanged(database);
                }

                //set visibility for serverexplorer
                splitContainerControl.PanelVisibility = SplitPanelVisibility.Both;
            }
            else if (page == rpStatistics)
            {
                if (serverExplorer.LoadedServers.Count == 0)
                {
                    throw new NoSqlServerException(string.Format(Strings.NoSqlServerToOpenTab, "view Statistics tab"));
                }

                transitionManager.StartTransition(splitContainerControl.Panel2);
                this.statistic.BringToFront();

                serverExplorer.SelectionChanged += statistic.ServerManager_SelectionChanged;
                DateRangeChanged += statistic.DateRangeChanged;

                // Statistics load for the selected database if there is one, otherwise for the
                // selected server, which may itself be null.
                object obj = null;
                if (serverExplorer.SelectedDatabase != null)
                    obj = serverExplorer.SelectedDatabase;
                else
                    obj = serverExplorer.SelectedSqlServer;

                await statistic.LoadHistory(obj);

                //set visibility for serverexplorer
                splitContainerControl.PanelVisibility = SplitPanelVisibility.Both;

                //max date is today
                repositoryItemDateEdit1.MaxValue = DateTime.Today;
                // Both date pickers are capped at today each time the page opens, so the cap moves
                // forward if the application stays open past midnight.
                repositoryItemDateEdit2.MaxValue = DateTime.Today;
            }
            else if (page == rpHome)
            {
                // oneTime makes the first visit to Home also start a server refresh and copy the
                // ribbon tools into the explorer's context menu; later visits skip both.
                if (oneTime)
                {
                    oneTime = false;
                    RefreshOnStart();
                    MapServerExplorerContextMenu();
                }

                await schedules.GetStatusInfo();

                //start transition
                transitionManager.StartTransition(splitContainerControl.Panel2);
                this.activities.BringToFront();

                AlertMonitor.Instance.OnNewAlerts += activities.AlertMonitor_NewAlerts;
                await activities.RefreshAlerts();

                //set visibility for serverexplorer
                splitContainerControl.PanelVisibility = SplitPanelVisibility.Both;

                // Home ends by reloading the server list, after the activities refresh above.
                await serverExplorer.RefreshServers();
            }

            // Reached only when no branch threw; otherwise the caller hides progress.
            HideProgress();
        }

        /// <summary>
        /// Checks internet connection
        /// </summary>
        private bool CheckForInternetConnection()
        {
            try
            {
                // Send is synchronous, so the UI thread waits for a reply or a timeout. Any
                // exception, such as an address that cannot be resolved, counts as no connection,
                // as does any status other than Success.
                Ping ping = new Ping();
                return ping.Send(Settings.Default.InternetCheckAddress).Status == IPStatus.Success;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Checks for default mail client
        /// </summary>
        private bool CheckMailClient()
        {
            // An empty value name reads the key's default value. The third argument is returned
            // when that value is absent, and Registry.GetValue returns null when the key itself is
            // missing; the check below treats both as empty.
            var emailClientPath =
                Registry.GetValue(
                    @"HKEY_CURRENT_USER\Software\Classes\mailto\shell\open\command",
                    string.Empty, string.Empty);

            var emailClientPathX64 =
                Registry.GetValue(
                    @"HKEY_LOCAL_MACHINE\SOFTWARE\Clients\Mail",
                    string.Empty, string.Empty);

            // A non-empty value in either location is enough to report a mail client.
            if (!string.IsNullOrEmpty((string)emailClientPath) ||
                !string.IsNullOrEmpty((string)emailClientPathX64))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// chengin "canceled" filter
        /// </summary>
        private void chkActivitiesCanceled_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            Settings.Default.FilterCanceled = chkActivitiesCanceled.Checked;
            this.activities.RefreshAlerts();
        }

        /// <summary>
        /// Connect to agent
        /// </summary>
        private async void Connect()
        {
            // Lets pending window messages run before the UI is locked down for the connection
            // attempt.
            Application.DoEvents();

            Cursor = Cursors.WaitCursor;
            ribbon.SelectedPage = m_resourcesTab.ResourcePage;

            //disable pages
            rpHome.Visible = false;
            // All working pages and the main layout are hidden while Start runs, so nothing can be
            // used before the outcome is known.
            rpConfiguration.Visible = false;
            mainLayout.Visible = false;

            rpConnect.Visible = false;
            rpActivities.Visible = false;
            rpSchedules.Visible = false;
            rpStatistics.Visible = false;
            rpHistory.Visible = false;

            //show progress
            barProgress.Visibility = BarItemVisibility.Always;

            //connect
            bool isConnected = await Start();

            //change UI according to the states
            rpHome.Visible = isConnected;
            // Each working page follows the outcome, the connect page is shown only when the
            // connection failed, and the ribbon selects Home or Connect to match.
            rpConfiguration.Visible = isConnected;
            mainLayout.Visible = isConnected;
            rpActivities.Visible = isConnected;
            rpSchedules.Visible = isConnected;
            rpStatistics.Visible = isConnected;
            rpHistory.Visible = isConnected;
            rpConnect.Visible = !isConnected;

            ribbon.SelectedPage = isConnected ? rpHome : rpConnect;

            barProgress.Visibility = BarItemVisibility.Never;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Completes date ranges and refrashes UI if needed
        /// </summary>
        private void dtStatisticsDateRange_EditValueChanged(object sender, EventArgs e)
        {
            if (ServerExplorer.SelectedSqlServer == null)
            {
                SelsaRen.Common.UI.Forms.MetroMessage.Info(this, string.Format(Properties.Strings.NoSqlServerToOpenTab, "statistics"));
                return;
            }

            // EditValue is read as a nullable date; a cleared picker gives null.
            DateTime? startDate = dtStatisticsStartDate.EditValue as DateTime?;
            DateTime? endDate = dtStatisticsEndDate.EditValue as DateTime?;
            // A lifted comparison with a null side is false, so a missing date skips this check
            // and is passed on as null. With a start on the 10th and an end on the 5th, the end is
            // reset to the 10th instead of raising a range change.
            if (endDate < startDate)
            {
                SelsaRen.Common.UI.Forms.MetroMessage.Info(this, string.Format(Properties.Strings.EndDateEarierThanStart));
                dtStatisticsEndDate.EditValue = startDate;
            }
            else
            {
                OnDateRangeChanged(startDate, endDate);
            }
        }

        /// <summary>
        /// Hides progress bar
        /// </summary>
        private void HideProgress()
        {
            //hide progress, ready to work
            barProgress.Visibility = BarItemVisibility.Never;
            lblStatus.Caption = "Ready";
        }

        /// <summary>
        /// Saves window state when closing it
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The state is saved as it is, but when the window is maximized or minimized the
            // bounds come from RestoreBounds, so the saved location and size are those of the
            // normal window.
            Settings.Default.State = WindowState;
            if (WindowState == FormWindowState.Normal)
            {
                Settings.Default.Location = Location;
                Settings.Default.Size = Size;
            }
            else
            {
                Settings.Default.Location = RestoreBounds.Location;
                Settings.Default.Size = RestoreBounds.Size;
            }
            Settings.Save(false);
        }

        /// <summary>
        /// Show help
        /// </summary>
        private void MainForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // Help is opened with a null argument, so no specific topic is passed.
            HelperRunner.ShowHelp(null);
        }

        /// <summary>
        /// Form load
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // A zero width or height means no geometry has been saved yet, and the designer's
            // defaults stay.
            if (Settings.Default.Size.Width != 0 && Settings.Default.Size.Height != 0)
            {
                WindowState = Settings.Default.State;
                // A saved minimized state opens as Normal so the window does not start hidden.
                if (WindowState == FormWindowState.Minimized)
                    WindowState = FormWindowState.Normal;
                Location = Settings.Default.Location;
                Size = Settings.Default.Size;
            }

            SetStatusBarIcons();

            //change default context menu
            ChangeContextMenu();

            //add ALT key filter
            Application.AddMessageFilter(new AltKeyFilter());
        }

        /// <summary>
        /// Runs after the form first appears: hides the form icon, sets the window's button icon
        /// with a window message, then starts the connection.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            ShowIcon = false;

            //change icon for button (user32 exists only on Windows; elsewhere the start goes on without it)
            try
            {
                SendMessage(Process.GetCurrentProcess().MainWindowHandle, 0x80, 0, Resources.backup_16.Handle);
            }
            catch (DllNotFoundException) { }

            // Connect is async void, so this handler returns while the connection is still being
            // made.
            Connect();
        }

        /// <summary>
        /// Syncs tools between content explorer's context menu and ribbon menu
        /// </summary>
        private void MapServerExplorerContextMenu()
        {
            // Each pair links an explorer context-menu item to its ribbon button.
            PopupMenuMapper.MapContextMenu(ServerExplorer.PopupMenu,
                new Dictionary<BarItem, BarItem>
                {
                    {serverExplorer.BtnBackup, btnBackup},
                    {serverExplorer.BtnRestore, btnRestore},
                    {serverExplorer.BtnRestoreObject, btnRestoreObject},
                    {serverExplorer.BtnLogShipping, btnLogShipping},
                    {serverExplorer.BtnShrink, btnShrinkDatabase},
                    {serverExplorer.BtnCleanup, btnCleanup},
                    {serverExplorer.BtnReorganizeIndex, btnReorganizeIndex},
                    {serverExplorer.BtnRebuildIndex, btnRebuildIndex},
                     {serverExplorer.BtnExecuteTSQL, btnExecuteTSQL}
                }, true);
        }

        /// <summary>
        /// Refrash jobs
        /// </summary>
        private async void RefreshJobs()
        {
            await Task.Run(() =>
           {
               return;
           });

            // The wait cursor is shown only while the schedules download runs.
            Cursor.Current = Cursors.WaitCursor;

            await schedules.DownloadSchedules();

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Refresh server explorer
        /// </summary>
        private async void RefreshOnStart()
        {
            await serverExplorer.RefreshServers();
        }

        /// <summary>
        /// Change tab
        /// </summary>
        private async void ribbon_SelectedPageChanging(object sender, RibbonPageChangingEventArgs e)
        {
            // finish previous tab transition
            if (transitionManager.IsTransition)
            {
                // A transition still running from the previous switch is ended before ChangePage
                // starts a new one.
                transitionManager.EndTransition();
            }

            // The finally block below ends the transition on every path, including failures.
            try
            {
                // change tab
                await ChangePage(e.Page);
            }
            catch (NoSqlServerException ex)
            {
                // Missing servers cancel the switch, so the ribbon stays on the current page.
                HideProgress();
                SelsaRen.Common.UI.Forms.MetroMessage.Info(this, ex.Message);

                e.Cancel = true;
            }
            catch (Exception ex)
            {
                // Any other failure is logged and shown, but the switch itself is not cancelled.
                HideProgress();
                Common.Logging.Logger.Exception(ex);
                SelsaRen.Common.UI.Forms.MetroMessage.Exception(this, ex);
            }
            finally
            {
                // finish loading new page with transition effect
                transitionManager.EndTransition();
            }
        }

        /// <summary>
        /// Schedules changed
        /// </summary>
        private void schedules_StatusChanged(int schedules, int running, int succeded, int failed, int canceled)
        {
            // Only the total schedule count is shown; the running, succeeded, failed and canceled
            // counts are not used. Inside this method the parameter hides the schedules field.
            statusSchedules.Caption = $"Schedules: {schedules}";
            statusSchedules.Visibility = BarItemVisibility.Always;
        }

        /// <summary>
        /// Send logs handling
        /// </summary>
        private void SendLogsClicked()
        {
            // The send form opens only when the ping check succeeds; otherwise an info message
            // says there is no internet connection.
            if (this.CheckForInternetConnection())
            {
                try
                {
                    // collect all logs and attach them in ZIP folder.
                    using (SendLogsForm form = new SendLogsForm(null, null))
                    {
                        // The form calls back into OnCollectAdditionalLogs to get the agent log
                        // files; the using block disposes the form when the dialog closes.
                        form.OnCollectAdditionalLogs += this.OnCollectAdditionalLogs;
                        form.Text = SelsaRen.Backup.UI.Properties.Strings.SendLogsForm_Caption;
                        form.ShowDialog(this);
                    }
                }
                catch (Exception ex)
                {
                    // Failures while the form is open are logged and reported to the user rather
                    // than propagated.
                    Common.Logging.Logger.Exception(ex);
                    SelsaRen.Common.UI.Forms.MetroMessage.Exception(this, ex);
                }
            }
            else
            {
                SelsaRen.Common.UI.Forms.MetroMessage.Info(this, SelsaRen.Backup.UI.Properties.Strings.NoInternetConnection);
            }
        }

        /// <summary>
        /// Collects additional agent logs
        /// </summary>
        private List<string> OnCollectAdditionalLogs(IProgressInfo arg)
        {
            // Packs the agent's Log folder into a zip inside a new temp folder and returns the
            // full paths of the files there, or an empty list when the user chooses to send
            // oversized logs by hand.
            List<string> files = new List<string>();

            // create temp folder for logs files
            const long MAX_LOG_LENGTH = 5 * 1024 * 1024;
            // MAX_LOG_LENGTH works out to 5 * 1024 * 1024 = 5,242,880 bytes.
            string tempPath;
            long logSize = 0;

            // New GUID names are drawn until one does not exist on disk, so the folder is always
            // new and empty.
            do
            {
                tempPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            } while (Directory.Exists(tempPath));

            Directory.CreateDirectory(tempPath);

            // If the application log folder cannot be created, the user only gets a warning;
            // collection goes on with the agent logs.
            if (!Directory.Exists(Logger.LogFolder))
            {
                try
                {
                    Directory.CreateDirectory(Logger.LogFolder);
                }
                catch (Exception)
                {
                    MetroMessage.Warning(this, Strings.NoLogFolder, MessageBoxButtons.OK);
                }
            }

            // agentLogs and path are fields, so their values remain after this method returns.
            agentLogs = $"{Utils.AgentFolder}\\{"Log"}";

            ZipFile.CreateFromDirectory(agentLogs, Path.Combine(tempPath, "SelsaRenBackupAgentLogs.zip"));

            // The temp folder holds only the new zip, so logSize ends up as the zip's size.
            path = Directory.GetFiles(tempPath);

            foreach (var file in path)
            {
                logSize += new FileInfo(file).Length;

                files.Add(new FileInfo(file).FullName);
            }

            // An empty archive produces a warning and, on OK, opens the log folder, but the
            // zero-length zip path is still returned.
            if (logSize == 0)
            {
                if (MetroMessage.Warning(this, String.Format(Strings.ZipLogFileIsNull, Logger.LogFolder, agentLogs, "bugs@example.com"),
                        MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    try
                    {
                        Process.Start(Logger.LogFolder);
                    }
                    catch (Exception e)
                    {
                        MetroMessage.Warning(this, e.Message, MessageBoxButtons.OK);
                    }
                }
            }
            else if (logSize >= MAX_LOG_LENGTH)
            {
                // An archive of 5,242,880 bytes or more asks the user to send logs by hand. On OK
                // the folder is opened and an empty list replaces the files, so nothing is
                // attached; Cancel keeps the zip. For a 6 MB zip confirmed with OK, the result is
                // empty.
                if (MetroMessage.Warning(this,
                        String.Format(Strings.FileIsLarger,
                            Logger.LogFolder, agentLogs, "bugs@example.com"),
                        MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    Process.Start(Logger.LogFolder);
                    files = new List<string>();
                }
            }

            return files;
        }

        /// <summary>
        /// Updates server and database counts
        /// </summary>
        private void ServerExplorerChanged(List<SqlServerInfo> servers)
        {
            // Servers whose Databases list is null add nothing, and an empty server list gives
            // zero; for servers with 3, 4 and null databases the caption shows 7.
            statusServers.Caption = $"Servers: {servers.Count}";
            statusDatabases.Caption =
                $"Databases: {servers.Where(p => p.Databases != null).Select(i => i.Databases.Count).Sum()}";
        }
    }
}
