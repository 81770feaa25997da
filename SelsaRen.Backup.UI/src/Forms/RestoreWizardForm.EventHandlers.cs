/*
 * Handles the restore wizard's user actions: choosing a server, switching wizard pages, editing
 * the lists of folder-scan patterns and specific backup files, and turning the finished settings
 * into a job. The three output handlers follow the same sequence: ValidateData must pass, then
 * UpdateData fills m_jobInfo. Only then is the job run in an execution dialog, written out as
 * command-line arguments for a batch file, or written out as a T-SQL script. The chosen server is
 * kept in m_serverInfo, which the grid add and edit handlers and the script generator read, so
 * those actions need a server selected first. m_patterns backs the folder-scan grid and also
 * supplies the file paths written to the batch command line.
 */
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Extensions;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SelsaRen.Backup.UI.Enums;
using SelsaRen.Backup.UI.Properties;
using Microsoft.Win32;
using SelsaRen.Common;
using System.IO;
using System.Reflection;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Common.Db;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI.Forms;
using File = System.IO.File;
using System.Text;

namespace SelsaRen.Backup.UI.Forms
{
    public partial class RestoreWizardForm : XtraForm
    {
        /// <summary>
        /// Runs the restore at once. The wizard state is validated and copied into m_jobInfo first,
        /// so the execution dialog receives the current settings as a list holding one job. The
        /// wizard is marked OK and the server tree is reloaded only when the execution dialog
        /// itself returns OK. A failed validation or a cancelled run leaves the wizard open.
        /// </summary>
        private async void btnOk_Click(object sender, EventArgs e)
        {
            if (ValidateData())
            {
                UpdateData();
                TaskExcutionForm taskExecForm = new TaskExcutionForm(new List<JobInfo> { m_jobInfo }, false);
                if (taskExecForm.ShowDialog() == DialogResult.OK)
                {
                    // DialogResult is set before the refresh, so the caller sees OK even while the
                    // server list is still reloading.
                    this.DialogResult = DialogResult.OK;
                    // Refresh the Server explorer
                    await ServerExplorer.RefreshServers();
                }
            }
        }

        /// <summary>
        /// Maps each navigation element to its page in the frame. An element that matches no branch
        /// leaves the current page unchanged.
        /// </summary>
        private void navigation_SelectedElementChanged(object sender,
            DevExpress.XtraBars.Navigation.SelectedElementChangedEventArgs e)
        {
            if (e.Element == itemRestore)
            {
                navigationFrame.SelectedPage = pageRestore;
            }
            else if (e.Element == itemAdvanced)
            {
                navigationFrame.SelectedPage = pageAdvanced;
            }
            else if (e.Element == itemNotification)
            {
                navigationFrame.SelectedPage = pageNotification;
            }
        }

        /// <summary>
        /// Configures the folder-scan grid as a pattern-and-subfolder list bound to m_patterns, so
        /// entries added to that list or changed in it appear after RefreshDataSource. The handlers
        /// are attached with +=, so each call to this method adds another subscription, and each
        /// click then runs the handlers once per subscription.
        /// </summary>
        private void InitFolderScanGrid()
        {
            folderScanDestinationGrid.InitGrid(DestinationGridType.PatternAndSubfolders);
            folderScanDestinationGrid.SetDataSource(m_patterns);
            folderScanDestinationGrid.AddClicked += FolderScanDestinationGrid_AddClicked;
            folderScanDestinationGrid.EditClicked += FolderScanDestinationGrid_EditClicked;
        }

        /// <summary>
        /// Adds one folder-scan pattern from a location picked in a file browser for the selected
        /// server.
        /// </summary>
        private void FolderScanDestinationGrid_AddClicked(object sender, EventArgs e)
        {
            // The browser needs the server address, so without a selected server the user only
            // gets an info message.
            if (m_serverInfo == null)
            {
                MetroMessage.Info(this, Strings.ServerInstanceIsNotProvided);
                return;
            }

            FilesAndFoldersBrowserForm browserForm = new FilesAndFoldersBrowserForm(m_serverInfo.Address, ExplorerType.FilesAndFolders);
            if (browserForm.ShowDialog() == DialogResult.OK)
            {
                // A new entry starts as all files in the chosen folder only: filename pattern *
                // with subfolder search off.
                FolderScanPatternWrapper newPattern = new FolderScanPatternWrapper()
                {
                    Path = browserForm.SelectedLocation,
                    FilenamePattern = "*",
                    SearchSubfolders = false
                };
                // The grid is bound to the m_patterns list itself, so it must be refreshed after
                // the append to show the new row.
                m_patterns.Add(newPattern);
                folderScanDestinationGrid.RefreshDataSource();
            }
        }

