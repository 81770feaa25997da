/*
 * Handles the backup wizard's control events and helper routines. Picking a server sets
 * m_serverInfo, then SetWizardNewServerSelected clears and refills the shared m_databases,
 * m_destinations, m_mirrors and m_selectableEncryptors collections and the credential combo from
 * it. Changes to destination kind, backup type and the cleanup checkboxes toggle layout visibility
 * and keep related options consistent. SetWizardEditMode loads a saved job back into the controls
 * after rebuilding those lists. btnScript_ItemClick turns each selected database into its own copy
 * of m_jobInfo and writes one T-SQL script file, which is then shown with a session on the agent
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Enums;
using SelsaRen.Backup.UI.Extensions;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.Db;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI;
using SelsaRen.Common.UI.Forms;
using DevExpress.Skins;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraLayout;
using DevExpress.XtraRichEdit.Services;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraLayout.Utils;
using System.IO;

namespace SelsaRen.Backup.UI.Forms
{
    public partial class BackupWizardForm : XtraForm
    {
        /// <summary>
        /// Button script click event, it calls button finish click and passes true to indicate that it needs to script out the command.
        /// Event should be implemented for all dialogs where such action is available (backup, restore, transaction log...).
        /// which inherits base and wizard dialog classes.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Parameter e.</param>
        void btnScript_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Any exception from validation through showing the script closes the wait form, logs
            // only the message text and shows it as a warning.
            try
            {
                // Nothing happens, and no wait form appears, when ValidateData returns false.
                if (ValidateData())
                {
                    // Once the wait form is shown, each way out closes it: the user declining the
                    // prompt, the normal path before the script dialog opens, or the catch block.
                    SplashScreenManager.ShowDefaultWaitForm(this, true, true, "Please wait", "Generating script...");
                    // UpdateData runs before m_jobInfo is copied below, so every per-database copy
                    // starts from whatever state UpdateData leaves.
                    UpdateData();
                    // The two lists are filled in step, so databaseNames[i] always names the
                    // database of jobInfos[i].
                    List<string> databaseNames = new List<string>();
                    List<JobInfo> jobInfos = new List<JobInfo>();
                    // Only databases whose Selected flag is set produce a job, in the order they
                    // appear in m_databases.
                    foreach (SelectableDatabase d in m_databases.Where(c => c.Selected))
                    {
                        // Each selected database gets a JobInfo from m_jobInfo.Copy(); its command
                        // is cast to BackupCommand and retargeted at this database.
                        JobInfo jobInfo = m_jobInfo.Copy();
                        BackupCommand backupCommand = jobInfo.Command as BackupCommand;
                        backupCommand.Database = d.Database;

                        if (backupCommand.BackupType == BackupType.Files || backupCommand.BackupType == BackupType.FilesDifferential)
                        {
                            if (d != null && d.SelectedFilesOrFilegroups != null)
                            {
                                // The filegroup text is split on brackets and commas with empty
                                // parts dropped, e.g. "[PRIMARY],[FG2]" becomes "PRIMARY" and
                                // "FG2".
                                backupCommand.FilesOrFilegroups = d.SelectedFilesOrFilegroups.Split(new[] { '[', ',', ']' }, StringSplitOptions.RemoveEmptyEntries);
                            }
                        }

                        // Log, file and file-differential backups ask for confirmation on
                        // databases that use the SIMPLE recovery model.
                        if (backupCommand.BackupType == BackupType.TransactionLog ||
                            backupCommand.BackupType == BackupType.Files ||
                            backupCommand.BackupType == BackupType.FilesDifferential)
                        {
                            if (backupCommand.Database.RecoveryModel == "SIMPLE")
                            {
                                // Answering No abandons the whole script, including databases
                                // already processed earlier in this loop.
                                if (MetroMessage.Question(this,
                                        Strings.SimpleRecoveryModelDatabase,
                                        MessageBoxButtons.YesNo) == DialogResult.No)
                                {
                                    SplashScreenManager.CloseDefaultWaitForm();
                                    return;
                                }
                            }
                        }

                        // A database is added only after its recovery-model prompt, if any, is
                        // answered Yes.
                        databaseNames.Add(d.Database.Name);
                        jobInfos.Add(jobInfo);
                    }

                    SqlConnectionInfo agentConnectionInfo = null;
                    try
                    {
                        // Failure to get the agent connection info is logged here rather than
                        // rethrown, so agentConnectionInfo keeps its null value.
                        agentConnectionInfo = XController.Instance.GetAgentConnectionInfo(m_serverInfo.Address);
                    }
                    catch (Exception innerException) {
                        Logger.Exception(innerException);
                    }

                    string login = agentConnectionInfo.SqlParameters.LoginInfo.Login;
                    string password = agentConnectionInfo.SqlParameters.LoginInfo.Password;
                    // islogintype is true only for Windows authentication; for every other
                    // authentication value it stays false.
                    bool islogintype = false;
                    if (agentConnectionInfo.SqlParameters.Authentication == SqlServerAuthentication.Windows)
                    {
                        islogintype = true;
                    }

                    // The session targets the "master" database on the agent instance's full
                    // address and is passed to ScriptShower so the script can be used against that
                    // server.
                    CurrentSession session = new CurrentSession(agentConnectionInfo.InstanceAddress.FullAddress, "master", islogintype, login, password);

                    // The "Backup" argument is passed to the helper, whose Filename is the file
                    // the script is written to and later shown.
                    var generator = new Classes.ScriptGeneratorHelper("Backup");

                    // File.AppendText opens the file for appending and creates it if absent; the
                    // using block flushes and closes it before ScriptShower reads it.
                    using (var sw = File.AppendText(generator.Filename))
                    {
                        // The header is written once for all database names and the machine
                        // address, followed by one command per job in selection order.
                        generator.AddScriptHeader(databaseNames, agentConnectionInfo.InstanceAddress.MachineAddress, sw);
                        foreach (var j in jobInfos)
                        {
                            // Each job's command is cast back to BackupCommand to build its T-SQL,
                            // which is written together with that job's database name.
                            string script = (j.Command as BackupCommand).GetBackupTSQLScript();
                            string database = j.Command.DatabaseName;

                            generator.AddScriptCommand(script, sw, database);
                        }
                    }

                    // The viewer is built while the wait form is still up, and the wait form is
                    // closed before the modal dialog opens.
                    var showScr = new ScriptShower(generator.Filename, null, true, generator.FileInfo.ToString(), true, true, session);
                    SplashScreenManager.CloseDefaultWaitForm();
                    showScr.ShowDialog();

                }
            }
            catch (Exception ex)
            {
                // The wait form is closed before the warning box is shown.
                SplashScreenManager.CloseDefaultWaitForm();
                Logger.Error(ex.Message);
                MetroMessage.Warning(this, ex.Message, MessageBoxButtons.OK);
            }
        }

        #region Control events

        void cbBucket_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Unchecking file cleanup also unchecks keep-chain-intact, so keep-chain can never stay on
        /// without cleanup.
        /// </summary>
        void ChkDeleteBackupFilesOlderThan_CheckedChanged(object sender, EventArgs e)
        {
            if (!chkDeleteBackupFilesOlderThan.Checked)
            {
                chkKeepChainIntact.Checked = false;
            }
        }
        /// <summary>
        /// Checking keep-chain-intact forces cleanup on; that change does not trigger a further
        /// change in the handler above, because cleanup is then checked.
        /// </summary>
        void ChkKeepChainIntact_CheckedChanged(object sender, EventArgs e)
        {
            if (chkKeepChainIntact.Checked)
            {
                chkDeleteBackupFilesOlderThan.Checked = true;
            }
        }

        void cmbBackupTo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the disk destination: it shows the destination, mirror and cleanup areas;
            // any other index shows only the URL page.
            bool isTo = cbBackupTo.SelectedIndex == 0;
            pageDestination.PageVisible = isTo;
            pageMirror.PageVisible = isTo;
            pageUrl.PageVisible = !isTo;
            tabDestinations.SelectedPage = isTo ? pageDestination : pageUrl;

            if (isTo)
            {
                layoutCleanup.Visibility = LayoutVisibility.Always;
            }
            else
            {
                layoutCleanup.Visibility = LayoutVisibility.Never;
            }

            // When the Amazon source is picked, the AWS container item is shown and the generic
            // container and URL items are hidden; any other source reverses this.
            bool isUrl = cbBackupTo.SelectedItem.ToString() == BackupAndRestoreSource.Amazon.ToString();
            layoutControlItemContainer.Visibility = !isUrl ? LayoutVisibility.Always : LayoutVisibility.Never;
            layoutControlItemURL.Visibility = !isUrl ? LayoutVisibility.Always : LayoutVisibility.Never;
            layoutControlItemContainerAWS.Visibility = isUrl ? LayoutVisibility.Always : LayoutVisibility.Never;

            // For Amazon, the credential combo is emptied, its selection cleared, then refilled
            // from the AWS credential list.
            if (cbBackupTo.SelectedItem.ToString() == BackupAndRestoreSource.Amazon.ToString())
            {
                cmbUrlCredentials.Properties.Items.Clear();
                cmbUrlCredentials.SelectedIndex = -1;
                cmbUrlCredentials.SetItems(AWSHelper.GetAmazonCredentialsList());
            }

            // For Azure, the server's SQL credentials are loaded only when a server is loaded and
            // has credentials.
            if (m_serverInfo?.Credentials != null)
            {
                if (cbBackupTo.SelectedItem.ToString() == BackupAndRestoreSource.Azure.ToString())
                {
                    cmbUrlCredentials.Properties.Items.Clear();
                    cmbUrlCredentials.SelectedIndex = -1;
                    cmbUrlCredentials.Properties.Items.AddRange(m_serverInfo.Credentials);
                }
            }
        }
        void cmbBackupType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Copy-only is disabled for the two differential types; the file/filegroup picker
            // shows only for file backups and the log options only for log backups.
            BackupType type = GetBackupType();
            chkCopyOnly.Enabled = type != BackupType.Differential && type != BackupType.FilesDifferential;
            layoutFilesOrFilegroups.Visibility = type == BackupType.Files || type == BackupType.FilesDifferential ? LayoutVisibility.Always : LayoutVisibility.Never;
            groupTransactionLog.Visibility = type == BackupType.TransactionLog ? LayoutVisibility.Always : LayoutVisibility.Never;
        }
        void cmbSqlServers_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The as-cast gives null when no item or a non-address item is selected.
                var serverAddress = cmbSqlServer.SelectedItem as SqlInstanceAddress;
                // Servers listed as down are rejected before anything else, leaving m_serverInfo
                // and the lists as they were.
                if (ServerExplorer.DownServers.Contains(serverAddress))
                {
                    MetroMessage.Info(this, Strings.CheckAgent);
                    return;
                }

                if (serverAddress != null)
                {
                    Cursor = Cursors.WaitCursor;
                    // The snapshot option row and two spacer items are hidden whenever a server is
                    // picked.
                    LayoutSnapshot.Visibility = LayoutVisibility.Never;
                    layoutControlItem63.Visibility = LayoutVisibility.Never;
                    emptySpaceItem17.Visibility = LayoutVisibility.Never;
                    emptySpaceItem19.Visibility = LayoutVisibility.Never;

                    // The server is found among the loaded servers by matching FullAddress;
                    // FirstOrDefault takes the first match.
                    m_serverInfo = ServerExplorer.LoadedServers.FirstOrDefault(i => i.Address.FullAddress == serverAddress.FullAddress);
                    // Azure servers are refused: the selection, m_serverInfo and the database list
                    // are all cleared before returning.
                    if (m_serverInfo.IsAzure)
                    {
                        MetroMessage.Info(this, Strings.AzureOperationsNotSupported);
                        Cursor = Cursors.Default;
                        cmbSqlServer.SelectedIndex = -1;
                        m_serverInfo = null;
                        m_databases.Clear();
                        return;
                    }
                    Cursor = Cursors.Default;
                    // SetWizardNewServerSelected reads m_serverInfo, so it must be set first, as
                    // it is above.
                    SetWizardNewServerSelected();
                    schedule.InstanceName = serverAddress.FullAddress.ToString();
                }
            }
            catch (Exception exception)
            {
                // Errors are logged with their exception and the message is shown as an info box.
                Logger.Exception(exception);
                MetroMessage.Info(this, exception.Message);
            }

        }
        void cmbUrlCredentials_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Buckets load only for the Amazon source with a credential chosen; the first bucket
            // is selected when the list is not empty, otherwise no bucket is selected.
            if (cbBackupTo.SelectedItem.ToString() == BackupAndRestoreSource.Amazon.ToString() && cmbUrlCredentials.SelectedItem != null)
            {
                var credentials = AWSHelper.GetAWSCredential(cmbUrlCredentials.SelectedItem.ToString());
                cbBucket.SetItems(AWSHelper.GetAmazonBuckets(credentials));

                if (cbBucket.Properties.Items.Count > 0)
                {
                    cbBucket.SelectedIndex = 0;
                }
            }
        }

        #endregion Control events

        #region Methods

        /// <summary>
        /// Gets the type of the backup.
        /// </summary>
        /// <returns>Backup type.</returns>
        BackupType GetBackupType()
        {
            // Index 0 and any index outside 1 to 4, such as -1 for no selection, give Database;
            // index 2, for example, gives TransactionLog.
            BackupType type = BackupType.Database;
            if (cmbBackupType.SelectedIndex == 1)
                type = BackupType.Differential;
            else if (cmbBackupType.SelectedIndex == 2)
                type = BackupType.TransactionLog;
            else if (cmbBackupType.SelectedIndex == 3)
                type = BackupType.Files;
            if (cmbBackupType.SelectedIndex == 4)
                type = BackupType.FilesDifferential;

            return type;
        }

        /// <summary>
        /// Gets the encryptor.
        /// </summary>
        /// <returns>Peresent encryptor</returns>
        SelectableEncryptor GetEncryptor()
        {
            // The encryptor is matched by name to the selected combo text; it is null when nothing
            // matches, and the first match wins if a certificate and a key share a name, since
            // certificates are added first.
            return m_selectableEncryptors.Where(item => item.Name == (string)chkCertificateOrAsymmetricKey.SelectedItem).FirstOrDefault();
        }

        /// <summary>
        /// Reverses GetBackupType, so the combo index and BackupType stay in step; an unlisted type
        /// maps to 0.
        /// </summary>
        int getTypeIndex(BackupType type)
        {
            int index = 0;
            switch (type)
            {
                case BackupType.Database:
                    index = 0;
                    break;
                case BackupType.Differential:
                    index = 1;
                    break;
                case BackupType.TransactionLog:
                    index = 2;
                    break;
                case BackupType.Files:
                    index = 3;
                    break;
                case BackupType.FilesDifferential:
                    index = 4;
                    break;
            }

            return index;
        }

        /// <summary>
        /// This function sets Destination grid's parameters and events
        /// </summary>
        void InitDestinationGrid()
        {
            backupDestinationGrid.InitGrid(DestinationGridType.Path);
            // The grid is bound to m_destinations itself, so the Add and Edit handlers change the
            // list and then only call RefreshDataSource.
            backupDestinationGrid.SetDataSource(m_destinations);
            backupDestinationGrid.AddClicked += BackupDestinationGrid_AddClicked;
            backupDestinationGrid.EditClicked += BackupDestinationGrid_EditClicked;
        }

        /// <summary>
        /// This function sets Mirror grid's parameters and events
        /// </summary>
        void InitMirrorGrid()
        {
            mirrorDestinationGrid.InitGrid(DestinationGridType.Path);
            mirrorDestinationGrid.SetDataSource(m_mirrors);
            mirrorDestinationGrid.AddClicked += MirrorDestinationGrid_AddClicked;
            mirrorDestinationGrid.EditClicked += MirrorDestinationGrid_EditClicked;
        }

        void MirrorDestinationGrid_AddClicked(object sender, EventArgs e)
        {
            // A server is required because the filename dialog is built from the server's address.
            if (m_serverInfo == null)
            {
                MetroMessage.Info(this, Strings.ServerInstanceIsNotProvided);
                return;
            }

            // The dialog is seeded with the URL filename text box's contents.
            BackupFilenameGenerator generator = new BackupFilenameGenerator(GeneratorMode.AddBackupDestination, m_serverInfo.Address, tbUrlFilename.Text);

            if (generator.ShowDialog() == DialogResult.OK)
            {
                // A mirror is added only on OK, but the grid is refreshed either way.
                m_mirrors.Add(new BackupPath() { Path = generator.Filename });
            }

            mirrorDestinationGrid.RefreshDataSource();
        }

        void MirrorDestinationGrid_EditClicked(object sender, EventArgs e)
        {
            if (m_serverInfo == null)
            {
                MetroMessage.Info(this, Strings.ServerInstanceIsNotProvided);
                return;
            }

            // Only the first checked row is edited when several are checked.
            var selectedRow = mirrorDestinationGrid.GridViewHelper.GetCheckedRowsObjects<BackupPath>().FirstOrDefault();
            if (selectedRow != null)
            {
                // The mirror is found again by its Path value, so with duplicate paths the first
                // matching entry is the one changed.
                BackupPath path = m_mirrors.Where(i => i.Path == selectedRow.Path).FirstOrDefault();

                BackupFilenameGenerator generator =
                       new BackupFilenameGenerator(GeneratorMode.AddBackupDestination, m_serverInfo.Address, path.Path);

                if (generator.ShowDialog() == DialogResult.OK)
                {
                    // The BackupPath object is changed in place, and the grid is refreshed to show
                    // the new text.
                    path.Path = generator.Filename;
                    mirrorDestinationGrid.RefreshDataSource();
                }
            }
        }

        void navigation_SelectedElementChanged(object sender, SelectedElementChangedEventArgs e)
        {
            // Each navigation element maps to one frame page; other elements leave the page
            // unchanged.
            if (e.Element == itemBackup)
            {
                navigationFrame.SelectedPage = pageBackup;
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
        /// Sets icons.
        /// </summary>
        void SetIcons()
        {
            // Nine label controls get the same small database icon, and the add-credentials button
            // gets the add icon.
            labelControl1.Appearance.Image = Icons.SqlServerDatabase.Small();
            labelControl2.Appearance.Image = Icons.SqlServerDatabase.Small();
            labelControl3.Appearance.Image = Icons.SqlServerDatabase.Small();
            labelControl4.Appearance.Image = Icons.SqlServerDatabase.Small();
            labelControl5.Appearance.Image = Icons.SqlServerDatabase.Small();
            labelControl6.Appearance.Image = Icons.SqlServerDatabase.Small();
            labelControl7.Appearance.Image = Icons.SqlServerDatabase.Small();
            labelControl8.Appearance.Image = Icons.SqlServerDatabase.Small();
            labelControl11.Appearance.Image = Icons.SqlServerDatabase.Small();
            btnAddCredentials.ImageOptions.Image = Icons.Add.Small();
        }

        /// <summary>
        /// Sets the rich text editor GUI.
        /// </summary>
        /// <param name="ctrl">The control.</param>
        void SetRichTextEditorGui(DevExpress.XtraRichEdit.RichEditControl ctrl)
        {
            // The window color is translated through the active skin so the editor follows the
            // current theme rather than the plain system color.
            Skin currentSkin = CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default.ActiveLookAndFeel);
            Color windowColor = currentSkin.TranslateColor(SystemColors.Window);

            SetColors(windowColor, ctrl);
        }

        /// <summary>
        /// Syntaxes the highlight.
        /// </summary>
        /// <param name="windowColor">Color of the window.</param>
        /// <param name="ctrl">The control.</param>
        void SetSyntaxHighlight(Color? windowColor, DevExpress.XtraRichEdit.RichEditControl ctrl)
        {
            // Does nothing when the control or its document is missing; otherwise a new service
            // replaces the one held in customSyntaxHighlightService.
            if (ctrl == null || ctrl.Document == null)
                return;

            customSyntaxHighlightService = new CustomSyntaxHighlightService(ctrl.Document);
            // The nullable color passes straight through as the default foreground.
            customSyntaxHighlightService.SetDefaultFontStyle.ForeColor = windowColor;
            ctrl.ReplaceService<ISyntaxHighlightService>(customSyntaxHighlightService);
        }

        /// <summary>
        /// Sets the variables font style.
        /// </summary>
        /// <param name="ctrl">The control.</param>
        void SetVariablesFontStyle(DevExpress.XtraRichEdit.RichEditControl ctrl)
        {
            if (ctrl == null || ctrl.Document == null ||  ctrl.Document.DefaultCharacterProperties == null)
                return;

            // The editor's default font name and size are copied from labelControl1 so its text
            // matches the form's labels.
            ctrl.Document.DefaultCharacterProperties.FontName = labelControl1.Font.FontFamily.Name;
            ctrl.Document.DefaultCharacterProperties.FontSize = labelControl1.Font.Size;
        }

        /// <summary>
        /// This function sets wizard parameters in the edit mode
        /// </summary>
        void SetWizardEditMode()
        {
            // The saved instance is selected and the lists rebuilt before the database is marked,
            // because SetWizardNewServerSelected clears m_databases.
            cmbSqlServer.SelectedItem = JobInfo.InstanceAddress;
            SetWizardNewServerSelected();

            foreach (SelectableDatabase selectableDatabase in m_databases)
            {
                // Every database whose name equals the command's database name is marked selected.
                if (selectableDatabase.Database.Name == BackupCommand.DatabaseName)
                {
                    selectableDatabase.Selected = true;
                }
            }
            UpdateDatabasesAndFilegroups();

            // The combo index is derived from the saved type, e.g. Files gives 3.
            int typeIndex = getTypeIndex(BackupCommand.BackupType);
            cmbBackupType.SelectedIndex = typeIndex;

            tbxBackupDescription.Text = BackupCommand.BackupsetDescription;
            tbxBackupName.Text = BackupCommand.BackupsetName;

            if (BackupCommand.IsUrl)
            {
                // For URL jobs, index 1 is selected and the credential whose Name matches is
                // chosen; since the loop does not stop, the last match wins.
                cbBackupTo.SelectedIndex = 1;
                for (int i = 0; i < cmbUrlCredentials.Properties.Items.Count; i++)
                {
                    SqlCredentialInfo credential = cmbUrlCredentials.Properties.Items[i] as SqlCredentialInfo;
                    if (credential != null && credential.Name == BackupCommand.Credentials)
                    {
                        cmbUrlCredentials.EditValue = credential;
                    }
                }
                // The saved destinations are appended to whatever text tbUrl already holds, with
                // no separator between them.
                foreach (string s in BackupCommand.Destinations)
                {
                    tbUrl.Text += s;
                }

                var p = tbUrl.Text.Split('/');

                // The container is the eighth slash-separated part when there are at least eight
                // parts, e.g. "a/b/c/d/e/f/g/h" gives "h", and empty otherwise.
                tbUrlContainer.Text = p.Length > 7 ? p[7] : string.Empty;
            }
            else if (BackupCommand.Destinations != null)
            {
                // Disk jobs reach this branch only when Destinations is not null.
                cbBackupTo.SelectedIndex = 0;

                m_destinations.Clear();
                foreach (string dest in BackupCommand.Destinations)
                {
                    m_destinations.Add(new BackupPath() { Path = dest });
                }
                backupDestinationGrid.RefreshDataSource();
                if (BackupCommand.Mirrors == null)
                {
                    // A null mirror array is replaced on the command itself with an empty array,
                    // so the loop below runs zero times.
                    BackupCommand.Mirrors = new string[0];
                }
                m_mirrors.Clear();
                foreach (string m in BackupCommand.Mirrors)
                {
                    m_mirrors.Add(new BackupPath() { Path = m });
                }
                mirrorDestinationGrid.RefreshDataSource();
            }

            chkInitializeMedia.Checked = BackupCommand.UseInit;
            chkFormatMedia.Checked = BackupCommand.UseFormat;
            chkSnapshot.Checked = BackupCommand.SnapshotBackup;
            rbTruncateTheTransactionLog.Checked = BackupCommand.TruncateTransactionLog;
            chkCopyOnly.Checked = BackupCommand.CopyOnly;
            // A RetainDays of 0 means no retention, so the checkbox is set only for other values
            // and is never cleared here.
            if (BackupCommand.RetainDays != 0)
            {
                chkRetainBackupSet.Checked = true;
                intRetainBackupSetForDays.Text = BackupCommand.RetainDays.ToString();

            }
            chkDoNotCheckBackupSetExpiration.Checked = BackupCommand.UseSkip;
            chkVerifyBackupWhenFinished.Checked = BackupCommand.VerifyBackup;
            chkPerformChecksumBeforeWritingToMedia.Checked = BackupCommand.UseChecksum;
            chkContinueOnError.Checked = BackupCommand.ContinueOnError;

            // The three compression values map to three radio buttons; Default selects the
            // server-settings button and clears the other two.
            if (BackupCommand.Compression != BackupCompression.Default)
            {
                rbUseTheDefaultServerSettings.Checked = false;
                rbUseCompression.Checked = BackupCommand.Compression == BackupCompression.On;
                rbDoNotUseCompression.Checked = BackupCommand.Compression == BackupCompression.Off;
            }
            else
            {
                rbUseTheDefaultServerSettings.Checked = true;
                rbUseCompression.Checked = false;
                rbDoNotUseCompression.Checked = false;
            }

            chkEncryptBackup.Checked = BackupCommand.UseEncryprion;
            if (BackupCommand.UseEncryprion)
            {
                // The algorithm is restored only when encryption is on.
                cmbEncryptionAlgorithm.SelectedItem = BackupCommand.EncryptionAlghoritm;
            }
            if (BackupCommand.CleanBackupFilesOlderThanDays != null)
            {
                chkDeleteBackupFilesOlderThan.Checked = true;
                // The nullable day count goes through its string form to a decimal for the editor,
                // e.g. 14 becomes 14m.
                intDeleteBackupFilesOlderThanDays.Value =
                    decimal.Parse(BackupCommand.CleanBackupFilesOlderThanDays.ToString());
            }
            // This runs after the cleanup checkbox is set; if true, its change handler checks the
            // cleanup box as well.
            chkKeepChainIntact.Checked = BackupCommand.KeepChainIntact;

            // Schedule, notification, job id and instance name are copied from the job into the
            // schedule and notification controls.
            schedule.ScheduleInfo = JobInfo.Schedule;
            notification.NotificationInfo = JobInfo.Notification;
            schedule.JobId = JobInfo.Id;
            schedule.InstanceName = JobInfo.InstanceAddress.ToString();
        }

        /// <summary>
        /// This function sets wizard parameters for the newly selected server
        /// </summary>
        void SetWizardNewServerSelected()
        {
            // Every per-server list and combo is cleared first, so switching servers never mixes
            // entries from two servers.
            m_databases.Clear();
            m_destinations.Clear();
            m_mirrors.Clear();
            chkCertificateOrAsymmetricKey.Properties.Items.Clear();
            m_selectableEncryptors.Clear();
            cmbUrlCredentials.Properties.Items.Clear();

            if (m_serverInfo != null)
            {
                foreach (DatabaseInfo databaseInfo in m_serverInfo.Databases)
                {
                    // Every database of the server is added unselected.
                    m_databases.Add(new SelectableDatabase(false, databaseInfo));
                }

                // Directory.Exists checks the saved BackupPath on this machine; if it is missing,
                // the server's default backup directory is used instead.
                if (!Directory.Exists(Settings.Default.BackupPath))
                {
                    Settings.Default.Path = Path.Combine(m_serverInfo.DefaultBackupDirectory);
                }
                else
                {
                    Settings.Default.Path = Settings.Default.BackupPath;
                }

                // One default destination is added, whose file name uses the placeholder tokens
                // shown.
                m_destinations.Add(new BackupPath() { Path = Path.Combine(Settings.Default.Path, "%Database%_%BackupType%_%Date%_%Time24h%.bak") });

                // Certificates and then asymmetric keys are added in the same order to both the
                // encryptor list and the combo, so GetEncryptor can map the combo text back to an
                // encryptor.
                foreach (string cert in m_serverInfo.Certificates)
                {
                    m_selectableEncryptors.Add(new SelectableEncryptor(SelsaRen.Backup.Shared.EncryptorType.Certificate, cert));
                    chkCertificateOrAsymmetricKey.Properties.Items.Add(cert);
                }

                foreach (string key in m_serverInfo.AsymmetricKeys)
                {
                    m_selectableEncryptors.Add(new SelectableEncryptor(SelsaRen.Backup.Shared.EncryptorType.Asymmetric, key));
                    chkCertificateOrAsymmetricKey.Properties.Items.Add(key);
                }

                // The same Azure and Amazon credential loading as in
                // cmbBackupTo_SelectedIndexChanged is repeated for the newly chosen server.
                if (m_serverInfo.Credentials != null)
                {
                    if (cbBackupTo.SelectedItem.ToString() == BackupAndRestoreSource.Azure.ToString())
                    {
                        cmbUrlCredentials.Properties.Items.Clear();
                        cmbUrlCredentials.Properties.Items.AddRange(m_serverInfo.Credentials);
                        cmbUrlCredentials.SelectedIndex = -1;
                    }
                }
                if (cbBackupTo.SelectedItem.ToString() == BackupAndRestoreSource.Amazon.ToString())
                {
                    cmbUrlCredentials.Properties.Items.Clear();
                    cmbUrlCredentials.SelectedIndex = -1;
                    cmbUrlCredentials.SetItems(AWSHelper.GetAmazonCredentialsList());
                }

            }
            else
            {
                // With no server loaded, the agent message is shown and the lists stay empty.
                MetroMessage.Info(this, Strings.CheckAgent);
            }
            // Database-dependent controls are updated and both grids are refreshed only after all
            // lists have been rebuilt.
            UpdateDatabasesAndFilegroups();

            backupDestinationGrid.RefreshDataSource();
            mirrorDestinationGrid.RefreshDataSource();
        }
        #endregion
    }
}
