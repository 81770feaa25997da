/*
 * Holds the data side of the restore wizard: filling its controls when it opens, checking them,
 * and turning them into a restore job. When the form is shown, it loads the explorer's servers
 * into the server list. It then either copies an existing job into the controls (edit mode) or
 * preselects the server and database chosen in the explorer. SetWizardNewServerSelected resets the
 * database list, pattern list and backup-file list, and seeds a default scan pattern. ValidateData
 * checks the controls and the child schedule and notification controls. UpdateData then builds a
 * RestoreCommand and a JobInfo into m_jobInfo, reading m_serverInfo.Address without a null check,
 * so it relies on ValidateData having passed.
 */
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Enums;
using SelsaRen.Backup.UI.Properties;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Common.UI;
using SelsaRen.Common.UI.Forms;
using Strings=SelsaRen.Backup.UI.Properties.Strings;

namespace SelsaRen.Backup.UI.Forms
{
    public partial class RestoreWizardForm : XtraForm
    {
        private void RestoreWizardForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            HelperRunner.ShowHelp(null);
        }

        private void RestoreWizardForm_Shown(object sender, EventArgs e)
        {
            // The specific-files page is selected first. DoEvents then handles pending window
            // messages so the form paints before the server list is filled.
            navigationRestoreFrom.SelectedPage = pageSpecificBackupFiles;
            Application.DoEvents();

            // The combo holds addresses, not server objects, so every later selection on it (here,
            // in SetWizardEdit and from the database) is made by address.
            cmbSqlServer.Properties.Items.AddRange(ServerExplorer.LoadedServers.Select(i => i.Address).ToList());

            if (EditMode)
            {
                SetWizardEdit();
            }
            else
            {
                SqlServerInfo serverInfo = ServerExplorer.SelectedSqlServer;
                if (serverInfo != null)
                {
                    cmbSqlServer.SelectedItem = serverInfo.Address;
                }

                // When the explorer has a database selected, its address replaces the server
                // chosen just above, so the server combo matches the database's server before the
                // database itself is selected.
                DatabaseInfo databaseInfo = ServerExplorer.SelectedDatabase;
                if (databaseInfo != null)
                {
                    cmbSqlServer.SelectedItem = databaseInfo.Address;
                    cmbDatabase.SelectedItem = databaseInfo;
                }
            }

            // The schedule selection runs last, after the server and database fields have been
            // set.
            if (FromSchedule)
            {
                schedule.SelectSchedule();
            }
        }

        #region -- Event Handling --

        private void schedule_Load(object sender, EventArgs e)
        {
        }

        private void SetIcons()
        {
            tbDataFolder.Properties.Buttons[0].Image = Icons.Folder_16x16.Small();
            tbLogFolder.Properties.Buttons[0].Image = Icons.Folder_16x16.Small();
            btnAddCredentials.ImageOptions.Image = Icons.AddProject_16x16.Small();
        }

