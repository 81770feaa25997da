/*
 * Collects the backup wizard's control values into a BackupCommand wrapped in a JobInfo, checks
 * them beforehand, and keeps the database and file summary boxes and the URL preview up to date.
 * The selector dialogs work on the shared m_databases list, and UpdateDatabasesAndFilegroups then
 * rebuilds the summary text from it. cbBackupTo chooses the target: index 0 means disk
 * destinations and mirrors, index 1 means a URL with credentials, and any other entry is compared
 * by its text with the Amazon source. UpdateData relies on conditions that ValidateData checks,
 * such as an encryptor being present when encryption is on.
 */
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Enums;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.UI.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SelsaRen.Backup.UI.Forms
{
    public partial class BackupWizardForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Opens the database selector on m_databases and, if the dialog returns OK, rebuilds the
        /// summary text from that same list.
        /// </summary>
        private void tbDatabases_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var backupType = GetBackupType();

            var isFileOrFilegroupBackup =
                backupType == BackupType.File ||
                backupType == BackupType.Filegroup;

            // The flag tells the selector whether file and filegroup choices are needed as well as
            // databases.
            var form = new DatabaseSelectorForm(m_databases, isFileOrFilegroupBackup);

            if (form.ShowDialog() == DialogResult.OK)
            {
                UpdateDatabasesAndFilegroups();
            }
        }

        /// <summary>
        /// Only File and Filegroup backup types open the selector here. Every other type only shows
        /// a hint telling the user to pick one of those types.
        /// </summary>
        private void tbFilesOrFilegroups_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var backupType = GetBackupType();
            switch (backupType)
            {
                case BackupType.File:
                case BackupType.Filegroup:

                    // Within this case the flag is always true, because only File or Filegroup
                    // reach it.
                    var isFileOrFilegroupBackup =
                       backupType == BackupType.File ||
                       backupType == BackupType.Filegroup;

                    var form = new DatabaseSelectorForm(m_databases, isFileOrFilegroupBackup);

                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        UpdateDatabasesAndFilegroups();
                    }
                    break;
                default:
                    MetroMessage.Info(this, Strings.PleaseSelectFilesAndFilegroupsForBackupType);
                    break;
            }
        }

        private void tbUrlFilename_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {

        }

        /// <summary>
        /// Builds a fresh BackupCommand from the current control state and stores it in m_jobInfo
        /// together with the schedule and notification settings.
        /// </summary>
        private bool UpdateData()
        {
            BackupCommand backup = new BackupCommand();
            backup.BackupType = GetBackupType();
            backup.BackupsetName = tbxBackupName.Text;
            backup.BackupsetDescription = tbxBackupDescription.Text;

            // Index 0 is disk: each entry's Path becomes a destination or mirror, keeping list
            // order.
            if (cbBackupTo.SelectedIndex == 0)
            {
                backup.Destinations = m_destinations.Select(c => c.Path).ToArray();
                backup.Mirrors = m_mirrors.Select(c => c.Path).ToArray();
            }
            else if (cbBackupTo.SelectedIndex == 1)
            {
                backup.IsUrl = true;
                // The credentials are taken from the editor's EditValue, not from SelectedItem as
                // in validation.
                backup.Credentials = cmbUrlCredentials.EditValue.ToString();
                backup.Destinations = new string[] { tbUrl.Text };
            }
            else if (cbBackupTo.SelectedItem.ToString() == BackupAndRestoreSource.Amazon.ToString())
            {
                backup.IsUrl = true;
                backup.Credentials = cmbUrlCredentials.EditValue.ToString();
                backup.Destinations = new string[] { Settings.Default.Path + @"\" + tbUrlFilename.Text };
            }

            backup.UseInit = chkInitializeMedia.Checked;
            backup.UseFormat = chkFormatMedia.Checked;
            backup.SnapshotBackup = chkSnapshot.Checked;
            backup.TruncateTransactionLog = rbTruncateTheTransactionLog.Checked;

            // CopyOnly is set only for Full, TransactionLog and File backups. Other types keep the
            // command's default.
            if (backup.BackupType == BackupType.Full ||
                backup.BackupType == BackupType.TransactionLog ||
                backup.BackupType == BackupType.File)
            {
                backup.CopyOnly = chkCopyOnly.Checked;
            }

            if (chkRetainBackupSet.Checked)
            {
                // int.Parse throws if the retain-days text is not a whole number.
                backup.RetainDays = int.Parse(intRetainBackupSetForDays.Text);
            }
            backup.UseSkip = chkDoNotCheckBackupSetExpiration.Checked;
            backup.VerifyBackup = chkVerifyBackupWhenFinished.Checked;

            backup.UseChecksum = chkPerformChecksumBeforeWritingToMedia.Checked;
            backup.ContinueOnError = chkContinueOnError.Checked;
            // When the default server settings are chosen, Compression is left unset. Otherwise it
            // is Yes or No, following the radio button.
            if (!rbUseTheDefaultServerSettings.Checked)
            {
                backup.Compression = rbUseCompression.Checked ? BackupCompression.Yes : BackupCompression.No;
            }
            backup.UseEncryprion = chkEncryptBackup.Checked;
            // The algorithm and encryptor are read only when encryption is checked. GetEncryptor's
            // result is used without a null check, so ValidateData's encryptor check must pass
            // first.
            if (chkEncryptBackup.Checked)
            {
                backup.EncryptionAlghoritm = (EncryptionAlghoritm)cmbEncryptionAlgorithm.SelectedItem;
                var encryptor = GetEncryptor();
                backup.EncryptorType = encryptor.Type;
                backup.EncryptorName = encryptor.Name;
            }
            // File cleanup applies only to disk targets. An unchecked box yields null rather than
            // a day count.
            if (cbBackupTo.SelectedIndex == 0)
            {
                backup.CleanBackupFilesOlderThanDays = chkDeleteBackupFilesOlderThan.Checked ? (int?)intDeleteBackupFilesOlderThanDays.Value : null;
            }

            backup.KeepChainIntact = chkKeepChainIntact.Checked;

            // In edit mode the new JobInfo keeps the existing job's Id and Enabled flag. Otherwise
            // a job is created with the parameterless constructor.
            if (EditMode)
            {
                m_jobInfo = new JobInfo(JobInfo.Id, JobInfo.Enabled)
                {
                    InstanceAddress = m_serverInfo.Address,
                    Command = backup,
                    Schedule = schedule.ScheduleInfo,
                    Notification = notification.NotificationInfo
                };
            }
            else
            {
                m_jobInfo = new JobInfo()
                {
                    InstanceAddress = m_serverInfo.Address,
                    Command = backup,
                    Schedule = schedule.ScheduleInfo,
                    Notification = notification.NotificationInfo
                };
            }

            if (chkBackupResiliance.Checked)
            {
                // The arguments are the seconds to wait after each failure and the maximum number
                // of retries.
                backup.NetworkResilience = new NetworkResilience((int)intAfterEachSeconds.Value, (int)intRetryUpToTimes.Value);
            }

            // The result is always true; failures surface as exceptions, not as a false return.
            return true;
        }

        /// <summary>
        /// Refreshes the two summary text boxes from the selected entries in m_databases.
        /// </summary>
        private void UpdateDatabasesAndFilegroups()
        {
            var backupType = GetBackupType();

            var isFileOrFilegroupBackup =
               backupType == BackupType.File ||
               backupType == BackupType.Filegroup;

            // For example, if databases A and B are selected, the text becomes "A; B".
            tbDatabases.Text = string.Join("; ", m_databases.Where(c => c.Selected).Select(c => c.Database.Name));

            // The box is cleared first, so backup types other than File and Filegroup always show
            // it empty.
            tbFilesOrFilegroups.Text = String.Empty;
            if (isFileOrFilegroupBackup)
            {
                tbFilesOrFilegroups.Text = string.Join("; ",
                   m_databases.Where(c => c.Selected).Select(c => $"{c.SelectedFilesOrFilegroups}"));
            }
        }

        /// <summary>
        /// Rebuilds the URL preview from URLFORMAT, but only when the URL target (index 1) is
        /// selected. Any placeholder whose input is still blank stays in the text as is.
        /// </summary>
        private void url_EditValueChanged(object sender, EventArgs e)
        {
            switch (cbBackupTo.SelectedIndex)
            {
                case 1:
                    var url = string.Copy(URLFORMAT);
                    if (cmbUrlCredentials.SelectedItem != null)
                    {
                        var selectedCredentials = cmbUrlCredentials.SelectedItem as SqlCredentialInfo;
                        // The account placeholder is filled from the selected credential's
                        // Identity.
                        url = url.Replace("<account>", selectedCredentials.Identity);
                    }
                    if (!string.IsNullOrWhiteSpace(tbUrlContainer.Text))
                    {
                        url = url.Replace("<container>", tbUrlContainer.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(tbUrlFilename.Text))
                    {
                        url = url.Replace("<filename>", tbUrlFilename.Text);
                    }
                    tbUrl.Text = url;
                    break;
                case 2:
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Checks the inputs in a fixed order. At the first failure it shows one message and
        /// returns false, so later problems are reported only after earlier ones are fixed.
        /// </summary>
        private bool ValidateData()
        {
            if (m_serverInfo == null)
            {
                MetroMessage.Info(this, Strings.ServerInstanceIsNotProvided);
                return false;
            }

            // At least one database must be selected.
            if (m_databases.Count(c => c.Selected) == 0)
            {
                MetroMessage.Info(this, Strings.DatabaseIsNotProvided);
                return false;
            }

            var backupType = GetBackupType();

            if (backupType == BackupType.File ||
                backupType == BackupType.Filegroup)
            {
                // This tests the summary text built by UpdateDatabasesAndFilegroups, not
                // m_databases directly.
                if (tbFilesOrFilegroups.Text.Trim() == String.Empty)
                {
                    MetroMessage.Info(this, Strings.FilesAndFilegroupsIsNotProvided);
                    return false;
                }
            }

            if (cbBackupTo.SelectedIndex == 0)
            {
                // Mirrors are optional, but if any are given their count must equal the
                // destinations. For example, two destinations with no mirrors pass, while two
                // destinations with one mirror fail.
                if (m_destinations.Count == 0)
                {
                   MetroMessage.Info(this, Strings.DestinationFilenameIsNotProvided);
                    return false;
                }
                else if (m_mirrors.Count > 0 && m_mirrors.Count != m_destinations.Count)
                {
                    MetroMessage.Info(this, Strings.DestinationsAndMirrorsCountMustMatch);
                    return false;
                }
            }
            else if (cbBackupTo.SelectedIndex == 1)
            {
                // A URL target needs a filename, credentials and a container, checked in that
                // order.
                if (string.IsNullOrWhiteSpace(tbUrlFilename.Text))
                {
                    MetroMessage.Info(this, Strings.DestinationFilenameIsNotProvided);
                    return false;
                }
                if (cmbUrlCredentials.SelectedItem == null)
                {
                    MetroMessage.Info(this, Strings.CredentialsAreNotProvided);
                    return false;
                }
                if (string.IsNullOrWhiteSpace(tbUrlContainer.Text))
                {
                    MetroMessage.Info(this, Strings.ContainterIsNotProvided);

                    return false;
                }
            }
            else if (cbBackupTo.SelectedItem.ToString() == BackupAndRestoreSource.Amazon.ToString())
            {
                // The Amazon target needs a filename, credentials and a bucket instead of a
                // container.
                if (string.IsNullOrWhiteSpace(tbUrlFilename.Text))
                {
                    MetroMessage.Info(this, Strings.DestinationFilenameIsNotProvided);

                    return false;
                }
                if (cmbUrlCredentials.SelectedItem == null)
                {
                    MetroMessage.Info(this, Strings.CredentialsAreNotProvided);
                    return false;
                }
                if (string.IsNullOrWhiteSpace(cbBucket.Text))
                {
                    MetroMessage.Info(this, Strings.BucketIsNotProvided);

                    return false;
                }
            }

            // This check lets UpdateData read the encryptor's Type and Name without testing for
            // null.
            if (chkEncryptBackup.Checked && GetEncryptor() == null)
            {
                MetroMessage.Info(this, Strings.EncryptorIsNotProvided);

                return false;
            }

            // Schedule and notification settings are validated last, by their own controls.
            if (!schedule.ValidateData())
            {
                return false;
            }
            if (!notification.ValidateData())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Lets the user build a backup filename with the generator dialog. A server instance is
        /// needed because its address is passed to the generator.
        /// </summary>
        private void btnUrlFileName_Click(object sender, EventArgs e)
        {
            if (m_serverInfo == null)
            {
                MetroMessage.Info(this, Strings.ServerInstanceIsNotProvided);
                return;
            }
            // The current filename is passed so the dialog starts from it. On OK the generated
            // name replaces it; on cancel the text stays as it was.
            var form = new BackupFilenameGenerator(GeneratorMode.EditBackupFilename, m_serverInfo.Address, tbUrlFilename.Text, null);
            if (form.ShowDialog() == DialogResult.OK)
            {
                tbUrlFilename.Text = form.Filename;
            }
        }

        /// <summary>
        /// Disposes the designer components container only when called with disposing true, then
        /// defers to the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