        /// <summary>
        /// Lets the user choose a new folder for the first checked pattern row. With no checked
        /// row, nothing happens.
        /// </summary>
        private void FolderScanDestinationGrid_EditClicked(object sender, EventArgs e)
        {
            if (m_serverInfo == null)
            {
                MetroMessage.Info(this, Strings.ServerInstanceIsNotProvided);
                return;
            }

            var patternToEdit = folderScanDestinationGrid.GridViewHelper.GetCheckedRowsObjects<FolderScanPatternWrapper>()
                .FirstOrDefault();
            if (patternToEdit != null)
            {
                // The list entry is found by comparing Path, so if two patterns share a path, the
                // first one in m_patterns is the one changed.
                var editedPattern =
                    m_patterns.Where(i => i.Path == patternToEdit.Path).FirstOrDefault();

                FilesAndFoldersBrowserForm fileAndFolderBrowserForm =
                    new FilesAndFoldersBrowserForm(m_serverInfo.Address, ExplorerType.FilesAndFolders);
                // Preselecting the current path opens the browser at the existing location.
                fileAndFolderBrowserForm.SelectedLocation = editedPattern.Path;
                if (fileAndFolderBrowserForm.ShowDialog() == DialogResult.OK)
                {
                    // Only the path is replaced. The entry's filename pattern and subfolder
                    // setting stay as they were.
                    editedPattern.Path = fileAndFolderBrowserForm.SelectedLocation;
                    folderScanDestinationGrid.RefreshDataSource();
                }
            }
        }

        /// <summary>
        /// Shared by the restore-source radio buttons. A checked folder-scan button shows the
        /// folder-scan page, and any other state shows the specific-backup-files page.
        /// </summary>
        private void rbRestoreFrom_CheckedChanged(object sender, EventArgs e)
        {
            navigationRestoreFrom.SelectedPage = rbFolderScan.Checked ? pageFolderScan : pageSpecificBackupFiles;
        }