        /// <summary>
        /// Copies restoreCommand and JobInfo into the controls for editing.
        /// SetWizardNewServerSelected clears the pattern and file lists and reloads the database
        /// items, so it must run before the job's files and patterns are added below, or they would
        /// be wiped.
        /// </summary>
        private void SetWizardEdit()
        {
            cmbSqlServer.SelectedItem = restoreCommand.InstanceAddress;
            SetWizardNewServerSelected();

            // A null m_serverInfo gives an empty sequence, so no database is selected. Matching is
            // by name, and if several databases shared a name the last one would stay selected.
            foreach (DatabaseInfo database in m_serverInfo?.Databases ?? Enumerable.Empty<DatabaseInfo>())
            {
                if (database.Name == restoreCommand.DatabaseName)
                {
                    cmbDatabase.SelectedItem = database;
                }
            }

            chkKillConnections.Checked = restoreCommand.KillExistingConnections;
            chkOverwriteExistinDatabase.Checked = restoreCommand.OverwriteExistingDatabase;
            chkDropDatabaseAfterRestore.Checked = restoreCommand.DropDatabaseAfterRestore;

            // Both plain backup files and Amazon use the specific-files view; Amazon only changes
            // the source combo. Every other RestoreFrom value falls to the folder-scan branch.
            if (restoreCommand.RestoreFrom == RestoreFrom.BackupFiles || restoreCommand.RestoreFrom == RestoreFrom.AwsAmazon)
            {
                rbSpecificBackupFiles.Checked = true;
                rbFolderScan.Checked = false;
                if (restoreCommand.RestoreFrom == RestoreFrom.AwsAmazon)
                {
                    cbRestoreSource.SelectedItem = BackupAndRestoreSource.Amazon;
                }
                
                // For Amazon jobs these are the "bucket:key" strings that UpdateData stored in
                // BackupFiles, so they reload the same way as local paths.
                foreach (string path in restoreCommand.BackupFiles)
                {
                    BackupPath localFile = new BackupPath {Path = path};
                    m_backupFiles.Add(localFile);
                }
                backupFilesDestinationGrid.RefreshDataSource();
            }
            else
            {
                rbFolderScan.Checked = true;
                rbSpecificBackupFiles.Checked = false;
                // With null Patterns the list is not cleared, so the default pattern seeded by
                // SetWizardNewServerSelected stays in place.
                if (restoreCommand.Patterns != null)
                {
                    m_patterns.Clear();
                    foreach (FoldersScanPattern folder in restoreCommand.Patterns)
                    {
                        FolderScanPatternWrapper pattern = new FolderScanPatternWrapper()
                        {
                            Path = folder.Path,
                            FilenamePattern = folder.FilenamePattern,
                            SearchSubfolders = folder.SearchSubfolders,
                        };
                        // The default pattern added by SetWizardNewServerSelected is cleared
                        // above. Contains skips an entry only when the
                        // wrapper compares equal to one already present.
                        if (!m_patterns.Contains(pattern))
                        {
                            m_patterns.Add(pattern);
                        }
                    }
                }
                folderScanDestinationGrid.RefreshDataSource();
            }

            // A RestoreType matching none of the three leaves every option unchecked; UpdateData
            // would then save the third type, since that is its fallback.
            rbLatestFull.Checked = restoreCommand.RestoreType == PatternRestoreType.LatestFull;
            rbLatestFullDiff.Checked = restoreCommand.RestoreType == PatternRestoreType.LatestFullAndLatestDiff;
            rbLatestFullDiffTlog.Checked = restoreCommand.RestoreType == PatternRestoreType.LatestFullAndLatestDiffAndLatestTLogs;

            // The child schedule control keeps its own defaults when the job has no schedule.
            if (JobInfo.Schedule != null)
            {
                schedule.ScheduleInfo = JobInfo.Schedule;
            }

            // A non-null DataFolders is what marks a custom location. UpdateData writes null when
            // the box is unchecked, so the two stay symmetric.
            if (restoreCommand.DataFolders != null)
            {
                chkCustomLocationForDataAndLogFiles.Checked = true;
                tbDataFolder.Text = restoreCommand.DataFolders.DataFolder;
                tbLogFolder.Text = restoreCommand.DataFolders.LogFolder;
            }

            // ScriptAfterRestore follows the same rule: null means no script, and UpdateData
            // writes null when the box is unchecked.
            if (restoreCommand.ScriptAfterRestore != null)
            {
                checkEditScript.Checked = true;
                memoEditScript.Text = restoreCommand.ScriptAfterRestore;
            }

            if (restoreCommand.DBCCInfo != null)
            {
                dbccCheck.SetDBCCInfo(restoreCommand);
            }

            if (JobInfo.Notification != null)
            {
                notification.NotificationInfo = JobInfo.Notification;
            }

            schedule.JobId = JobInfo.Id;
            schedule.InstanceName = JobInfo.InstanceAddress.ToString();
        }

