/*
 * Handles the backup wizard's buttons: adding a credential, exporting the job as a command line,
 * generating a T-SQL script, editing the job name and description, and running the backup. The
 * export, script and run handlers first call ValidateData and then UpdateData, and only after that
 * read the shared job in m_jobInfo, the database selection in m_databases and the server in
 * m_serverInfo. Script generation and the run both copy m_jobInfo once per selected database and
 * set the copy's Database, so the form's own job is never changed. The credential handler adds its
 * result to cmbUrlCredentials, which the run handler later reads for Amazon destinations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Forms.Wizards;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraSplashScreen;
using SelsaRen.Backup.UI.Enums;
using DevExpress.XtraEditors.Repository;
using SelsaRen.Common.Db;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Forms
{
  /// <summary>
  /// BackupWizardForm
  /// </summary>
  public partial class BackupWizardForm : XtraForm
  {
    /// <summary>
    /// Btn AddCredentials click event
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">e</param>
    private void btnAddCredentials_Click(object sender, EventArgs e)
    {
      // Only the non-Amazon branch assigns and uses this variable.
      Forms.Wizards.CredentialWizard credentialWizard;

      // The destination is chosen by comparing the selected item's text with the enum name. The
      // Amazon branch adds the credential name as a plain string, while the other branch adds a
      // SqlCredentialInfo, so the type of the combo items depends on the destination.
      if (cbBackupTo.SelectedItem.ToString() == Enums.BackupAndRestoreSource.Amazon.ToString())
      {
        // The Amazon wizard is built from the credential type alone and is given no server list.
        Forms.Wizards.CredentialWizard awsCredentialWizard = new Forms.Wizards.CredentialWizard(Classes.CredentialType.Amazon);
        awsCredentialWizard.IsQuickAdd = true;
        if (awsCredentialWizard.ShowDialog() == DialogResult.OK)
        {
          // Items.Add returns the index of the new item, and selecting that index makes the new
          // credential the current choice.
          int item = cmbUrlCredentials.Properties.Items.Add(awsCredentialWizard.Credential.Name);
          cmbUrlCredentials.SelectedIndex = item;
        }
      }
      else
      {
        // Credentials for other destinations are created against a loaded SQL Server instance, so
        // this branch stops with an informational message when no server is loaded.
        if (ServerExplorer.LoadedServers.Count == 0)
        {
          MetroMessage.Info(this, string.Format(Properties.Strings.NoSqlServerToOpenTab, "add new credential"));
          return;
        }
        // The wizard is given every loaded server and starts on the one selected in cmbSqlServer.
        // The cast expects that combo to hold SqlInstanceAddress items.
        credentialWizard = new Forms.Wizards.CredentialWizard(ServerExplorer.LoadedServers, (SqlInstanceAddress)cmbSqlServer.SelectedItem);
        // Index 1 of cbBackupTo is treated as Azure. For any other index, the wizard keeps
        // whatever credential type its constructor set.
        if (cbBackupTo.SelectedIndex == 1)
        {
          credentialWizard.CredentialType = CredentialType.Azure;
        }
        // IsQuickAdd is set before the dialog opens so the wizard starts in that mode.
        credentialWizard.IsQuickAdd = true;
        if (credentialWizard.ShowDialog() == DialogResult.OK)
        {
          // The combo item holds both the credential name and its identity, unlike the name-only
          // string that the Amazon branch adds.
          SqlCredentialInfo SqlCredential = new SqlCredentialInfo(credentialWizard.Credential.Name, credentialWizard.Credential.Identity);
          int item = cmbUrlCredentials.Properties.Items.Add(SqlCredential);
          cmbUrlCredentials.SelectedIndex = item;
        }
      }
    }

    /// <summary>
    /// Save as batch click event
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">e</param>
    private void btnBatch_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      // Builds one command line of "/switch:value" tokens separated by AddSpace and offers it as a
      // batch file for SelsaRenBackup.com. Any setting the export does not write ends the method
      // with a warning before the save dialog.
      try
      {
        // UpdateData copies the form into m_jobInfo, and every token below is read from that job.
        // If validation fails, nothing is built.
        if (ValidateData())
        {
          UpdateData();
          StringBuilder parameters = new StringBuilder();
          BackupCommand backupCommand = new BackupCommand();
          // The cast throws if the job's command is not a BackupCommand. The catch at the end
          // reports that as a warning.
          backupCommand = (BackupCommand)m_jobInfo.Command;
          // Tokens appear on the command line in the order they are appended here. Each token is
          // followed by AddSpace.
          parameters.Append("/cmd:backup");
          AddSpace(parameters);

          #region server instance
          parameters.Append("/server:");
          // Only InstanceName is written, not the full instance address.
          parameters.Append(m_jobInfo.InstanceAddress.InstanceName);
          AddSpace(parameters);
          #endregion

          #region backup type
          // Only Full, Differential and Transaction can be exported. Any other type, such as Files
          // or PartialDatabase, stops the export before the save dialog opens.
          if (backupCommand.BackupType == BackupType.Full)
          {
            parameters.Append("/backuptype:Full");
            AddSpace(parameters);
          }
          else if (backupCommand.BackupType == BackupType.Differential)
          {
            parameters.Append("/backuptype:Differential ");
            AddSpace(parameters);
          }
          else if (backupCommand.BackupType == BackupType.Transaction)
          {
            parameters.Append("/backuptype:Transaction Log");
            AddSpace(parameters);
          }
          else
          {
            MetroMessage.Warning(this, "Backup type not supported", MessageBoxButtons.OK);
            return;
          }
          #endregion

          #region urlBackup
          // A URL backup writes the credential and only the first destination. With no
          // destinations, FirstOrDefault gives null, and appending a null string adds nothing
          // after "/URL:".
          if (backupCommand.IsUrl)
          {
            parameters.Append("/credential:");
            parameters.Append(backupCommand.Credentials);
            AddSpace(parameters);
            parameters.Append("/URL:");
            parameters.Append(backupCommand.Destinations.FirstOrDefault());
            AddSpace(parameters);
          }
          else
          {
            // Each destination is a separate space-separated value after the one switch.
            // Placeholders are resolved with the name of the first selected database, even when
            // several are selected. If no database is selected, the .Database access throws and
            // the outer catch reports it.
            parameters.Append("/destinations:");
            foreach (var destination in backupCommand.Destinations)
            {
              var dest = VariablesProcessor.Process(destination, m_jobInfo.InstanceAddress,
                m_databases.Where(c => c.Selected).FirstOrDefault()
                           .Database.Name, backupCommand.BackupType);
              parameters.Append(dest);
              AddSpace(parameters);
            }
          }
          #endregion

          #region databases
          // All selected databases go on one command line, unlike script generation and the run,
          // which build one job per database.
          parameters.Append("/databases:");
          foreach (SelectableDatabase database in m_databases.Where(c => c.Selected))
          {
            parameters.Append(database.Database.Name);
            AddSpace(parameters);
          }
          #endregion

          #region mirror
          // The mirror switch is written only when at least one mirror exists. Each mirror is a
          // separate value after the switch.
          if (backupCommand.Mirrors.Count() > 0)
          {
            parameters.Append("/mirror:");
            foreach (string mirror in backupCommand.Mirrors)
            {
              parameters.Append(mirror);
              AddSpace(parameters);
            }
          }
          #endregion
          #region network resilience
          // This setting cannot be expressed on the command line, so the method warns and returns.
          // The partly built string is discarded and no save dialog appears. The cleanup and
          // keep-chain checks below work the same way.
          if (backupCommand.NetworkResilience != null)
          {
            MetroMessage.Warning(this, "Network resilience is not supported", MessageBoxButtons.OK);
            return;
          }
          #endregion

          #region BACKUP OPTIONS
          #region Backup options
          // These options are bare flags that carry no value and are written only when set.
          if (backupCommand.UseInit)
          {
            parameters.Append("/useinit");
            AddSpace(parameters);
          }
          //Use media for the backup
          if (backupCommand.UseFormat)
          {
            parameters.Append("/useformat");
            AddSpace(parameters);
          }
          if (backupCommand.CopyOnly)
          {
            parameters.Append("/copyonly");
            AddSpace(parameters);
          }
          // A value of zero or below writes no switch. For example, 14 writes
          // "/retainbackupsetdays:14".
          if (backupCommand.RetainDays > 0)
          {
            parameters.Append("/retainbackupsetdays:");
            parameters.Append(backupCommand.RetainDays);
            AddSpace(parameters);
          }
          if (backupCommand.UseSkip)
          {
            parameters.Append("/donotcheckbackupset");
            AddSpace(parameters);
          }
          #endregion

          #region After backup
          if (backupCommand.VerifyBackup)
          {
            parameters.Append("/verifybackup");
            AddSpace(parameters);
          }
          if (backupCommand.UseChecksum)
          {
            parameters.Append("/performchecksum");
            AddSpace(parameters);
          }
          if (backupCommand.ContinueOnError)
          {
            parameters.Append("/continueonerror");
            AddSpace(parameters);
          }
          #endregion

          #region Compresion
          // Only No and Yes are mapped. Any other compression value writes no switch.
          if (backupCommand.Compression == BackupCompression.No)
          {
            parameters.Append("/compression:Disabled");
            AddSpace(parameters);
          }
          else if (backupCommand.Compression == BackupCompression.Yes)
          {
            parameters.Append("/compression:Enabled");
            AddSpace(parameters);
          }
          #endregion

          #region Cleanup
          // HasValue is checked rather than the number of days, so even a value of 0 stops the
          // export.
          if (backupCommand.CleanBackupFilesOlderThanDays.HasValue)
          {
            MetroMessage.Warning(this, "Cleanup option is not supported", MessageBoxButtons.OK);
            return;
          }
          #endregion

          #region CloudSettings
          if (backupCommand.KeepChainIntact)
          {
            MetroMessage.Warning(this, "Keep chain intact is not supported", MessageBoxButtons.OK);
            return;
          }
          #endregion

          #region Encryption
          // When encryption is on, the algorithm and the encryptor name are written as two
          // separate switches.
          if (backupCommand.UseEncryprion)
          {
            parameters.Append("/encryptionalghoritm:");
            parameters.Append(backupCommand.EncryptionAlghoritm);
            AddSpace(parameters);
            parameters.Append("/encryptiontype:");
            parameters.Append(backupCommand.EncryptorName);
            AddSpace(parameters);
          }
          #endregion
          #endregion

          #region notifications
          if (m_jobInfo.Notification != null)
          {
            // The job must notify on both Failed and Success, or the export stops. A set that has
            // both plus other events passes this check, and the other events are written too.
            if (!m_jobInfo.Notification.NotifyOn.Contains(NotifyEvents.Failed) || !
              m_jobInfo.Notification.NotifyOn.Contains(NotifyEvents.Success))
            {
              MetroMessage.Warning(this, "Only notifications for success and failure are supported", MessageBoxButtons.OK);
              return;
            }
            // The switch is followed by a separator and then the "events:" and "emails:"
            // sub-tokens, each as its own space-separated value.
            parameters.Append("/notifyevents:");
            AddSpace(parameters);
            parameters.Append("events:");
            string NotifyOnValue = "";
            foreach (NotifyEvents notificationEvents in m_jobInfo.Notification.NotifyOn)
            {
              // Events are written in collection order, each followed by a comma. For example,
              // Failed and Success build "Failed,Success,", and the TrimEnd below reduces it to
              // "Failed,Success".
              NotifyOnValue += notificationEvents.ToString() + ",";
            }
            NotifyOnValue = NotifyOnValue.TrimEnd(',');
            parameters.Append(NotifyOnValue);
            AddSpace(parameters);
            parameters.Append("emails:");
            string notifyEmails = "";
            // An empty email list leaves "emails:" with nothing after it.
            foreach (string email in m_jobInfo.Notification.NotifyEmails)
            {
              notifyEmails += email + ",";
            }
            notifyEmails = notifyEmails.TrimEnd(',');
            parameters.Append(notifyEmails);
            AddSpace(parameters);
          }
          #endregion

          #region schedule
          // The schedule kind is matched by its runtime type name. A schedule whose type name
          // matches none of the four branches leaves "/scheduler:" with no value.
          if (m_jobInfo.Schedule != null)
          {
            parameters.Append("/scheduler:");
            if (m_jobInfo.Schedule.GetType().Name.Equals("OneTimeSchedule"))
            {
              // Each date and time part is written as its own key:value token without zero
              // padding. "mm:" appears twice and is told apart only by position: month 3 and
              // minute 7 give "mm:3" and later "mm:7".
              OneTimeSchedule oneTimeSchedule = (OneTimeSchedule)m_jobInfo.Schedule;
              parameters.Append("once");
              AddSpace(parameters);
              parameters.Append("dd:");
              parameters.Append(oneTimeSchedule.OccursOn.Day);
              AddSpace(parameters);
              parameters.Append("mm:");
              parameters.Append(oneTimeSchedule.OccursOn.Month);
              AddSpace(parameters);
              parameters.Append("yyyy:");
              parameters.Append(oneTimeSchedule.OccursOn.Year);
              AddSpace(parameters);
              parameters.Append("hh:");
              parameters.Append(oneTimeSchedule.OccursOn.Hour);
              AddSpace(parameters);
              parameters.Append("mm:");
              parameters.Append(oneTimeSchedule.OccursOn.Minute);
              AddSpace(parameters);
              parameters.Append("ss:");
              parameters.Append(oneTimeSchedule.OccursOn.Second);
              AddSpace(parameters);
              parameters.Append("Description:");
              parameters.Append(oneTimeSchedule.Description);
              AddSpace(parameters);
            }
            else if (m_jobInfo.Schedule.GetType().Name.Equals("DailySchedule"))
            {
              DailySchedule dailySchedule = (DailySchedule)m_jobInfo.Schedule;
              parameters.Append("daily");
              AddSpace(parameters);
              parameters.Append("every:");
              parameters.Append(dailySchedule.EveryCountDays);
              AddSpace(parameters);
              // A Type that is neither Once nor Every writes no word, but the separator after it
              // is still appended.
              if (dailySchedule.DailyOccurance.Type == DailyOccuranceType.Once)
              {
                parameters.Append("once");
              }
              else if (dailySchedule.DailyOccurance.Type == DailyOccuranceType.Every)
              {
                parameters.Append("every");
              }
              AddSpace(parameters);
              // The branch depends on whether OnceAt is set, not on Type. The else branch writes
              // the interval, the start time and the end time.
              if (dailySchedule.DailyOccurance.OnceAt != null)
              {
                parameters.Append("hh:");
                parameters.Append(dailySchedule.DailyOccurance.OnceAt.Hour);
                AddSpace(parameters);
                parameters.Append("mm:");
                parameters.Append(dailySchedule.DailyOccurance.OnceAt.Minute);
                AddSpace(parameters);
                parameters.Append("ss:");
                parameters.Append(dailySchedule.DailyOccurance.OnceAt.Second);
                AddSpace(parameters);
              }
              else
              {
                // The interval gets hour and minute tokens only. The start and end times carry "s"
                // and "e" prefixes and include seconds.
                parameters.Append("hh:");
                parameters.Append(dailySchedule.DailyOccurance.EveryCountTime.Hour);
                AddSpace(parameters);
                parameters.Append("mm:");
                parameters.Append(dailySchedule.DailyOccurance.EveryCountTime.Minute);
                AddSpace(parameters);
                parameters.Append("shh:");
                parameters.Append(dailySchedule.DailyOccurance.StartAtTime.Hour);
                AddSpace(parameters);
                parameters.Append("smm:");
                parameters.Append(dailySchedule.DailyOccurance.StartAtTime.Minute);
                AddSpace(parameters);
                parameters.Append("sss:");
                parameters.Append(dailySchedule.DailyOccurance.StartAtTime.Second);
                AddSpace(parameters);
                parameters.Append("ehh:");
                parameters.Append(dailySchedule.DailyOccurance.EndAtTime.Hour);
                AddSpace(parameters);
                parameters.Append("emm:");
                parameters.Append(dailySchedule.DailyOccurance.EndAtTime.Minute);
                AddSpace(parameters);
                parameters.Append("ess:");
                parameters.Append(dailySchedule.DailyOccurance.EndAtTime.Second);
                AddSpace(parameters);
              }
              parameters.Append("Description:");
              parameters.Append(dailySchedule.Description);
              AddSpace(parameters);
            }
            else if (m_jobInfo.Schedule.GetType().Name.Equals("WeeklySchedule"))
            {
              WeeklySchedule weeklySchedule = (WeeklySchedule)m_jobInfo.Schedule;
              parameters.Append("weekly");
              AddSpace(parameters);
              parameters.Append("every:");
              parameters.Append(weeklySchedule.EveryCountWeeks);
              AddSpace(parameters);
              parameters.Append("wd:");
              //comaSeparator days of the week
              string weekDays = weeklySchedule.EveryWeekOnDays.ToString().Replace('|', ',');
              weekDays = weekDays.Replace(" ", "");
              parameters.Append(weekDays);
              AddSpace(parameters);
              // The daily-occurrence tokens below follow the same rules as the daily schedule
              // branch.
              if (weeklySchedule.DailyOccurance.Type == DailyOccuranceType.Once)
              {
                parameters.Append("once");
              }
              else if (weeklySchedule.DailyOccurance.Type == DailyOccuranceType.Every)
              {
                parameters.Append("every");
              }
              AddSpace(parameters);
              if (weeklySchedule.DailyOccurance.OnceAt != null)
              {
                parameters.Append("hh:");
                parameters.Append(weeklySchedule.DailyOccurance.OnceAt.Hour);
                AddSpace(parameters);
                parameters.Append("mm:");
                parameters.Append(weeklySchedule.DailyOccurance.OnceAt.Minute);
                AddSpace(parameters);
                parameters.Append("ss:");
                parameters.Append(weeklySchedule.DailyOccurance.OnceAt.Second);
                AddSpace(parameters);
              }
              else
              {
                parameters.Append("hh:");
                parameters.Append(weeklySchedule.DailyOccurance.EveryCountTime.Hour);
                AddSpace(parameters);
                parameters.Append("mm:");
                parameters.Append(weeklySchedule.DailyOccurance.EveryCountTime.Minute);
                AddSpace(parameters);
                parameters.Append("shh:");
                parameters.Append(weeklySchedule.DailyOccurance.StartAtTime.Hour);
                AddSpace(parameters);
                parameters.Append("smm:");
                parameters.Append(weeklySchedule.DailyOccurance.StartAtTime.Minute);
                AddSpace(parameters);
                parameters.Append("sss:");
                parameters.Append(weeklySchedule.DailyOccurance.StartAtTime.Second);
                AddSpace(parameters);
                parameters.Append("ehh:");
                parameters.Append(weeklySchedule.DailyOccurance.EndAtTime.Hour);
                AddSpace(parameters);
                parameters.Append("emm:");
                parameters.Append(weeklySchedule.DailyOccurance.EndAtTime.Minute);
                AddSpace(parameters);
                parameters.Append("ess:");
                parameters.Append(weeklySchedule.DailyOccurance.EndAtTime.Second);
                AddSpace(parameters);
              }
              parameters.Append("Description:");
              parameters.Append(weeklySchedule.Description);
              AddSpace(parameters);
            }
            else if (m_jobInfo.Schedule.GetType().Name.Equals("MonthlySchedule"))
            {
              MonthlySchedule monthlySchedule = (MonthlySchedule)m_jobInfo.Schedule;
              parameters.Append("monthly");
              AddSpace(parameters);
              parameters.Append("every:");
              parameters.Append(monthlySchedule.EveryCountMonths);
              AddSpace(parameters);
              // An OnMonthDay of 0 means no fixed day is written. The segment is written as "on:"
              // followed by the segment and the weekday joined by a comma. If both a day and a
              // segment are set, both tokens are written.
              if (monthlySchedule.OnMonthDay != 0)
              {
                parameters.Append("onday:");
                parameters.Append(monthlySchedule.OnMonthDay);
                AddSpace(parameters);
              }
              if (monthlySchedule.OnMonthSegment != MonthlySegment.Undefined)
              {
                parameters.Append("on:");
                parameters.Append(monthlySchedule.OnMonthSegment);
                parameters.Append(",");
                parameters.Append(monthlySchedule.OnMonthWeekDay);
                AddSpace(parameters);
              }
              if (monthlySchedule.DailyOccurance.Type == DailyOccuranceType.Once)
              {
                parameters.Append("once");
              }
              else if (monthlySchedule.DailyOccurance.Type == DailyOccuranceType.Every)
              {
                parameters.Append("every");
              }
              AddSpace(parameters);
              if (monthlySchedule.DailyOccurance.OnceAt != null)
              {
                parameters.Append("hh:");
                parameters.Append(monthlySchedule.DailyOccurance.OnceAt.Hour);
                AddSpace(parameters);
                parameters.Append("mm:");
                parameters.Append(monthlySchedule.DailyOccurance.OnceAt.Minute);
                AddSpace(parameters);
                parameters.Append("ss:");
                parameters.Append(monthlySchedule.DailyOccurance.OnceAt.Second);
                AddSpace(parameters);
              }
              else
              {
                parameters.Append("hh:");
                parameters.Append(monthlySchedule.DailyOccurance.EveryCountTime.Hour);
                AddSpace(parameters);
                parameters.Append("mm:");
                parameters.Append(monthlySchedule.DailyOccurance.EveryCountTime.Minute);
                AddSpace(parameters);
                parameters.Append("shh:");
                parameters.Append(monthlySchedule.DailyOccurance.StartAtTime.Hour);
                AddSpace(parameters);
                parameters.Append("smm:");
                parameters.Append(monthlySchedule.DailyOccurance.StartAtTime.Minute);
                AddSpace(parameters);
                parameters.Append("sss:");
                parameters.Append(monthlySchedule.DailyOccurance.StartAtTime.Second);
                AddSpace(parameters);
                parameters.Append("ehh:");
                parameters.Append(monthlySchedule.DailyOccurance.EndAtTime.Hour);
                AddSpace(parameters);
                parameters.Append("emm:");
                parameters.Append(monthlySchedule.DailyOccurance.EndAtTime.Minute);
                AddSpace(parameters);
                parameters.Append("ess:");
                parameters.Append(monthlySchedule.DailyOccurance.EndAtTime.Second);
                AddSpace(parameters);
              }
              parameters.Append("Description:");
              parameters.Append(monthlySchedule.Description);
              AddSpace(parameters);
            }
          }
          #endregion

          // The finished string ends with the separator added after its last token.
          string includedParameter = parameters.ToString();

          // The batch file targets the console executable located next to the entry assembly of
          // the running program.
          string appPath = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), "SelsaRenBackup.com");
          // The suggested save folder sits under the user's Documents (Personal) folder.
          string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"SelsaRen\SelsaRen Defrag");

          // The dialog is kept in a field so that KeyOverride can close it.
          saveAsBatchForm = new SaveAsBatchForm(appPath, includedParameter, path);
          saveAsBatchForm.KeyPreview = true;
          // KeyPreview lets the form see Escape before the focused control does. The handler is
          // attached to each new dialog.
          saveAsBatchForm.KeyDown += new KeyEventHandler(KeyOverride);

          saveAsBatchForm.ShowDialog();
        }
      }
      catch (Exception ex)
      {
        // Any failure in building the string or showing the dialog is logged by message only and
        // shown as a warning.
        Logger.Error(ex.Message);
        MetroMessage.Warning(this, ex.Message, MessageBoxButtons.OK);
      }
    }

    /// <summary>
    /// Key down event
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">e</param>
    private void KeyOverride(object sender, KeyEventArgs e)
    {
      // The Escape key closes the batch dialog stored in the field, which is the instance created
      // in btnBatch_ItemClick.
      if (e.KeyCode == Keys.Escape)
      {
        saveAsBatchForm.Close();
      }
    }

    /// <summary>
    /// generate script button click event
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">e</param>
    private void btnGenerateScript_Click(object sender, EventArgs e)
    {
      try
      {
        // As with the export, UpdateData must run before m_jobInfo is copied, so that each copy
        // carries the current form values.
        if (ValidateData())
        {
          UpdateData();
          List<string> databases = new List<string>();
          List<JobInfo> jobs = new List<JobInfo>();
          // One job copy is made per selected database, and each gets its own Database, so
          // m_jobInfo itself is left unchanged.
          foreach (SelectableDatabase selectableDatabase in m_databases.Where(c => c.Selected))
          {
            // made a copy of the original job
            var job = m_jobInfo.Copy();
            // get the command from the copy job
            BackupCommand backupCommand = (job.Command as BackupCommand);
            // The database is set before the recovery model is read below, because that check
            // reads it from the command.
            backupCommand.Database = selectableDatabase.Database;
            if (backupCommand.BackupType == BackupType.Files ||
                backupCommand.BackupType == BackupType.PartialDatabase)
            {
              if (selectableDatabase != null && selectableDatabase.SelectedFilesOrFilegroups != null)
              {                
                // Brackets and commas both act as separators and empty pieces are dropped, so
                // "[Primary],[Data2]" becomes the two names "Primary" and "Data2".
                backupCommand.FilesOrFilegroups = selectableDatabase.SelectedFilesOrFilegroups.Split(new Char[] { '[', ',', ']' }, StringSplitOptions.RemoveEmptyEntries);
              }                
            }
            if (backupCommand.BackupType == BackupType.Transaction ||
                backupCommand.BackupType == BackupType.Files ||
                backupCommand.BackupType == BackupType.PartialDatabase)
            {
              // Here the simple-recovery question is asked inside the loop, once for each affected
              // database. Answering No returns before the wait form or any script is created. The
              // OK handler, by contrast, asks once after its loop.
              if (backupCommand.Database.RecoveryModel == "SIMPLE")
              {
                if (MetroMessage.Question(this, Strings.SimpleRecoveryModelDatabase, MessageBoxButtons.YesNo) == DialogResult.No)
                {
                  return;
                }

              }
            }
            databases.Add(selectableDatabase.Database.Name);
            jobs.Add(job);
          }
          // The wait form is shown here, and both this path and the catch below close it.
          SplashScreenManager.ShowDefaultWaitForm(this, true, true, "Please wait", "Generating script...");
          SqlConnectionInfo sqlConnCurrentLoggedInfo = null;
          try
          {
            // If this lookup throws, the exception is only logged. The login read below then
            // throws on the null result, and the outer catch closes the wait form and shows the
            // message.
            sqlConnCurrentLoggedInfo = XController.Instance.GetAgentConnectionInfo(m_serverInfo.Address);
          }
          catch (Exception ex)
          {
            Logger.Exception(ex);
          }

          string login = sqlConnCurrentLoggedInfo.SqlParameters.LoginInfo.Login;
          string password = sqlConnCurrentLoggedInfo.SqlParameters.LoginInfo.Password;

          #region WinOrSql            
          bool windowsAuthentification = false;
          // The login and password are passed to the session whether or not Windows authentication
          // is used.
          if (sqlConnCurrentLoggedInfo.SqlParameters.Authentication == SqlServerAuthentication.Windows)
          {
            windowsAuthentification = true;
          }
          #endregion

          // The session points at the master database on the instance's full address. It is handed
          // to ScriptShower.
          CurrentSession currentSession = new CurrentSession(sqlConnCurrentLoggedInfo.InstanceAddress.FullAddress, "master",
            windowsAuthentification, login, password);

          ScriptGeneratorHelper generator = new ScriptGeneratorHelper("Backup");
          // AppendText adds to the generator's file, creating it if needed. A header naming every
          // database comes first, then one command per job in selection order. The writer is
          // disposed before ScriptShower opens the file.
          using (StreamWriter sw = File.AppendText(generator.Filename))
          {
            generator.AddScriptHeader(databases, sqlConnCurrentLoggedInfo.InstanceAddress.MachineAddress, sw);
            foreach (JobInfo jobItem in jobs)
            {
              string command = ((jobItem.Command as BackupCommand).GetBackupTSQLScript());
              string database = jobItem.Command.DatabaseName;
              generator.AddScriptCommand(command, sw, database);
            }
          }

          ScriptShower scriptShower = new ScriptShower(generator.Filename, null, true, generator.FileInfo.ToString(), true, true, currentSession);
          // The wait form is closed before the modal script window opens.
          SplashScreenManager.CloseDefaultWaitForm();
          scriptShower.ShowDialog();
        }
      }
      catch (Exception ex)
      {
        SplashScreenManager.CloseDefaultWaitForm();
        Logger.Error(ex.Message);
        MetroMessage.Warning(this, ex.Message, MessageBoxButtons.OK);
      }
    }
    #region Validation
    /// <summary>
    /// Job description button click event
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">e</param>
    private void btnJobDescription_Click(object sender, EventArgs e)
    {
      // The name generator needs the server address, so without a server this handler only shows a
      // message.
      if (m_serverInfo == null)
      {
        MetroMessage.Info(this, Strings.ServerInstanceIsNotProvided);
        return;
      }
      BackupFilenameGenerator backupFilenameGenerator = new BackupFilenameGenerator(GeneratorMode.EditJobDescription, m_serverInfo.Address, tbxBackupDescription.Text);
      // ChooseDef is 1 while the dialog is open and is set back to 0 afterwards, whether the user
      // confirms or cancels.
      backupFilenameGenerator.ChooseDef = 1;
      if (backupFilenameGenerator.ShowDialog() == DialogResult.OK)
      {
        // The box is cleared first so that AddText places the generated text into an empty
        // description.
        tbxBackupDescription.Text = "";
        AddText(backupFilenameGenerator.Filename, tbxBackupDescription);
      }
      backupFilenameGenerator.ChooseDef = 0;
    }

    /// <summary>
    /// BtnBackupNameClick
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">e</param>
    private void btnJobName_Click(object sender, EventArgs e)
    {
      // This follows the same flow as btnJobDescription_Click, but in EditJobName mode and writing
      // to tbxBackupName.
      if (m_serverInfo == null)
      {
        MetroMessage.Info(this, Strings.ServerInstanceIsNotProvided);
        return;
      }
      BackupFilenameGenerator backupFilenameGenerator = new BackupFilenameGenerator(GeneratorMode.EditJobName, m_serverInfo.Address, tbxBackupName.Text);
      // As in the description handler, ChooseDef is 1 only while the dialog is open.
      backupFilenameGenerator.ChooseDef = 1;
      if (backupFilenameGenerator.ShowDialog() == DialogResult.OK)
      {
        tbxBackupName.Text = "";
        AddText(backupFilenameGenerator.Filename, tbxBackupName);
      }
      backupFilenameGenerator.ChooseDef = 0;
    }
    /// <summary>
    /// Ok button click event
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">e</param>
    private async void btnOk_Click(object sender, EventArgs e)
    {
      // Nothing is run unless validation passes. UpdateData then refreshes m_jobInfo before the
      // per-database copies are made.
      if (ValidateData())
      {
        UpdateData();
        bool simpleDatabase = false;
        #region create backup commands
        List<JobInfo> jobs = new List<JobInfo>();
        // Each selected database gets its own copy of the job, so TaskExcutionForm receives one
        // job per database.
        foreach (SelectableDatabase selectableDatabase in m_databases.Where(c => c.Selected))
        {
          // made a copy of the original job
          var job = m_jobInfo.Copy();
          // get the command from the copy job
          BackupCommand backupCommand = (job.Command as BackupCommand);

          // For Amazon, every job gets its own AwsData built from the selected bucket and
          // credential. The region is looked up once per selected database, and this code expects
          // both combos to have a selection.
          if (cbBackupTo.SelectedItem.ToString() == Enums.BackupAndRestoreSource.Amazon.ToString())
          {
            #region AWS
            backupCommand.AwsData = new AwsData();
            backupCommand.AwsData.IsAmazon = true;
            backupCommand.AwsData.Bucket = cbBucket.SelectedItem.ToString();
            backupCommand.AwsData.Region = AWSHelper.GetAwsRegion(AWSHelper.GetAWSCredential(cmbUrlCredentials.SelectedItem.ToString()), cbBucket.SelectedItem.ToString());
            backupCommand.AwsData.AccessKey = AWSHelper.GetAWSCredentialAccessKey(cmbUrlCredentials.SelectedItem.ToString());
            backupCommand.AwsData.SecretKey = AWSHelper.GetAWSCredentialSecretKey(cmbUrlCredentials.SelectedItem.ToString());
            #endregion
          }
          backupCommand.Database = selectableDatabase.Database;
          if (backupCommand.BackupType == BackupType.Files ||
              backupCommand.BackupType == BackupType.PartialDatabase)
          {
            if (selectableDatabase != null && selectableDatabase.SelectedFilesOrFilegroups != null)
            {
              backupCommand.FilesOrFilegroups = selectableDatabase.SelectedFilesOrFilegroups.Split(new Char[] { '[', ',', ']' }, StringSplitOptions.RemoveEmptyEntries);
            }

          }
          if (backupCommand.BackupType == BackupType.Transaction ||
              backupCommand.BackupType == BackupType.Files ||
              backupCommand.BackupType == BackupType.PartialDatabase
            )
          {
            // Unlike script generation, this only sets a flag. After the loop the question is
            // asked once, and answering No drops every job that was built.
            if (backupCommand.Database.RecoveryModel == "SIMPLE")
            {
              simpleDatabase = true;
            }
          }
          jobs.Add(job);
        }
        if (simpleDatabase)
        {
          if (MetroMessage.Question(this, Strings.SimpleRecoveryModelDatabase, MessageBoxButtons.YesNo) == DialogResult.No)
          {
            return;
          }
        }
        #endregion
        // The execution dialog runs all the jobs. Only an OK result sets this form's DialogResult
        // to OK.
        TaskExcutionForm taskExcutionForm = new TaskExcutionForm(jobs, false);
        if (taskExcutionForm.ShowDialog() == DialogResult.OK)
        {
          this.DialogResult = DialogResult.OK;
        }
        // The server refresh is awaited after the execution dialog closes, whatever its result.
        // Because the method is async void, exceptions from this call reach no caller.
        await ServerExplorer.RefreshServers();
      }
    }
    #endregion
  }
}
