/*
 * Turns the log shipping wizard's inputs into jobs and then into either a T-SQL script or a
 * command-line batch. ValidateData must pass before UpdateData runs, because UpdateData reads the
 * server address and the selected database without null checks. UpdateData rebuilds the shared
 * m_jobs list, and both toolbar handlers then walk that list. Jobs are matched by their command
 * type: the script generator turns the log shipping backup and restore commands into T-SQL, while
 * the batch builder turns them into command-line options. The textbox button handlers fill in the
 * restore schedule and the network folder that validation later requires.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Text;
using System.Reflection;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraSplashScreen;
using SelsaRen.Common;
using SelsaRen.Common.Db;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Classes;
using DevExpress.XtraBars;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Log shipping wizard form
    /// </summary>
    public partial class LogShippingWizardForm : DevExpress.XtraEditors.XtraForm
    {
        #region Events

        #region Click

        /// <summary>
        /// Lets the user define the restore schedule; the chosen ScheduleInfo lives in the textbox
        /// Tag, which is what ValidateData and UpdateData read.
        /// </summary>
        private void tbRestoreSchedule_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The wizard is seeded with the current Tag, which is null when no schedule has been
            // chosen yet, so it can edit an existing schedule.
            ScheduleWizardForm frm = new ScheduleWizardForm(tbRestoreSchedule.Tag as ScheduleInfo);
            frm.InstanceName = m_serverInfo.Address.FullAddress;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // The Tag and the displayed description are only updated on OK, so cancelling
                // keeps the previous schedule.
                tbRestoreSchedule.Tag = frm.Schedule;
                tbRestoreSchedule.Text = frm.Schedule.Description;
            }
        }

        /// <summary>
        /// Opens a folder browser so the user can pick the network folder that backups are copied
        /// to when the backup folder itself is not shared.
        /// </summary>
        private void tbSharedFolder_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The browser needs the source server address, so nothing is opened until a server
            // instance has been chosen.
            if (m_serverInfo == null)
            {
                MetroMessage.Info(this, Strings.ServerInstanceIsNotProvided);
                return;
            }

            // The browser lists only folders and only network locations, and it starts at the
            // folder already typed in the textbox.
            FilesAndFoldersBrowserForm frm = new FilesAndFoldersBrowserForm(m_serverInfo.Address, Shared.Classes.ExplorerType.Folders, Shared.Classes.SearchLocation.OnlyNetworkLocations);
            frm.SelectedLocation = tbSharedFolder.Text;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                tbSharedFolder.Text = frm.SelectedLocation;
            }
        }

        #endregion

        #region Data

        /// <summary>
        /// Builds the jobs from the view data
        /// </summary>
        private void UpdateData()
        {
            // The list is rebuilt from scratch, so pressing Script or Batch repeatedly does not
            // pile up duplicate jobs.
            m_jobs.Clear();
            DatabaseInfo database = cmbDatabase.SelectedItem as DatabaseInfo;
            string backupFolder = tbBackupFolder.Text;
            bool backupFolderIsSharedFolder = chkBackupFolderIsSharedFolder.Checked;
            string networkFolder = string.Empty;

            // The network folder is the separate shared folder textbox, unless the backup folder
            // is marked as shared. For example, with a backup folder of \\srv\logs and the box
            // checked, networkFolder becomes \\srv\logs and tbSharedFolder is ignored.
            if(backupFolderIsSharedFolder == false)
            {
                networkFolder = tbSharedFolder.Text;
            }
            else if(backupFolderIsSharedFolder == true)
            {
                networkFolder = tbBackupFolder.Text;
            }

            string backupName = rtbBackupName.Text;
            string backupDescription = rtbBackupDescription.Text;
            string backupFilename = rtbBackupFilename.Text;
            // Server-default compression is used unless that radio button is cleared; in that case
            // the Compress radio decides between Compress and DoNotCompress.
            BackupCompression compression = BackupCompression.UseBackupDefaultSettings;

            if (rbUseServerDefaultCompressionSettings.Checked == false)
            {
                compression = rbCompress.Checked == true ? BackupCompression.Compress : BackupCompression.DoNotCompress;
            }
            bool initializeDestination = chkInitializeDestinationsWithFullBackup.Checked;

            // Both schedules come from the textbox Tags set by the schedule wizards; ValidateData
            // has already checked that they hold ScheduleInfo objects.
            ScheduleInfo backupSchedule = tbBackupSchedule.Tag as ScheduleInfo;
            ScheduleInfo restoreSchedule = tbRestoreSchedule.Tag as ScheduleInfo;

            NotificationInfo notificationInfo = notification.NotificationInfo;

            // Optional seeding step: one full backup of the source plus one full restore per
            // destination is added ahead of the log shipping jobs. These seeding jobs get no
            // schedule or notification.
            if (initializeDestination)
            {
                // The filename pattern is expanded once, so the full backup destination, the copy
                // paths and every seeding restore all refer to the same file name.
                string excuteFilename = VariablesProcessor.Process(rtbBackupFilename.Text, database,BackupType.Full);
                BackupCommand cmdSource = new BackupCommand()
                {
                    Database = database,
                    BackupType = BackupType.Full,
                    Compression = compression,
                    BackupsetName = backupName,
                    BackupsetDescription = backupDescription,
                    Destinations = new string[1] { Path.Combine(backupFolder, excuteFilename) },
                    CopyFromBackupFolder = Path.Combine(backupFolder, excuteFilename),
                    CopyToSharedFolder = Path.Combine(networkFolder, excuteFilename),
                    NetworkResilience = new NetworkResilience((int)intAfterEachSeconds.Value, (int)intRetryUpToTimes.Value)
                };

                // The full backup job runs on the source instance and writes into the backup
                // folder, then copies the file to the shared folder.
                m_jobs.Add(new JobInfo() { InstanceAddress = m_serverInfo.Address, Command = cmdSource });

                foreach (LogShippingDestination destination in m_destinations)
                {
                    // Each destination copies the full backup from the shared folder into its own
                    // local folder and restores it from there. Existing connections are killed and
                    // any existing database is overwritten. The standby file name is built per
                    // destination from a variable pattern.
                    RestoreCommand cmdDestination = new RestoreCommand()
                    {
                        InstanceAddress = destination.Server,
                        Database = destination.Database,
                        KillExistingConnections = true,
                        OverwriteExistingDatabase = true,
                        RestoreFrom = RestoreFrom.Local,
                        BackupFiles = new string[] { Path.Combine(destination.LocalFolder, excuteFilename) },
                        RestoreType = PatternRestoreType.Database,
                        DataFolders = destination.DataFolders,
                        Recovery = destination.RecoveryMode,
                        StandByFile = Path.Combine(destination.LocalFolder,VariablesProcessor.Process("%Database%_RollbackUndo_%Date%_%Time24h%",destination.Server,destination.Database,BackupType.TransactionLog)),
                        CopyToLocalFolder = Path.Combine(destination.LocalFolder, excuteFilename),
                        CopyFromSharedFolder = Path.Combine(backupFolderIsSharedFolder == true ? backupFolder : networkFolder, excuteFilename),
                        NetworkResilience = new NetworkResilience((int)intAfterEachSeconds.Value, (int)intRetryUpToTimes.Value)
                    };
              
                    m_jobs.Add(new JobInfo() { InstanceAddress = destination.Server, Command = cmdDestination });
                }
            }
            // The recurring log backup job on the source. Old backup files are cleaned after the
            // given number of days only when the delete checkbox is set; otherwise the value is
            // null.
            LogShippingBackupCommand cmdLSsource = new LogShippingBackupCommand()
            {
                Server = m_serverInfo.Address,
                Database = database.Name,
                BackupName = backupName,
                BackupDescription = backupDescription,
                BackupFilename = backupFilename,
                BackupFolder = backupFolder,
                BackupFolderIsSharedFolder = backupFolderIsSharedFolder,
                SharedFolder = networkFolder,
                Compression = compression,
                CleanBackupFilesOlderThanDays = chkDeleteBackupFilesOlderThan.Checked == true ? (int?)intDeleteBackupFilesOlderThanDays.Value : null,
                NetworkResilience = new NetworkResilience((int)intAfterEachSeconds.Value, (int)intRetryUpToTimes.Value)
            };
            // Resulting job order: the seeding jobs first (if any), then this backup job, then one
            // restore job per destination. For example, two destinations with seeding gives 1 + 2
            // + 1 + 2 = 6 jobs; without seeding it gives 3.
            m_jobs.Add(new JobInfo() { InstanceAddress = m_serverInfo.Address, Command = cmdLSsource, Schedule = backupSchedule, Notification = notificationInfo });

            foreach (LogShippingDestination destination in m_destinations)
            {

                // One recurring log restore job per destination reads from the same shared folder
                // the source writes to. Every job shares one notification setting, and every
                // restore job shares the restore schedule.
                LogShippingRestoreCommand cmdLSdestination = new LogShippingRestoreCommand()
                {
                    Server = destination.Server,
                    Database = destination.Database,
                    SourceServer = m_serverInfo.Address,
                    SourceDatabase = database.Name,
                    SharedFolder = backupFolderIsSharedFolder == true ? backupFolder : networkFolder,
                    RecoveryMode = destination.RecoveryMode,
                    DisconectUsers = destination.DisconectUsers,
                    LocalFolder = destination.LocalFolder,
                    DataFolders = destination.DataFolders,
                    CleanBackupFilesOlderThanDays = chkDeleteBackupFilesOlderThan.Checked == true ? (int?)intDeleteBackupFilesOlderThanDays.Value : null,
                    NetworkResilience = new NetworkResilience((int)intAfterEachSeconds.Value, (int)intRetryUpToTimes.Value)
                };
                m_jobs.Add(new JobInfo() { InstanceAddress = destination.Server, Command = cmdLSdestination, Schedule = restoreSchedule, Notification = notificationInfo });
            }
        }

        /// <summary>
        /// Validate the view data
        /// </summary>
        /// <returns></returns>
        private bool ValidateData()
        {
            // Checks run in a fixed order, and the first failure shows its message and returns
            // false. The user therefore sees one problem at a time.
            if (m_serverInfo == null)
            {
                MetroMessage.Info(this, Strings.DestinationServerIsNotProvided);
                return false;
            }
            if (!(cmbDatabase.SelectedItem is DatabaseInfo))
            {
                MetroMessage.Info(this, Strings.DatabaseIsNotProvided);
                return false;
            }

            if (string.IsNullOrEmpty(tbBackupFolder.Text))
            {
                MetroMessage.Info(this, Strings.LocalFolderLocationIsNotProvided);
                return false;
            }

            if (string.IsNullOrEmpty(rtbBackupFilename.Text))
            {
                MetroMessage.Info(this, Strings.DestinationFilenameIsNotProvided);
                return false;
            }

            // A separate network folder is required only when the backup folder is not itself
            // marked as shared, matching how UpdateData picks networkFolder.
            if (chkBackupFolderIsSharedFolder.Checked == false && string.IsNullOrEmpty(tbSharedFolder.Text))
            {
                MetroMessage.Info(this, Strings.NetworkLocationIsNotProvided);
                return false;
            }

            // Without destinations there would be no restore jobs, so at least one destination is
            // required.
            if (m_destinations.Count == 0)
            {
                MetroMessage.Info(this, Strings.AtLeastOneDestinationMustBeProvided);
                return false;
            }

            // The schedule checks look at the Tag type rather than the text, because UpdateData
            // passes the Tag objects to the jobs.
            if (tbBackupSchedule.Tag is ScheduleInfo == false)
            {
                MetroMessage.Info(this, Strings.BackupScheduleMustBeProvided);
                return false;
            }

            if (tbRestoreSchedule.Tag is ScheduleInfo == false)
            {
                MetroMessage.Info(this, Strings.RestoreScheduleMustBeProvided);
                return false;
            }

            return true;
        }
        #endregion

        #region Script

        private void btnScript_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Nothing is generated unless validation passes; UpdateData then fills m_jobs,
                // which the rest of this handler reads.
                if (ValidateData())
                {
                    UpdateData();
                    // Database names from every job, including seeding jobs, are collected for the
                    // script header.
                    List<string> databaseNames = new List<string>();
                    foreach (JobInfo jobInfo in m_jobs)
                    {
                        databaseNames.Add(jobInfo.Command.DatabaseName);
                    }

                    // The wait form is closed on every exit path below: the connection failures,
                    // the normal path before the dialog, and the outer catch.
                    SplashScreenManager.ShowDefaultWaitForm(this, true, true, "Please wait", "Generating script...");

                    SqlConnectionInfo loginSqlConnectionInfo = null;
                    try
                    {
                        // Agent connection settings for the source instance. If they can't be
                        // obtained, the wait form is closed, the error is logged and shown, and no
                        // script is produced.
                        loginSqlConnectionInfo = XController.Instance.GetAgentConnectionInfo(m_serverInfo.Address);
                    }
                    catch (Exception ex)
                    {
                        SplashScreenManager.CloseDefaultWaitForm();
                        Logger.Exception(ex);
                        MetroMessage.Warning(this, ex.Message, MessageBoxButtons.OK);

                        return;
                    }

                    var login = loginSqlConnectionInfo.SqlParameters.LoginInfo.Login;
                    var password = loginSqlConnectionInfo.SqlParameters.LoginInfo.Password;
                    // The flag passed to the session is true when the agent's authentication
                    // setting is Windows.
                    bool useSqlServerAuthentication = loginSqlConnectionInfo.SqlParameters.Authentication == SqlServerAuthentication.Windows;

                    // The session handed to the script viewer targets master on the source agent
                    // instance. It is created before the loop below reassigns
                    // loginSqlConnectionInfo, so it stays bound to the source.
                    CurrentSession session = new CurrentSession(
                        loginSqlConnectionInfo.InstanceAddress.FullAddress,
                        "master",
                        useSqlServerAuthentication,
                        login,
                        password);

                    // The header and each command are appended to the generator's file, and that
                    // file is then passed to the viewer.
                    ScriptGeneratorHelper generator = new ScriptGeneratorHelper("Log shipping");
                    //generate the file header information
                    using (StreamWriter sw = File.AppendText(generator.Filename))
                    {
                        generator.AddScriptHeader(databaseNames, loginSqlConnectionInfo.InstanceAddress.MachineAddress, sw);

                        // The types must match exactly, so only the log shipping backup and
                        // restore commands are scripted. The seeding BackupCommand and
                        // RestoreCommand jobs are not.
                        foreach (JobInfo jobInfo in m_jobs)
                        {
                            if (jobInfo.Command.GetType() == typeof(LogShippingBackupCommand))
                            {
                                string tsql = (jobInfo.Command as LogShippingBackupCommand).GetTSQLScript();
                                string databaseName = jobInfo.Command.DatabaseName;

                                generator.AddScriptCommand(tsql, sw, databaseName, "Backup");
                            }
                            else if (jobInfo.Command.GetType() == typeof(LogShippingRestoreCommand))
                            {
                                try
                                {
                                    // Each restore is scripted with the destination instance's
                                    // agent settings. On failure the handler returns, and the
                                    // using block still disposes the writer, leaving a partly
                                    // written file.
                                    loginSqlConnectionInfo = XController.Instance.GetAgentConnectionInfo(jobInfo.InstanceAddress);
                                }
                                catch (Exception ex)
                                {
                                    SplashScreenManager.CloseDefaultWaitForm();
                                    Logger.Exception(ex);
                                    MetroMessage.Warning(this, ex.Message, MessageBoxButtons.OK);
                                    return;
                                }

                                // Connection info is built for the destination database with the
                                // destination agent's SQL parameters; the restore command needs it
                                // to produce its T-SQL.
                                SqlConnectionInfo connInfo = new SqlConnectionInfo(jobInfo.InstanceAddress, jobInfo.Command.DatabaseName, loginSqlConnectionInfo.SqlParameters);
                                string tsql = (jobInfo.Command as LogShippingRestoreCommand).GetTSQLScript(connInfo);
                               
                                string databaseName = jobInfo.Command.DatabaseName;

                                generator.AddScriptCommand(tsql, sw, databaseName, "Restore");
                            }
                        }
                    }

                    // generate scriptgenerator form
                    ScriptShower script = new ScriptShower(generator.Filename, null, true, generator.FileInfo.ToString(), true, true, session, null);

                    // The wait form is closed before the modal viewer opens, so it doesn't stay
                    // over the dialog.
                    SplashScreenManager.CloseDefaultWaitForm();

                    script.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Any other failure closes the wait form and shows only the message. Unlike the
                // connection failures above, it is logged as an error text rather than as an
                // exception.
                SplashScreenManager.CloseDefaultWaitForm();
                Logger.Error(ex.Message);
                MetroMessage.Warning(this, ex.Message, MessageBoxButtons.OK);
            }
        } 
        #endregion

        #region Batch

        /// <summary>
        /// Appends the single space that separates options in the batch argument string.
        /// </summary>
        private void AddSpace(StringBuilder txt)
        {
            txt.Append(" ");
        }

        private void btnBatch_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (ValidateData())
                {
                    UpdateData();

                    StringBuilder batchCommand = new StringBuilder();

                    LogShippingRestoreCommand destinationCommand = new LogShippingRestoreCommand();
                    LogShippingBackupCommand sourceCommand = new LogShippingBackupCommand();

                    string notificationBatch = "";
                    string restoreSchedulerBatch = "";
                    string backupSchedulerBatch = "";
                    string notificationTestBatch = "";

                    DatabaseInfo selectedDatabase = cmbDatabase.SelectedItem as DatabaseInfo;

                    // The argument string has the form "/cmd:tlog /tlogsource:server:X database:Y
                    // local:... /tlogdests:server:... ". The notification and scheduler options
                    // are appended at the end.
                    batchCommand.Append("/cmd:tlog");
                    AddSpace(batchCommand);

                    foreach (var item in m_jobs)
                    {
                        // Seeding jobs are skipped here as well. When seeding is on, it is
                        // expressed through the initdest option on each destination instead.
                        if (item.Command.GetType().Equals(typeof(LogShippingBackupCommand)))
                        {
                            sourceCommand = (LogShippingBackupCommand)item.Command;

                            batchCommand.Append("/tlogsource" + ":");
                            batchCommand.Append("server:"); batchCommand.Append(item.InstanceAddress.InstanceName);
                            AddSpace(batchCommand);
                           batchCommand.Append("database:"); batchCommand.Append(selectedDatabase.Name);
                            AddSpace(batchCommand);

                            // The Uri host decides whether the folder is a network path. For
                            // example, \\srv\logs gives host "srv" and becomes netlocation, while
                            // C:\Backups gives an empty host and becomes local. A path that Uri
                            // cannot parse throws, and the outer catch reports it.
                            if (!String.IsNullOrEmpty((new Uri(sourceCommand.BackupFolder)).Host))
                            {
                                batchCommand.Append("netlocation:"); batchCommand.Append(sourceCommand.BackupFolder);
                                AddSpace(batchCommand);
                            }
                            else
                            {
                                batchCommand.Append("local:"); batchCommand.Append(sourceCommand.BackupFolder);
                                AddSpace(batchCommand);
                            }
                            if (!string.IsNullOrEmpty(sourceCommand.BackupName))
                            {
                                batchCommand.Append("backupname:"); batchCommand.Append(sourceCommand.BackupName);
                                AddSpace(batchCommand);
                            } 

                            if (!string.IsNullOrEmpty(sourceCommand.BackupDescription))
                            {
                                batchCommand.Append("backupdescription:"); batchCommand.Append(sourceCommand.BackupDescription);
                                AddSpace(batchCommand);
                            }

                            if (!string.IsNullOrEmpty(sourceCommand.BackupFilename))
                            {
                               batchCommand.Append("backupfilename:"); batchCommand.Append(sourceCommand.BackupFilename);
                               AddSpace(batchCommand);
                            }

                            // The compression enum is written by its name, for example Compress.
                            batchCommand.Append("compression:"); batchCommand.Append(sourceCommand.Compression);
                            AddSpace(batchCommand);

                            // The source job's notification and backup schedule options are kept
                            // aside and appended after all the job options.
                            notificationBatch = NotificationCommand(item);
                            backupSchedulerBatch = SchedulerCommand(item, "/backupscheduler:");

                        }

                        // Each destination adds its own /tlogdests option with its server,
                        // database, local folder and recovery mode.
                        if (item.Command.GetType().Equals(typeof(LogShippingRestoreCommand)))
                        {
                            destinationCommand = (LogShippingRestoreCommand)item.Command;

                            batchCommand.Append("/tlogdests" + ":");
                            batchCommand.Append("server:"); batchCommand.Append(item.InstanceAddress.InstanceName);
                            AddSpace(batchCommand);
                            batchCommand.Append("database:"); batchCommand.Append(destinationCommand.Database);
                            AddSpace(batchCommand);
                            batchCommand.Append("local:"); batchCommand.Append(destinationCommand.LocalFolder);
                            AddSpace(batchCommand);

                            // The data and log folder options are written only when the
                            // destination has data folders set.
                            if (destinationCommand.DataFolders != null)
                            {
                                batchCommand.Append("datafolders:"); batchCommand.Append(destinationCommand.DataFolders.DataFolder);
                               AddSpace(batchCommand);
                               batchCommand.Append("logfilesfolders:"); batchCommand.Append(destinationCommand.DataFolders.LogFolder);
                               AddSpace(batchCommand);
                            }

                            batchCommand.Append("recovery:"); batchCommand.Append(destinationCommand.RecoveryMode);
                            AddSpace(batchCommand);

                            if (destinationCommand.DisconectUsers)
                            {
                               batchCommand.Append("disconn:True");
                               AddSpace(batchCommand);
                            }


                            // The initdest flag is repeated on every destination when seeding is
                            // enabled.
                            if (chkInitializeDestinationsWithFullBackup.Checked)
                            {
                               batchCommand.Append("initdest:");
                               AddSpace(batchCommand);
                            }

                            // These two values are overwritten for every destination, so the ones
                            // appended below come from the last restore job in m_jobs.
                            notificationTestBatch = NotificationCommand(item);
                            restoreSchedulerBatch = SchedulerCommand(item, "/restorescheduler:");
                        }
                    }

                   

                    // A null result from NotificationCommand appends nothing, but the separating
                    // space is still added.
                    batchCommand.Append(notificationBatch);
                    AddSpace(batchCommand);
                    batchCommand.Append(notificationTestBatch);
                    AddSpace(batchCommand);
                   
                    batchCommand.Append(backupSchedulerBatch);
                    AddSpace(batchCommand);
                    
                    batchCommand.Append(restoreSchedulerBatch);
                    AddSpace(batchCommand);

                    // The command-line executable is expected next to the entry assembly. The
                    // default save folder is under the user's documents folder.
                    var execFileName = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "SelsaRenBackup.com");
                    var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"SelsaRen\SelsaRen Defrag");
                    SaveAsBatchForm frm = new SaveAsBatchForm(execFileName, batchCommand.ToString(), path);
                    frm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                MetroMessage.Warning(this, ex.Message, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Builds notification command string
        /// </summary>
        /// <param name="inf">JobInfo componnet</param>
        /// <returns>String representation of notification for command</returns>
        private string NotificationCommand(JobInfo inf)
        {
            // Turns a job's notification into "/notifyevents: events:A,B emails:x,y " text. It
            // returns an empty string when the job has no notification.
            StringBuilder btch = new StringBuilder();
            if (inf.Notification != null)
            {
                // Both Success and Error must be among the notify events. For example, NotifyOn =
                // {Success} shows a warning and returns null. This method runs once for the source
                // and once per destination, so the warning can appear several times.
                if (inf.Notification.NotifyOn.Contains(NotifyEvents.Success) == false ||
                    inf.Notification.NotifyOn.Contains(NotifyEvents.Error) == false)
                {
                    //if user wants only for success, or only for failure
                    MetroMessage.Warning(this, "Only notifications for success and failure are supported", MessageBoxButtons.OK);
                    // Returning null makes the caller append nothing for this option.
                    return null;
                }
                else
                {
                    btch.Append("/notifyevents:");
                    AddSpace(btch);

                    btch.Append("events:");
                    string nt = "";
                    // Events are joined with commas and the trailing comma is trimmed, for example
                    // "Success,Error".
                    foreach (var item in inf.Notification.NotifyOn)
                    {
                        nt = nt + item.ToString() + ",";
                    }
                    nt = nt.TrimEnd(new char[] { ',' });
                    btch.Append(nt);
                    AddSpace(btch);

                    // Email addresses are joined the same way. An empty list leaves "emails:" with
                    // no value.
                    btch.Append("emails:");
                    string mails = "";
                    foreach (var item in inf.Notification.NotifyEmails)
                    {
                        mails = mails + item + ",";
                    }
                    mails = mails.TrimEnd(new char[] { ',' });
                    btch.Append(mails);
                    AddSpace(btch);
                }

            }
            return btch.ToString();
        }
        #endregion

        #endregion
    }
}