        /// <summary>
        /// Resets all per-server state. The database items are cleared and the selection index is
        /// set to -1, so no stale database from the previous server stays selected.
        /// </summary>
        private void SetWizardNewServerSelected()
        {
            cmbDatabase.Properties.Items.Clear();
            cmbDatabase.SelectedIndex = -1;
            m_patterns.Clear();
            m_backupFiles.Clear();

            if (m_serverInfo != null)
            {
                // If the saved backup path is not an existing directory, the server's default
                // backup directory is used instead. Path.Combine with a single argument returns
                // that argument unchanged.
                if (!Directory.Exists(Settings.Default.BackupPath))
                {
                    Settings.Default.Path = Path.Combine(m_serverInfo.DefaultBackupDirectory);
                }
                else
                {
                    Settings.Default.Path = Settings.Default.BackupPath;
                }

                cmbDatabase.Properties.Items.AddRange(m_serverInfo.Databases);
                // The seed pattern matches every file ("*") in the chosen folder, without
                // subfolders.
                m_patterns.Add(new FolderScanPatternWrapper()
                {
                    Path = Settings.Default.Path,
                    FilenamePattern = "*",
                    SearchSubfolders = false
                });
            }
            else
            {
                // Without server info, the lists stay empty and the user is pointed to the agent;
                // the grids below are still refreshed so they show the cleared lists.
                MetroMessage.Info(this, Strings.CheckAgent);
            }
            folderScanDestinationGrid.RefreshDataSource();
            backupFilesDestinationGrid.RefreshDataSource();
        }

        private void tbDataFolder_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The browser lists folders on the server itself, so it cannot open without a selected
            // server.
            if (m_serverInfo == null)
            {
                MetroMessage.Info(this, Strings.ServerInstanceIsNotProvided);
                return;
            }
            
            FilesAndFoldersBrowserForm hf = new FilesAndFoldersBrowserForm(m_serverInfo.Address, ExplorerType.Folders, SearchLocation.Server, null, false);
            hf.SelectedLocation = tbDataFolder.Text;