        /// <summary>
        /// Records the chosen instance by matching its full address against the servers already
        /// loaded in the explorer, then updates the wizard for that server and sets the schedule's
        /// instance name. A selection that is not a SqlInstanceAddress, such as an empty one, is
        /// ignored. Exceptions are logged in full and shown as a warning instead of being passed
        /// on.
        /// </summary>
        private void cmbSqlServers_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var serverAddress = cmbSqlServer.SelectedItem as SqlInstanceAddress;
                if (serverAddress != null)
                {
                    this.Cursor = Cursors.WaitCursor;

                    //Store the information of the selected Server (for use on the various tabs)
                    m_serverInfo = (from i in ServerExplorer.LoadedServers
                                    where i.Address.FullAddress == serverAddress.FullAddress
                                    select i).FirstOrDefault();

                    //Avoid managing Azure servers with SelsaRen Backup
                    if (m_serverInfo.IsAzure)
                    {
                        // An Azure server is rejected and the wizard returns to having no server:
                        // the selection is cleared, m_serverInfo is set to null and the database
                        // list is emptied, so later handlers treat the server as not chosen. If
                        // clearing the selection raises this handler again, the type check above
                        // makes that call do nothing.
                        MetroMessage.Info(this, Strings.AzureOperationsNotSupported);
                        this.Cursor = Cursors.Default;
                        cmbSqlServer.SelectedIndex = -1;
                        m_serverInfo = null;
                        cmbDatabase.Properties.Items.Clear();
                        cmbDatabase.SelectedIndex = -1;
                        return;
                    }

                    this.Cursor = Cursors.Default;

                    // Runs only for a server that is not on Azure, after m_serverInfo already
                    // holds the new server.
                    SetWizardNewServerSelected();

                    // The schedule control gets the instance as text taken from the full address.
                    schedule.InstanceName = serverAddress.FullAddress.ToString();
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                MetroMessage.Warning(this, ex.Message, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Builds a command line for the console executable from the validated job and passes it to
        /// the save-as-batch dialog. Each option is written as /name:value followed by AddSpace, in
        /// a fixed order: command, server, restore type, backup file paths, database, optional
        /// flags, file folders, notifications, then schedule. Any setting the command line cannot
        /// express ends the export with a warning, and nothing is saved. For example, a folder-scan
        /// restore of database Sales on instance SQL01 with kill-connections checked begins
        /// /cmd:restore /server:SQL01 /restoretype:LatestFull, followed by the paths,
        /// /databases:Sales and /killconn.
        /// </summary>
        private void btnBatch_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (ValidateData())
                {
                    UpdateData();

                    StringBuilder batch = new StringBuilder();
                    RestoreCommand cmd = new RestoreCommand();
                    // cmd is the command object that UpdateData placed in m_jobInfo. The cast
                    // throws if the job holds another command type, and the catch then shows that
                    // as a warning.
                    cmd = (RestoreCommand)m_jobInfo.Command;

                    batch.Append("/cmd:restore");
                    AddSpace(batch);

                    batch.Append("/server:");
                    batch.Append(m_jobInfo.InstanceAddress.InstanceName);
                    AddSpace(batch);

                    // Each supported PatternRestoreType maps to one /restoretype keyword. Any
                    // other type stops the export with a warning before anything is saved.
                    if (cmd.RestoreType == PatternRestoreType.FolderScan)
                    {
                        batch.Append("/restoretype:LatestFull");
                        AddSpace(batch);
                    }
                    else if (cmd.RestoreType == PatternRestoreType.DiffFull)
                    {
                        batch.Append("/restoretype:latestfulldiff ");
                        AddSpace(batch);
                    }
                    else if (cmd.RestoreType == PatternRestoreType.LogDiffFull)
                    {
                        batch.Append("/restoretype:latestfulldifftlog");
                        AddSpace(batch);
                    }
                    else
                    {
                        MetroMessage.Warning(this, "Backup type not supported", MessageBoxButtons.OK);
                        return;
                    }

                    // Each entry of m_patterns contributes only its Path, followed by a separator.
                    // Filename patterns and subfolder flags are not written. An empty list leaves
                    // the option with no value.
                    batch.Append("/specificbackupfiles:");
                    foreach (FolderScanPatternWrapper pattern in m_patterns)
                    {
                        batch.Append(pattern.Path);
                        AddSpace(batch);
                    }

                    batch.Append("/databases:");
                    batch.Append(cmd.Database);
                    AddSpace(batch);

                    // Unsupported options are checked while the string is being built, so a
                    // warning can come after part of the text exists. Returning throws that
                    // partial text away, and no dialog opens.
                    if (cmd.NetworkResilience != null)
                    {
                        MetroMessage.Warning(this, "Network resilience is not supported", MessageBoxButtons.OK);
                        return;
                    }

                    // These flags come from the check boxes rather than from cmd, so they follow
                    // the current UI state.
                    if (chkKillConnections.Checked)
                    {
                        batch.Append("/killconn");
                        AddSpace(batch);
                    }

                    if (chkOverwriteExistinDatabase.Checked)
                    {
                        batch.Append("/overwrite");
                        AddSpace(batch);
                    }

                    if (chkDropDatabaseAfterRestore.Checked)
                    {
                        MetroMessage.Warning(this, "Drop database after restore is not supported",
                            MessageBoxButtons.OK);
                        return;
                    }

                    if (checkEditScript.Checked)
                    {
                        MetroMessage.Warning(this, "Run script after restore is not supported", MessageBoxButtons.OK);
                        return;
                    }

                    // Both folders come from cmd.DataFolders and are written only when the
                    // custom-location box is checked.
                    if (chkCustomLocationForDataAndLogFiles.Checked)
                    {
                        batch.Append("/datafilesfolder:");
                        batch.Append(cmd.DataFolders.DataFolder);
                        AddSpace(batch);

                        batch.Append("/logfilesfolder:");
                        batch.Append(cmd.DataFolders.LogFolder);
                        AddSpace(batch);
                    }

                    // The DBCC control is read directly. Any DBCC settings present stop the
                    // export.
                    if (dbccCheck.DBCCInfo != null)
                    {
                        MetroMessage.Warning(this, "DBBC check is not supported", MessageBoxButtons.OK);
                        return;
                    }

                    // Notifications are exported only when the event set contains both Failure and
                    // Success. A set missing either one stops the export. The value is written as
                    // an events: part and an emails: part, each a comma-joined list. For example,
                    // NotifyOn holding Success and Failure gives events:Success,Failure in
                    // NotifyOn's own order, and two recipients give emails: followed by both
                    // joined with a comma.
                    if (m_jobInfo.Notification != null)
                    {
                        if (!m_jobInfo.Notification.NotifyOn.Contains(NotifyEvents.Failure) ||
                            !m_jobInfo.Notification.NotifyOn.Contains(NotifyEvents.Success))
                        {
                            MetroMessage.Warning(this, "Only notifications for success and failure are supported",
                                MessageBoxButtons.OK);
                            return;
                        }

                        batch.Append("/notifyevents:");
                        AddSpace(batch);

                        batch.Append("events:");
                        string events = "";
                        foreach (NotifyEvents notifyEvent in m_jobInfo.Notification.NotifyOn)
                        {
                            events = events + notifyEvent + ",";
                        }

                        // TrimEnd removes the comma the loop leaves after the last item. An empty
                        // list leaves an empty value.
                        events = events.TrimEnd(',');
                        batch.Append(events);
                        AddSpace(batch);

                        batch.Append("emails:");
                        string emails = "";
                        // Addresses are joined the same way as events, with no escaping, so a
                        // comma inside an address would split it.
                        foreach (string email in m_jobInfo.Notification.NotifyEmails)
                        {
                            emails = emails + email + ",";
                        }

                        emails = emails.TrimEnd(',');
                        batch.Append(emails);
                        AddSpace(batch);
                    }

                    // The branch is chosen by the simple name of the schedule's runtime type. A
                    // type with any other name matches no branch, and only /scheduler: is written.
                    if (m_jobInfo.Schedule != null)
                    {
                        batch.Append("/scheduler:");

                        //OneTimeSchedule                        
                        if (m_jobInfo.Schedule.GetType().Name.Equals("OneTimeSchedule"))
                        {
                            // A one-time schedule writes each part of OccursOn as a separate
                            // number without zero padding. For example, 5 March at 14:07:09 gives
                            // dd:5 mm:3, then the year, then hh:14 mm:7 ss:9. The label mm: is
                            // written for both month and minute.
                            OneTimeSchedule onceSchedule = (OneTimeSchedule)m_jobInfo.Schedule;
                            batch.Append("once");
                            AddSpace(batch);

                            batch.Append("dd:");
                            batch.Append(onceSchedule.OccursOn.Day);
                            AddSpace(batch);

                            batch.Append("mm:");
                            batch.Append(onceSchedule.OccursOn.Month);
                            AddSpace(batch);

                            batch.Append("yyyy:");
                            batch.Append(onceSchedule.OccursOn.Year);
                            AddSpace(batch);

                            batch.Append("hh:");
                            batch.Append(onceSchedule.OccursOn.Hour);
                            AddSpace(batch);

                            batch.Append("mm:");
                            batch.Append(onceSchedule.OccursOn.Minute);
                            AddSpace(batch);

                            batch.Append("ss:");
                            batch.Append(onceSchedule.OccursOn.Second);
                            AddSpace(batch);

                            batch.Append("Description:");
                            batch.Append(onceSchedule.Description);
                            AddSpace(batch);
                        }

                        //DailySchedule
                        else if (m_jobInfo.Schedule.GetType().Name.Equals("DailySchedule"))
                        {
                            // Daily: the interval in days, then the occurrence word, then either
                            // the single run time or the repeat interval with its start and end
                            // times, and finally the description.
                            DailySchedule dailySchedule = (DailySchedule)m_jobInfo.Schedule;
                            batch.Append("daily");
                            AddSpace(batch);

                            batch.Append("every:");
                            batch.Append(dailySchedule.EveryCountDays);
                            AddSpace(batch);

                            // A Type that is neither Once nor Every writes no word, but the
                            // separator after it is still added.
                            if (dailySchedule.DailyOccurance.Type == DailyOccuranceType.Once)
                            {
                                batch.Append("once");
                            }
                            else if (dailySchedule.DailyOccurance.Type == DailyOccuranceType.Every)
                            {
                                batch.Append("every");
                            }

                            AddSpace(batch);

                            // The time block is chosen by whether OnceAt is null, not by Type. In
                            // the repeat branch, hh: and mm: hold the interval: an EveryCountTime
                            // of 2 hours 30 minutes gives hh:2 mm:30. The labels starting with s
                            // hold the start time, and those starting with e hold the end time.
                            if (dailySchedule.DailyOccurance.OnceAt != null)
                            {
                                batch.Append("hh:");
                                batch.Append(dailySchedule.DailyOccurance.OnceAt.Hour);
                                AddSpace(batch);

                                batch.Append("mm:");
                                batch.Append(dailySchedule.DailyOccurance.OnceAt.Minute);
                                AddSpace(batch);

                                batch.Append("ss:");
                                batch.Append(dailySchedule.DailyOccurance.OnceAt.Second);
                                AddSpace(batch);
                            }
                            else
                            {
                                batch.Append("hh:");
                                batch.Append(dailySchedule.DailyOccurance.EveryCountTime.Hour);
                                AddSpace(batch);

                                batch.Append("mm:");
                                batch.Append(dailySchedule.DailyOccurance.EveryCountTime.Minute);
                                AddSpace(batch);

                                batch.Append("shh:");
                                batch.Append(dailySchedule.DailyOccurance.StartAtTime.Hour);
                                AddSpace(batch);

                                batch.Append("smm:");
                                batch.Append(dailySchedule.DailyOccurance.StartAtTime.Minute);
                                AddSpace(batch);

                                batch.Append("sss:");
                                batch.Append(dailySchedule.DailyOccurance.StartAtTime.Second);
                                AddSpace(batch);

                                batch.Append("ehh:");
                                batch.Append(dailySchedule.DailyOccurance.EndAtTime.Hour);
                                AddSpace(batch);

                                batch.Append("emm:");
                                batch.Append(dailySchedule.DailyOccurance.EndAtTime.Minute);
                                AddSpace(batch);

                                batch.Append("ess:");
                                batch.Append(dailySchedule.DailyOccurance.EndAtTime.Second);
                                AddSpace(batch);
                            }

                            batch.Append("Description:");
                            batch.Append(dailySchedule.Description);
                            AddSpace(batch);
                        }

                        //WeeklySchedule
                        else if (m_jobInfo.Schedule.GetType().Name.Equals("WeeklySchedule"))
                        {
                            // Weekly uses the daily layout with a wd: list of weekdays inserted
                            // after the interval in weeks.
                            WeeklySchedule weeklySchedule = (WeeklySchedule)m_jobInfo.Schedule;
                            batch.Append("weekly");
                            AddSpace(batch);

                            batch.Append("every:");
                            batch.Append(weeklySchedule.EveryCountWeeks);
                            AddSpace(batch);

                            batch.Append("wd:");
                            // The day set is turned into text, then every | becomes a comma and
                            // spaces are removed. Text such as Monday, Wednesday becomes
                            // Monday,Wednesday.
                            string days = weeklySchedule.EveryWeekOnDays.ToString().Replace('|', ',');
                            days = days.Replace(" ", "");
                            batch.Append(days);
                            AddSpace(batch);

                            if (weeklySchedule.DailyOccurance.Type == DailyOccuranceType.Once)
                            {
                                batch.Append("once");
                            }
                            else if (weeklySchedule.DailyOccurance.Type == DailyOccuranceType.Every)
                            {
                                batch.Append("every");
                            }

                            AddSpace(batch);

                            // Same choice as in the daily case: a non-null OnceAt writes one time,
                            // and otherwise the interval and start and end times are written.
                            if (weeklySchedule.DailyOccurance.OnceAt != null)
                            {
                                batch.Append("hh:");
                                batch.Append(weeklySchedule.DailyOccurance.OnceAt.Hour);
                                AddSpace(batch);

                                batch.Append("mm:");
                                batch.Append(weeklySchedule.DailyOccurance.OnceAt.Minute);
                                AddSpace(batch);

                                batch.Append("ss:");
                                batch.Append(weeklySchedule.DailyOccurance.OnceAt.Second);
                                AddSpace(batch);
                            }
                            else
                            {
                                batch.Append("hh:");
                                batch.Append(weeklySchedule.DailyOccurance.EveryCountTime.Hour);
                                AddSpace(batch);

                                batch.Append("mm:");
                                batch.Append(weeklySchedule.DailyOccurance.EveryCountTime.Minute);
                                AddSpace(batch);

                                batch.Append("shh:");
                                batch.Append(weeklySchedule.DailyOccurance.StartAtTime.Hour);
                                AddSpace(batch);

                                batch.Append("smm:");
                                batch.Append(weeklySchedule.DailyOccurance.StartAtTime.Minute);
                                AddSpace(batch);

                                batch.Append("sss:");
                                batch.Append(weeklySchedule.DailyOccurance.StartAtTime.Second);
                                AddSpace(batch);

                                batch.Append("ehh:");
                                batch.Append(weeklySchedule.DailyOccurance.EndAtTime.Hour);
                                AddSpace(batch);

                                batch.Append("emm:");
                                batch.Append(weeklySchedule.DailyOccurance.EndAtTime.Minute);
                                AddSpace(batch);

                                batch.Append("ess:");
                                batch.Append(weeklySchedule.DailyOccurance.EndAtTime.Second);
                                AddSpace(batch);
                            }

                            batch.Append("Description:");
                            batch.Append(weeklySchedule.Description);
                            AddSpace(batch);
                        }
                        //Monthly
                        else if (m_jobInfo.Schedule.GetType().Name.Equals("MonthlySchedule"))
                        {
                            // Monthly writes the month interval, then a day of the month, a week
                            // segment with a weekday, or both, each only when set, then the shared
                            // time block.
                            MonthlySchedule monthlySchedule = (MonthlySchedule)m_jobInfo.Schedule;
                            batch.Append("monthly");
                            AddSpace(batch);

                            batch.Append("every:");
                            batch.Append(monthlySchedule.EveryCountMonths);
                            AddSpace(batch);

                            // A zero OnMonthDay writes no onday: part. A value of 15 writes
                            // onday:15.
                            if (monthlySchedule.OnMonthDay != 0)
                            {
                                batch.Append("onday:");
                                batch.Append(monthlySchedule.OnMonthDay);
                                AddSpace(batch);
                            }

                            // The segment is written only when it differs from the enum's default
                            // value, as on: followed by the segment and the weekday joined by a
                            // comma, each in its ToString form.
                            if (monthlySchedule.OnMonthSegment != default(MonthlySegment))
                            {
                                batch.Append("on:");
                                batch.Append(monthlySchedule.OnMonthSegment);
                                batch.Append(",");
                                batch.Append(monthlySchedule.OnMonthWeekDay);
                                AddSpace(batch);
                            }

                            if (monthlySchedule.DailyOccurance.Type == DailyOccuranceType.Once)
                            {
                                batch.Append("once");
                            }
                            else if (monthlySchedule.DailyOccurance.Type == DailyOccuranceType.Every)
                            {
                                batch.Append("every");
                            }

                            AddSpace(batch);

                            // This time block has the same layout and labels as the daily and
                            // weekly cases.
                            if (monthlySchedule.DailyOccurance.OnceAt != null)
                            {
                                batch.Append("hh:");
                                batch.Append(monthlySchedule.DailyOccurance.OnceAt.Hour);
                                AddSpace(batch);

                                batch.Append("mm:");
                                batch.Append(monthlySchedule.DailyOccurance.OnceAt.Minute);
                                AddSpace(batch);

                                batch.Append("ss:");
                                batch.Append(monthlySchedule.DailyOccurance.OnceAt.Second);
                                AddSpace(batch);
                            }
                            else
                            {
                                batch.Append("hh:");
                                batch.Append(monthlySchedule.DailyOccurance.EveryCountTime.Hour);
                                AddSpace(batch);

                                batch.Append("mm:");
                                batch.Append(monthlySchedule.DailyOccurance.EveryCountTime.Minute);
                                AddSpace(batch);

                                batch.Append("shh:");
                                batch.Append(monthlySchedule.DailyOccurance.StartAtTime.Hour);
                                AddSpace(batch);

                                batch.Append("smm:");
                                batch.Append(monthlySchedule.DailyOccurance.StartAtTime.Minute);
                                AddSpace(batch);

                                batch.Append("sss:");
                                batch.Append(monthlySchedule.DailyOccurance.StartAtTime.Second);
                                AddSpace(batch);

                                batch.Append("ehh:");
                                batch.Append(monthlySchedule.DailyOccurance.EndAtTime.Hour);
                                AddSpace(batch);

                                batch.Append("emm:");
                                batch.Append(monthlySchedule.DailyOccurance.EndAtTime.Minute);
                                AddSpace(batch);

                                batch.Append("ess:");
                                batch.Append(monthlySchedule.DailyOccurance.EndAtTime.Second);
                                AddSpace(batch);
                            }

                            batch.Append("Description:");
                            batch.Append(monthlySchedule.Description);
                            AddSpace(batch);
                        }
                    }

                    // The command text goes to the save dialog together with the path of the
                    // console executable next to the running program and a default folder under
                    // the user's Documents folder.
                    string command = batch.ToString();
                    string batchFile = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location),
                        "SelsaRenBackup.com");

                    string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                        "SelsaRen\\SelsaRen Defrag");
                    SaveAsBatchForm saveAsBatchForm = new SaveAsBatchForm(batchFile, command, folder);
                    saveAsBatchForm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged here, while the server-selection handler logs the
                // whole exception.
                Logger.Error(ex.Message);
                MetroMessage.Warning(this, ex.Message, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Produces a T-SQL script for the restore and shows it in a viewer that receives a session
        /// on master built from the agent's login. The file gets a header, then the restore
        /// statement, then the optional DBCC, drop-database and user-script sections, in that
        /// order. The wait form opened here is closed on success just before the viewer is shown,
        /// and in the catch on failure.
        /// </summary>
        private void btnScript_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (ValidateData())
                {
                    UpdateData();

                    DevExpress.XtraSplashScreen.SplashScreenManager.ShowDefaultWaitForm(this, true , true, "Please wait", "Generating script...");

                    //Store the agent connection information
                    SqlConnectionInfo agentConnectionInfo = null;
                    try
                    {
                        // The agent connection for the selected server supplies the login, the
                        // authentication mode and the instance address. These are used both for
                        // the session and for the restore's connection info. A failure here is
                        // only logged.
                        agentConnectionInfo = XController.Instance.GetAgentConnectionInfo(m_serverInfo.Address);
                    }
                    catch (Exception exc)
                    {
                        Logger.Exception(exc);
                    }

                    string user = agentConnectionInfo.SqlParameters.LoginInfo.Login;
                    string password = agentConnectionInfo.SqlParameters.LoginInfo.Password;

                    bool windowsAuthentication = false;
                    // Windows authentication is passed to CurrentSession as a flag. Any other
                    // authentication value goes in as a SQL login with the user and password read
                    // above.
                    if (agentConnectionInfo.SqlParameters.Authentication == SqlServerAuthentication.Windows)
                    {
                        windowsAuthentication = true;
                    }

                    CurrentSession session = new CurrentSession(agentConnectionInfo.InstanceAddress.FullAddress, "master", windowsAuthentication, user, password);


                    // The restore statement is generated for the job's instance and database,
                    // using the agent's SQL parameters.
                    SqlConnectionInfo connInfo = new SqlConnectionInfo(m_jobInfo.InstanceAddress, m_jobInfo.Command.DatabaseName, agentConnectionInfo.SqlParameters);

                    ScriptGeneratorHelper scriptHelper = new ScriptGeneratorHelper("Restore");

                    List<string> databases = new List<string>() { m_jobInfo.Command.DatabaseName };

                    // AppendText creates the file if it is missing and appends otherwise. The
                    // using block flushes and closes the file before the viewer reads it.
                    using (StreamWriter sw = File.AppendText(scriptHelper.Filename))
                    {
                        scriptHelper.AddScriptHeader(databases, agentConnectionInfo.InstanceAddress.MachineAddress, sw);

                        RestoreCommand cmd = m_jobInfo.Command as RestoreCommand;

                        string databaseName = m_jobInfo.Command.DatabaseName;

                        string script = cmd.GetRestoreTSQLScript(connInfo);
                        scriptHelper.AddScriptCommand(script, sw, databaseName);

                        //DBCC check
                        if (cmd.DBCCInfo != null)
                        {
                            script = cmd.GetTSQLBuildDBCCScript();
                            scriptHelper.AddScriptCommand(script, sw, databaseName, "DBCC check");
                        }

                        //Drop database after restore
                        if (cmd.DropDatabaseAfterRestore)
                        {
                            // Closing brackets in the name are doubled so the name stays inside
                            // the bracketed identifier: a]b becomes [a]]b]. A null Database gives
                            // an empty name.
                            script = string.Format("DROP DATABASE [{0}]", Convert.ToString(cmd.Database)?.Replace("]", "]]"));
                            scriptHelper.AddScriptCommand(script, sw, databaseName, "Drop database after restore");
                        }

                        //Run script after restore
                        if (!string.IsNullOrWhiteSpace(cmd.ScriptAfterRestore))
                        {
                            // The user's script is added unchanged, and only when it contains text
                            // other than whitespace.
                            script = cmd.ScriptAfterRestore;
                            scriptHelper.AddScriptCommand(script, sw, databaseName, "Run script after restore");
                        }
                    }

                    // The viewer is created before the wait form closes, then shown modally.
                    ScriptShower scriptShower = new ScriptShower(scriptHelper.Filename, null, true, scriptHelper.FileInfo.ToString(), true, true, session);
                    DevExpress.XtraSplashScreen.SplashScreenManager.CloseDefaultWaitForm();
                    scriptShower.ShowDialog();
                }
            }
            catch (Exception exc)
            {
                // Closing here covers exceptions raised after the wait form opened, including a
                // failed generation step.
                DevExpress.XtraSplashScreen.SplashScreenManager.CloseDefaultWaitForm();
                Logger.Error(exc.Message);
                MetroMessage.Warning(this, exc.Message, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Shows or hides the items for each source by comparing the selected item's text with the
        /// enum names. The two items tied to Disk show only for Disk, and the two credential items
        /// only for Amazon. Azure empties the credential list. Amazon reloads the list and
        /// preselects the first entry when there is one.
        /// </summary>
        private void comboBoxEdit1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The chained assignment gives both items the same visibility.
            layoutControlItem9.Visibility = layoutControlItem10.Visibility = cbRestoreSource.SelectedItem.ToString() == BackupAndRestoreSource.Disk.ToString()
                ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always
                : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            layoutControlItemCredentials.Visibility = layoutControlItemAddCredentials.Visibility = cbRestoreSource.SelectedItem.ToString() == BackupAndRestoreSource.Amazon.ToString()
                ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always
                : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

            if (cbRestoreSource.SelectedItem.ToString() == BackupAndRestoreSource.Azure.ToString())
            {
                cbCredentials.Properties.Items.Clear();
            }
            if (cbRestoreSource.SelectedItem.ToString() == BackupAndRestoreSource.Amazon.ToString())
            {
                cbCredentials.Properties.Items.Clear();
                cbCredentials.SetItems(AWSHelper.GetAmazonCredentialsList());
                if (cbCredentials.Properties.Items.Count > 0)
                {
                    cbCredentials.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Draws system databases in italics. Items that are not DatabaseInfo keep the default
        /// look.
        /// </summary>
        private void cmbDatabase_DrawItem(object sender, ListBoxDrawItemEventArgs e)
        {
            DatabaseInfo db = e.Item as DatabaseInfo;
            if (db == null) return;

            if (db.IsSystemDatabase)
            {
                e.Appearance.FontStyleDelta = System.Drawing.FontStyle.Italic;
            }
        }

        /// <summary>
        /// Checking the box moves focus to the script editor. Unchecking it leaves focus where it
        /// is.
        /// </summary>
        private void checkEditScript_CheckedChanged(object sender, EventArgs e)
        {
            if (checkEditScript.Checked)
            {
                memoEditScript.Focus();
            }
        }

        /// <summary>
        /// Binds the specific-backup-files grid to m_backupFiles as a plain path list and attaches
        /// its Add and Edit handlers, the same way as the folder-scan grid. Each call adds another
        /// subscription.
        /// </summary>
        private void InitBackupFilesGrid()
        {
            backupFilesDestinationGrid.InitGrid(DestinationGridType.Path);
            backupFilesDestinationGrid.SetDataSource(m_backupFiles);
            backupFilesDestinationGrid.AddClicked += BackupFilesDestinationGrid_AddClicked;
            backupFilesDestinationGrid.EditClicked += BackupFilesDestinationGrid_EditClicked;
        }

        /// <summary>
        /// Changing the script while the run-script box is unchecked shows a hint below that box.
        /// Nothing is shown once it is checked.
        /// </summary>
        private void memoEditScript_ScriptChanged(object sender, EventArgs e)
        {
            if (!checkEditScript.Checked)
            {
                checkEditScript.ToolTipController.ShowHint(Strings.CheckRunAScriptCheckbox, checkEditScript, DevExpress.Utils.ToolTipLocation.BottomLeft);
            }
        }

    }
}