            // Cancelling the dialog leaves the current text unchanged; the browser opens at that
            // text.
            if (hf.ShowDialog() == DialogResult.OK)
            {
                tbDataFolder.Text = hf.SelectedLocation;
            }
        }

        private void tbLogFolder_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Same server requirement as the data folder button, since the log folder is also
            // browsed on the server.
            if (m_serverInfo == null)
            {
                MetroMessage.Info(this, Strings.ServerInstanceIsNotProvided);
                return;
            }
            
            FilesAndFoldersBrowserForm hf = new FilesAndFoldersBrowserForm(m_serverInfo.Address, ExplorerType.Folders, SearchLocation.Server, null, false);
            hf.SelectedLocation = tbLogFolder.Text;

            if (hf.ShowDialog() == DialogResult.OK)
            {
                tbLogFolder.Text = hf.SelectedLocation;
            }
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            // UpdateData ignores both folder boxes unless the checkbox is ticked, so typing into
            // them without it shows a hint instead of silently losing the value.
            if (!chkCustomLocationForDataAndLogFiles.Checked)
            {
                chkCustomLocationForDataAndLogFiles.ToolTipController.ShowHint(Strings.CheckCustomLocationForDataAndLogFilesChecbox,
                    chkCustomLocationForDataAndLogFiles, ToolTipLocation.BottomLeft);
            }
        }
        
        #endregion

        #region -- Private Methods --

        private void UpdateData()
        {
            // In edit mode the existing command object is changed in place, so fields not set
            // below (such as AwsData) keep their stored values. A new command gets AwsData only
            // when the source is Amazon, with keys looked up by the selected credential name.
            RestoreCommand restoreCommand = null;
            if (EditMode)
            {
                restoreCommand = this.restoreCommand;
            }
            else
            {
                restoreCommand = new RestoreCommand();
                if (cbRestoreSource.SelectedItem.ToString() == BackupAndRestoreSource.Amazon.ToString())
                {
                    restoreCommand.AwsData = new AwsData()
                    {
                        IsAmazon = true,
                        AccessKey = AWSHelper.GetAWSCredentialAccessKey(cbCredentials.SelectedItem.ToString()),
                        SecretKey = AWSHelper.GetAWSCredentialSecretKey(cbCredentials.SelectedItem.ToString())
                    };
                }
            }

            restoreCommand.InstanceAddress = m_serverInfo.Address;

            DatabaseInfo database = cmbDatabase.SelectedItem as DatabaseInfo;
            // Text typed into the combo that matches no listed database is treated as the name of
            // a new database to create.
            if (database == null)
            {   
                restoreCommand.Database = cmbDatabase.Text;
                restoreCommand.CreateNewDatabase = true;
            }
            else
            {
                restoreCommand.Database = database.Name;
            }
            
            restoreCommand.KillExistingConnections = chkKillConnections.Checked;
            restoreCommand.OverwriteExistingDatabase = chkOverwriteExistinDatabase.Checked;
            restoreCommand.DropDatabaseAfterRestore = chkDropDatabaseAfterRestore.Checked;

            if (rbFolderScan.Checked)
            {
                restoreCommand.RestoreFrom = RestoreFrom.FolderScan;
                List<FoldersScanPattern> folders = new List<FoldersScanPattern>();
                
                foreach (FolderScanPatternWrapper restoreFolder in m_patterns)
                {
                    folders.Add(new FoldersScanPattern()
                    {
                        Path = restoreFolder.Path,
                        FilenamePattern = restoreFolder.FilenamePattern,
                        SearchSubfolders = restoreFolder.SearchSubfolders
                    });
                }
                restoreCommand.Patterns = folders;
            }
            else
            {
                restoreCommand.RestoreFrom = RestoreFrom.BackupFiles;
                // BackupFiles is filled in both cases, so the Amazon paths can also be reloaded by
                // SetWizardEdit.
                restoreCommand.BackupFiles = m_backupFiles.Select(c => c.Path).ToArray();
                //Amazon
                if (cbRestoreSource.SelectedItem.ToString() == BackupAndRestoreSource.Amazon.ToString())
                {
                    // Each Amazon path is split at its first colon. For example,
                    // "bucket1:daily/db.bak" gives Bucket "bucket1" and Key "daily/db.bak". A path
                    // without a colon makes IndexOf return -1, and Substring then throws.
                    restoreCommand.AwsRestoreFiles = m_backupFiles.Select(x => new AwsRestoreFiles()
                    {
                        Bucket = x.Path.Substring(0, x.Path.IndexOf(':')),
                        Credential = cbCredentials.SelectedItem.ToString(),
                        Key = x.Path.Substring(x.Path.IndexOf(':') + 1)
                    }).ToArray();
                    restoreCommand.RestoreFrom = RestoreFrom.AwsAmazon;
                }
            }
            
            // If neither of the first two options is checked, the command falls back to full,
            // differential and log restore.
            if (rbLatestFull.Checked)
            {
                restoreCommand.RestoreType = PatternRestoreType.LatestFull;
            }
            else if (rbLatestFullDiff.Checked)
            {
                restoreCommand.RestoreType = PatternRestoreType.LatestFullAndLatestDiff;
            }
            else
            {
                restoreCommand.RestoreType = PatternRestoreType.LatestFullAndLatestDiffAndLatestTLogs;
            }

            if (chkCustomLocationForDataAndLogFiles.Checked)
            {
                restoreCommand.DataFolders = new DataFolders()
                {
                    DataFolder = tbDataFolder.Text,
                    LogFolder = tbLogFolder.Text
                };
            }
            else
            {
                restoreCommand.DataFolders = null;
            }

            if (checkEditScript.Checked)
            {
                restoreCommand.ScriptAfterRestore = memoEditScript.Text;
            }
            else
            {
                restoreCommand.ScriptAfterRestore = null;
            }

            restoreCommand.DBCCInfo = dbccCheck.DBCCInfo;
            // The two spin values are the retry interval in seconds and the maximum number of
            // retries, truncated to int.
            if (chkRestoreResiliance.Checked)
            {
                restoreCommand.NetworkResilience = new Shared.Classes.NetworkResilience(
                    (int)intAfterEachSeconds.Value, (int)intRetryUpToTimes.Value);
            }
            else
            {
                restoreCommand.NetworkResilience = null;
            }

            // Edit mode updates the existing JobInfo, so its Id and other fields survive. A new
            // job gets a fresh JobInfo, and the caller reads it from m_jobInfo.
            if (EditMode)
            {
                m_jobInfo = JobInfo;
                m_jobInfo.InstanceAddress = m_serverInfo.Address;
                m_jobInfo.Command = restoreCommand;
                m_jobInfo.Schedule = schedule.ScheduleInfo;
                m_jobInfo.Notification = notification.NotificationInfo;
            }
            else
            {
                m_jobInfo = new JobInfo()
                {
                    InstanceAddress = m_serverInfo.Address,
                    Command = restoreCommand,
                    Schedule = schedule.ScheduleInfo,
                    Notification = notification.NotificationInfo
                };
            }
        }

        /// <summary>
        /// Checks run in order, and only the first failure is reported before returning false. The
        /// form's own checks come before the schedule and notification controls, so their messages
        /// appear only once the rest is valid.
        /// </summary>
        private bool ValidateData()
        {
            if (m_serverInfo == null)
            {
                MetroMessage.Info(this, Strings.DestinationServerIsNotProvided);
                return false;
            }

            DatabaseInfo database = cmbDatabase.SelectedItem as DatabaseInfo;
            // A database passes if it is a listed item or a non-blank typed name; UpdateData turns
            // the latter into a new database.
            if (database == null && string.IsNullOrWhiteSpace(cmbDatabase.Text))
            {
                MetroMessage.Info(this, Strings.DatabaseIsNotProvided);
                return false;
            }

            // Only the list for the active mode is checked; the other may be empty or incomplete.
            if (rbFolderScan.Checked)
            {
                if (m_patterns.Count == 0)
                {
                    MetroMessage.Info(this, Strings.AtLeastOneSearchPatternMustBeProvided);
                    return false;
                }
                foreach (FolderScanPatternWrapper path in m_patterns)
                {
                    if (string.IsNullOrWhiteSpace(path.Path) ||
                        string.IsNullOrWhiteSpace(path.FilenamePattern))
                    {
                        MetroMessage.Info(this, Strings.SomePathsOrFilenamePatternsAreNotProvided);
                        return false;
                    }
                }
            }
            else
            {
                if (m_backupFiles.Count == 0)
                {
                    MetroMessage.Info(this, Strings.AtLeastOneBackupFileMustBeProvided);
                    return false;
                }
                foreach (BackupPath path in m_backupFiles)
                {
                    if (string.IsNullOrWhiteSpace(path.Path))
                    {
                        MetroMessage.Info(this, Strings.SomePathsAreNotProvided);
                        return false;
                    }
                }
            }
            
            if (chkCustomLocationForDataAndLogFiles.Checked)
            {
                // With a custom location, both folders are required; one alone is rejected.
                if (string.IsNullOrWhiteSpace(tbDataFolder.Text) || string.IsNullOrWhiteSpace(tbLogFolder.Text))
                {
                    MetroMessage.Info(this, Strings.NotAllDataFoldersAreProvided);
                    return false;
                }
            }
            
            if (checkEditScript.Checked && string.IsNullOrWhiteSpace(memoEditScript.Text))
            {
                MetroMessage.Info(this, Strings.TSQLScriptMustBeProvided);
                return false;
            }

            if (!schedule.ValidateData())
                return false;

            if (!notification.ValidateData())
                return false;


            return true;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not from a finalizer;
            // the base form is disposed in both cases.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
