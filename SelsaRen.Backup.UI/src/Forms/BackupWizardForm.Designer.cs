using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Enums;

namespace SelsaRen.Backup.UI.Forms
{
    partial class BackupWizardForm
    {
        /// <summary>
        /// Creates the form's controls, lays them out on the navigation pages and wires their handlers.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            cmbSqlServer = new DevExpress.XtraEditors.ComboBoxEdit();
            layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            tbDatabases = new DevExpress.XtraEditors.ButtonEdit();
            layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControl2 = new DevExpress.XtraLayout.LayoutControl();
            chkInitializeMedia = new DevExpress.XtraEditors.CheckEdit();
            chkCopyOnly = new DevExpress.XtraEditors.CheckEdit();
            layoutControlGroup4 = new DevExpress.XtraLayout.LayoutControlGroup();
            chkFormatMedia = new DevExpress.XtraEditors.CheckEdit();
            chkDoNotCheckBackupSetExpiration = new DevExpress.XtraEditors.CheckEdit();
            chkRetainBackupSet = new DevExpress.XtraEditors.CheckEdit();
            intRetainBackupSetForDays = new DevExpress.XtraEditors.SpinEdit();
            chkContinueOnError = new DevExpress.XtraEditors.CheckEdit();
            chkPerformChecksumBeforeWritingToMedia = new DevExpress.XtraEditors.CheckEdit();
            chkVerifyBackupWhenFinished = new DevExpress.XtraEditors.CheckEdit();
            emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            chkEncryptBackup = new DevExpress.XtraEditors.CheckEdit();
            chkCertificateOrAsymmetricKey = new DevExpress.XtraEditors.ComboBoxEdit();
            cmbEncryptionAlgorithm = new DevExpress.XtraEditors.ComboBoxEdit();
            cmbBackupType = new DevExpress.XtraEditors.ComboBoxEdit();
            layoutControlItem23 = new DevExpress.XtraLayout.LayoutControlItem();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            btnOk = new DevExpress.XtraEditors.SimpleButton();
            emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            schedule = new SelsaRen.Backup.UI.Controls.Schedule();
            layoutControlItem27 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControl3 = new DevExpress.XtraLayout.LayoutControl();
            layoutControlGroup5 = new DevExpress.XtraLayout.LayoutControlGroup();
            emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            rbDoNotUseCompression = new DevExpress.XtraEditors.CheckEdit();
            rbUseCompression = new DevExpress.XtraEditors.CheckEdit();
            rbUseTheDefaultServerSettings = new DevExpress.XtraEditors.CheckEdit();
            tbDatabasess = new DevExpress.XtraEditors.ButtonEdit();
            notification = new SelsaRen.Backup.UI.Controls.Notification();
            tbFilesOrFilegroups = new DevExpress.XtraEditors.ButtonEdit();
            layoutFilesOrFilegroups = new DevExpress.XtraLayout.LayoutControlItem();
            accordionControlElement1 = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            itemBackup = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            itemAdvanced = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            itemNotification = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            navigationFrame = new DevExpress.XtraBars.Navigation.NavigationFrame();
            pageAdvanced = new DevExpress.XtraBars.Navigation.NavigationPage();
            pageNotification = new DevExpress.XtraBars.Navigation.NavigationPage();
            groupTitle1 = new SelsaRen.Backup.UI.Controls.GroupTitle();
            layoutControlItem26 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem9 = new DevExpress.XtraLayout.EmptySpaceItem();
            groupTitle5 = new SelsaRen.Backup.UI.Controls.GroupTitle();
            groupTitle4 = new SelsaRen.Backup.UI.Controls.GroupTitle();
            groupTitle3 = new SelsaRen.Backup.UI.Controls.GroupTitle();
            groupTitle2 = new SelsaRen.Backup.UI.Controls.GroupTitle();
            layoutControlItem30 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem33 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem34 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem35 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem12 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem15 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem13 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem14 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem16 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem17 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem18 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem31 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem32 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem20 = new DevExpress.XtraLayout.LayoutControlItem();
            groupEncryptionOptions = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem21 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem22 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem7 = new DevExpress.XtraLayout.EmptySpaceItem();
            rbTruncateTheTransactionLog = new DevExpress.XtraEditors.CheckEdit();
            layoutControlItem36 = new DevExpress.XtraLayout.LayoutControlItem();
            rbBackupTheTailOfTheLog = new DevExpress.XtraEditors.CheckEdit();
            layoutControlItem37 = new DevExpress.XtraLayout.LayoutControlItem();
            groupTitle6 = new SelsaRen.Backup.UI.Controls.GroupTitle();
            layoutControlItem38 = new DevExpress.XtraLayout.LayoutControlItem();
            groupTransactionLog = new DevExpress.XtraLayout.LayoutControlGroup();
            emptySpaceItem14 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem11 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem13 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem15 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem18 = new DevExpress.XtraLayout.EmptySpaceItem();
            pageBackup = new DevExpress.XtraBars.Navigation.NavigationPage();
            tabDestinations = new DevExpress.XtraBars.Navigation.TabPane();
            pageDestination = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            pageMirror = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            layoutControl4 = new DevExpress.XtraLayout.LayoutControl();
            layoutControlGroup6 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControl5 = new DevExpress.XtraLayout.LayoutControl();
            layoutControlGroup7 = new DevExpress.XtraLayout.LayoutControlGroup();
            cbBackupTo = new DevExpress.XtraEditors.ComboBoxEdit();
            layoutControlItem28 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem20 = new DevExpress.XtraLayout.EmptySpaceItem();
            pageUrl = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            layoutControl6 = new DevExpress.XtraLayout.LayoutControl();
            layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem39 = new DevExpress.XtraLayout.LayoutControlItem();
            tbUrl = new DevExpress.XtraEditors.TextEdit();
            tbUrlContainer = new DevExpress.XtraEditors.TextEdit();
            layoutControlItemURL = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItemCredentials = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem21 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItemContainer = new DevExpress.XtraLayout.LayoutControlItem();
            cmbUrlCredentials = new DevExpress.XtraEditors.ComboBoxEdit();
            groupTitle7 = new SelsaRen.Backup.UI.Controls.GroupTitle();
            emptySpaceItem22 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem41 = new DevExpress.XtraLayout.LayoutControlItem();
            chkDeleteBackupFilesOlderThan = new DevExpress.XtraEditors.CheckEdit();
            layoutControlItem42 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem24 = new DevExpress.XtraLayout.EmptySpaceItem();
            intDeleteBackupFilesOlderThanDays = new DevExpress.XtraEditors.SpinEdit();
            layoutControlItem43 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem23 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutCleanup = new DevExpress.XtraLayout.LayoutControlGroup();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            emptySpaceItem27 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem44 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem10 = new DevExpress.XtraLayout.EmptySpaceItem();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            layoutControlItem45 = new DevExpress.XtraLayout.LayoutControlItem();
            labelControl3 = new DevExpress.XtraEditors.LabelControl();
            emptySpaceItem28 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem46 = new DevExpress.XtraLayout.LayoutControlItem();
            labelControl4 = new DevExpress.XtraEditors.LabelControl();
            layoutControlItem47 = new DevExpress.XtraLayout.LayoutControlItem();
            labelControl5 = new DevExpress.XtraEditors.LabelControl();
            emptySpaceItem29 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem48 = new DevExpress.XtraLayout.LayoutControlItem();
            labelControl6 = new DevExpress.XtraEditors.LabelControl();
            emptySpaceItem30 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem49 = new DevExpress.XtraLayout.LayoutControlItem();
            labelControl7 = new DevExpress.XtraEditors.LabelControl();
            emptySpaceItem12 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem50 = new DevExpress.XtraLayout.LayoutControlItem();
            labelControl8 = new DevExpress.XtraEditors.LabelControl();
            emptySpaceItem31 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem51 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem32 = new DevExpress.XtraLayout.EmptySpaceItem();
            intRetryUpToTimes = new DevExpress.XtraEditors.SpinEdit();
            layoutControlItem53 = new DevExpress.XtraLayout.LayoutControlItem();
            intAfterEachSeconds = new DevExpress.XtraEditors.SpinEdit();
            layoutControlItem54 = new DevExpress.XtraLayout.LayoutControlItem();
            labelControl10 = new DevExpress.XtraEditors.LabelControl();
            layoutControlItem55 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem33 = new DevExpress.XtraLayout.EmptySpaceItem();
            chkBackupResiliance = new DevExpress.XtraEditors.CheckEdit();
            layoutControlItem56 = new DevExpress.XtraLayout.LayoutControlItem();
            navigation = new AccordionControlCustom();
            chkKeepChainIntact = new DevExpress.XtraEditors.CheckEdit();
            layoutControlItem57 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem34 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControl7 = new DevExpress.XtraLayout.LayoutControl();
            layoutControlGroup3 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem59 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem58 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem24 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem25 = new DevExpress.XtraLayout.LayoutControlItem();
            tbxBackupDescription = new DevExpress.XtraRichEdit.RichEditControl();
            tbxBackupName = new DevExpress.XtraRichEdit.RichEditControl();
            layoutControlItem29 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem60 = new DevExpress.XtraLayout.LayoutControlItem();
            btnJobDescription = new DevExpress.XtraEditors.SimpleButton();
            btnJobName = new DevExpress.XtraEditors.SimpleButton();
            layoutControlItem61 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem62 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            barManager1 = new DevExpress.XtraBars.BarManager(components);
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            btnAddCredentials = new DevExpress.XtraEditors.SimpleButton();
            layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem37 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem43 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem38 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem39 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem40 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem41 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem42 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem44 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem45 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem46 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem47 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem16 = new DevExpress.XtraLayout.EmptySpaceItem();
            backupDestinationGrid = new SelsaRen.Backup.UI.Controls.DestinationGrid();
            layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            mirrorDestinationGrid = new SelsaRen.Backup.UI.Controls.DestinationGrid();
            layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem6 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem8 = new DevExpress.XtraLayout.EmptySpaceItem();
            btnGenerate = new DevExpress.XtraEditors.DropDownButton();
            popupMenu1 = new DevExpress.XtraBars.PopupMenu(components);
            btnScript = new DevExpress.XtraBars.BarButtonItem();
            btnBatch = new DevExpress.XtraBars.BarButtonItem();
            layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            cbBucket = new DevExpress.XtraEditors.ComboBoxEdit();
            layoutControlItemContainerAWS = new DevExpress.XtraLayout.LayoutControlItem();
            chkSnapshot = new DevExpress.XtraEditors.CheckEdit();
            LayoutSnapshot = new DevExpress.XtraLayout.LayoutControlItem();
            labelControl11 = new DevExpress.XtraEditors.LabelControl();
            layoutControlItem63 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem17 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem19 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem25 = new DevExpress.XtraLayout.EmptySpaceItem();
            btnUrlFileName = new DevExpress.XtraEditors.SimpleButton();
            layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            tbUrlFilename = new DevExpress.XtraRichEdit.RichEditControl();
            layoutControlItem19 = new DevExpress.XtraLayout.LayoutControlItem();
            AutoScaleDimensions = new SizeF(96F, 96F);
            ClientSize = new Size(840, 620);
            SuspendLayout();

            // groupTitle1..7
            groupTitle1.Name = "groupTitle1";
            groupTitle1.Text = "Source";
            groupTitle2.Name = "groupTitle2";
            groupTitle2.Text = "Destination";
            groupTitle3.Name = "groupTitle3";
            groupTitle3.Text = "Schedule";
            groupTitle4.Name = "groupTitle4";
            groupTitle4.Text = "Backup options";
            groupTitle5.Name = "groupTitle5";
            groupTitle5.Text = "Compression";
            groupTitle6.Name = "groupTitle6";
            groupTitle6.Text = "Encryption";
            groupTitle7.Name = "groupTitle7";
            groupTitle7.Text = "URL destination";

            // labelControl1
            labelControl1.Name = "labelControl1";
            labelControl1.Text = "Choose the SQL Server, the databases and the type of the backup.";

            // labelControl2
            labelControl2.Name = "labelControl2";
            labelControl2.Text = "Send an e-mail with the result of the job.";

            // labelControl11
            labelControl11.Name = "labelControl11";
            labelControl11.Text = "Snapshot backups need a server that supports them.";

            // cmbSqlServer
            cmbSqlServer.Name = "cmbSqlServer";
            cmbSqlServer.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            cmbSqlServer.SelectedIndexChanged += cmbSqlServers_SelectedIndexChanged;

            // tbDatabases
            tbDatabases.Name = "tbDatabases";
            tbDatabases.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            tbDatabases.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            tbDatabases.ButtonClick += tbDatabases_ButtonClick;

            // cmbBackupType
            cmbBackupType.Name = "cmbBackupType";
            cmbBackupType.Properties.Items.AddRange(new object[] { "Full", "Differential", "Transaction log", "Files", "Files differential" });
            cmbBackupType.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            cmbBackupType.SelectedIndexChanged += cmbBackupType_SelectedIndexChanged;

            // tbFilesOrFilegroups
            tbFilesOrFilegroups.Name = "tbFilesOrFilegroups";
            tbFilesOrFilegroups.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            tbFilesOrFilegroups.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            tbFilesOrFilegroups.ButtonClick += tbFilesOrFilegroups_ButtonClick;

            // chkSnapshot
            chkSnapshot.Name = "chkSnapshot";
            chkSnapshot.Properties.Caption = "Snapshot backup";

            // cbBackupTo
            cbBackupTo.Name = "cbBackupTo";
            cbBackupTo.Properties.Items.AddRange(new object[] { BackupAndRestoreSource.Disk, BackupAndRestoreSource.Azure, BackupAndRestoreSource.Amazon });
            cbBackupTo.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            cbBackupTo.SelectedIndexChanged += cmbBackupTo_SelectedIndexChanged;

            // tabDestinations
            tabDestinations.Name = "tabDestinations";
            tabDestinations.Pages.AddRange(new NavigationPageBase[] { pageDestination, pageMirror, pageUrl });
            tabDestinations.SelectedPage = pageDestination;

            // pageDestination
            pageDestination.Caption = "Destinations";
            pageDestination.Controls.Add(layoutControl4);
            pageDestination.Name = "pageDestination";

            // pageMirror
            pageMirror.Caption = "Mirrors";
            pageMirror.Controls.Add(layoutControl5);
            pageMirror.Name = "pageMirror";

            // pageUrl
            pageUrl.Caption = "URL";
            pageUrl.Controls.Add(layoutControl6);
            pageUrl.Name = "pageUrl";
            pageUrl.PageVisible = false;

            // backupDestinationGrid, mirrorDestinationGrid
            backupDestinationGrid.Name = "backupDestinationGrid";
            mirrorDestinationGrid.Name = "mirrorDestinationGrid";

            // cmbUrlCredentials
            cmbUrlCredentials.Name = "cmbUrlCredentials";
            cmbUrlCredentials.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            cmbUrlCredentials.SelectedIndexChanged += cmbUrlCredentials_SelectedIndexChanged;
            cmbUrlCredentials.EditValueChanged += url_EditValueChanged;

            // btnAddCredentials
            btnAddCredentials.Name = "btnAddCredentials";
            btnAddCredentials.Text = "Add credential";
            btnAddCredentials.Click += btnAddCredentials_Click;

            // tbUrlContainer
            tbUrlContainer.Name = "tbUrlContainer";
            tbUrlContainer.EditValueChanged += url_EditValueChanged;

            // cbBucket
            cbBucket.Name = "cbBucket";
            cbBucket.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            cbBucket.SelectedIndexChanged += cbBucket_SelectedIndexChanged;

            // tbUrlFilename
            tbUrlFilename.Multiline = false;
            tbUrlFilename.Name = "tbUrlFilename";
            tbUrlFilename.TextChanged += url_EditValueChanged;

            // btnUrlFileName
            btnUrlFileName.Name = "btnUrlFileName";
            btnUrlFileName.Text = "Edit name...";
            btnUrlFileName.Click += btnUrlFileName_Click;

            // tbUrl
            tbUrl.Name = "tbUrl";
            tbUrl.Properties.ReadOnly = true;

            // schedule
            schedule.Name = "schedule";

            // backup options
            chkCopyOnly.Name = "chkCopyOnly";
            chkCopyOnly.Properties.Caption = "Copy-only backup";
            chkInitializeMedia.Name = "chkInitializeMedia";
            chkInitializeMedia.Properties.Caption = "Overwrite all existing backup sets (INIT)";
            chkFormatMedia.Name = "chkFormatMedia";
            chkFormatMedia.Properties.Caption = "Format the media (FORMAT)";
            chkDoNotCheckBackupSetExpiration.Name = "chkDoNotCheckBackupSetExpiration";
            chkDoNotCheckBackupSetExpiration.Properties.Caption = "Do not check the expiration of backup sets (SKIP)";
            chkRetainBackupSet.Name = "chkRetainBackupSet";
            chkRetainBackupSet.Properties.Caption = "Retain the backup set for days:";
            intRetainBackupSetForDays.Name = "intRetainBackupSetForDays";
            intRetainBackupSetForDays.Properties.MaxValue = 99999;
            intRetainBackupSetForDays.Properties.MinValue = 0;
            chkVerifyBackupWhenFinished.Name = "chkVerifyBackupWhenFinished";
            chkVerifyBackupWhenFinished.Properties.Caption = "Verify the backup when finished";
            chkPerformChecksumBeforeWritingToMedia.Name = "chkPerformChecksumBeforeWritingToMedia";
            chkPerformChecksumBeforeWritingToMedia.Properties.Caption = "Perform checksum before writing to media";
            chkContinueOnError.Name = "chkContinueOnError";
            chkContinueOnError.Properties.Caption = "Continue on error";

            // compression
            rbUseTheDefaultServerSettings.Checked = true;
            rbUseTheDefaultServerSettings.Name = "rbUseTheDefaultServerSettings";
            rbUseTheDefaultServerSettings.Properties.Caption = "Use the default server settings";
            rbUseTheDefaultServerSettings.Properties.CheckStyle = CheckStyles.Radio;
            rbUseTheDefaultServerSettings.Properties.RadioGroupIndex = 1;
            rbUseCompression.Name = "rbUseCompression";
            rbUseCompression.Properties.Caption = "Compress the backup";
            rbUseCompression.Properties.CheckStyle = CheckStyles.Radio;
            rbUseCompression.Properties.RadioGroupIndex = 1;
            rbDoNotUseCompression.Name = "rbDoNotUseCompression";
            rbDoNotUseCompression.Properties.Caption = "Do not compress the backup";
            rbDoNotUseCompression.Properties.CheckStyle = CheckStyles.Radio;
            rbDoNotUseCompression.Properties.RadioGroupIndex = 1;

            // encryption
            chkEncryptBackup.Name = "chkEncryptBackup";
            chkEncryptBackup.Properties.Caption = "Encrypt the backup";
            cmbEncryptionAlgorithm.Name = "cmbEncryptionAlgorithm";
            cmbEncryptionAlgorithm.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            chkCertificateOrAsymmetricKey.Name = "chkCertificateOrAsymmetricKey";
            chkCertificateOrAsymmetricKey.Properties.TextEditStyle = TextEditStyles.HideTextEditor;

            // transaction log
            rbTruncateTheTransactionLog.Checked = true;
            rbTruncateTheTransactionLog.Name = "rbTruncateTheTransactionLog";
            rbTruncateTheTransactionLog.Properties.Caption = "Truncate the transaction log";
            rbTruncateTheTransactionLog.Properties.CheckStyle = CheckStyles.Radio;
            rbTruncateTheTransactionLog.Properties.RadioGroupIndex = 2;
            rbBackupTheTailOfTheLog.Name = "rbBackupTheTailOfTheLog";
            rbBackupTheTailOfTheLog.Properties.Caption = "Back up the tail of the log (NORECOVERY)";
            rbBackupTheTailOfTheLog.Properties.CheckStyle = CheckStyles.Radio;
            rbBackupTheTailOfTheLog.Properties.RadioGroupIndex = 2;

            // cleanup
            chkDeleteBackupFilesOlderThan.Name = "chkDeleteBackupFilesOlderThan";
            chkDeleteBackupFilesOlderThan.Properties.Caption = "Delete backup files older than days:";
            intDeleteBackupFilesOlderThanDays.Name = "intDeleteBackupFilesOlderThanDays";
            intDeleteBackupFilesOlderThanDays.Properties.MaxValue = 99999;
            intDeleteBackupFilesOlderThanDays.Properties.MinValue = 1;
            intDeleteBackupFilesOlderThanDays.Value = 30;
            chkKeepChainIntact.Name = "chkKeepChainIntact";
            chkKeepChainIntact.Properties.Caption = "Keep the backup chain intact";

            // network resilience
            chkBackupResiliance.Name = "chkBackupResiliance";
            chkBackupResiliance.Properties.Caption = "Retry when the network fails";
            intRetryUpToTimes.Name = "intRetryUpToTimes";
            intRetryUpToTimes.Properties.MaxValue = 100;
            intRetryUpToTimes.Properties.MinValue = 1;
            intRetryUpToTimes.Value = 3;
            intAfterEachSeconds.Name = "intAfterEachSeconds";
            intAfterEachSeconds.Properties.MaxValue = 3600;
            intAfterEachSeconds.Properties.MinValue = 1;
            intAfterEachSeconds.Value = 10;

            // backup set name and description
            tbxBackupName.Multiline = false;
            tbxBackupName.Name = "tbxBackupName";
            tbxBackupDescription.Multiline = false;
            tbxBackupDescription.Name = "tbxBackupDescription";
            btnJobName.Name = "btnJobName";
            btnJobName.Text = "Edit name...";
            btnJobName.Click += btnJobName_Click;
            btnJobDescription.Name = "btnJobDescription";
            btnJobDescription.Text = "Edit description...";
            btnJobDescription.Click += btnJobDescription_Click;

            // notification
            notification.Name = "notification";

            // btnGenerate
            btnGenerate.DropDownControl = popupMenu1;
            btnGenerate.Name = "btnGenerate";
            btnGenerate.Text = "Generate";

            // btnOk
            btnOk.Name = "btnOk";
            btnOk.Text = "OK";
            btnOk.Click += btnOk_Click;

            // btnCancel
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";

            // popupMenu1
            popupMenu1.LinksPersistInfo.AddRange(new LinkPersistInfo[] { new LinkPersistInfo(btnScript), new LinkPersistInfo(btnBatch) });
            popupMenu1.Manager = barManager1;
            popupMenu1.Name = "popupMenu1";

            // btnScript
            btnScript.Caption = "Script";
            btnScript.Name = "btnScript";
            btnScript.ItemClick += btnScript_ItemClick;

            // btnBatch
            btnBatch.Caption = "Save as batch";
            btnBatch.Name = "btnBatch";
            btnBatch.ItemClick += btnBatch_ItemClick;

            // barManager1
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            barManager1.Items.AddRange(new BarItem[] { btnScript, btnBatch });

            // layoutControl1
            layoutControl1.Controls.Add(groupTitle1);
            layoutControl1.Controls.Add(labelControl1);
            layoutControl1.Controls.Add(cmbSqlServer);
            layoutControl1.Controls.Add(tbDatabases);
            layoutControl1.Controls.Add(cmbBackupType);
            layoutControl1.Controls.Add(tbFilesOrFilegroups);
            layoutControl1.Controls.Add(chkSnapshot);
            layoutControl1.Controls.Add(labelControl11);
            layoutControl1.Controls.Add(groupTitle2);
            layoutControl1.Controls.Add(cbBackupTo);
            layoutControl1.Controls.Add(tabDestinations);
            layoutControl1.Controls.Add(groupTitle3);
            layoutControl1.Controls.Add(schedule);
            layoutControl1.Dock = DockStyle.Fill;
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = layoutControlGroup1;

            // layoutControlGroup1
            layoutControlGroup1.GroupBordersVisible = false;
            layoutControlGroup1.Items.AddRange(new BaseLayoutItem[] { layoutControlItem26, layoutControlItem44, layoutControlItem1, layoutControlItem2, layoutControlItem23, layoutFilesOrFilegroups, LayoutSnapshot, layoutControlItem63, layoutControlItem30, layoutControlItem28, layoutControlItem4, layoutControlItem33, layoutControlItem27 });
            layoutControlGroup1.Name = "Root";
            layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 12, 12, 12);
            layoutControlGroup1.Size = new Size(640, 540);
            layoutControlGroup1.TextVisible = false;

            // layoutControl2
            layoutControl2.Controls.Add(groupTitle4);
            layoutControl2.Controls.Add(chkCopyOnly);
            layoutControl2.Controls.Add(chkInitializeMedia);
            layoutControl2.Controls.Add(chkFormatMedia);
            layoutControl2.Controls.Add(chkDoNotCheckBackupSetExpiration);
            layoutControl2.Controls.Add(chkRetainBackupSet);
            layoutControl2.Controls.Add(intRetainBackupSetForDays);
            layoutControl2.Controls.Add(chkVerifyBackupWhenFinished);
            layoutControl2.Controls.Add(chkPerformChecksumBeforeWritingToMedia);
            layoutControl2.Controls.Add(chkContinueOnError);
            layoutControl2.Controls.Add(groupTitle5);
            layoutControl2.Controls.Add(rbUseTheDefaultServerSettings);
            layoutControl2.Controls.Add(rbUseCompression);
            layoutControl2.Controls.Add(rbDoNotUseCompression);
            layoutControl2.Controls.Add(groupTitle6);
            layoutControl2.Controls.Add(chkEncryptBackup);
            layoutControl2.Controls.Add(cmbEncryptionAlgorithm);
            layoutControl2.Controls.Add(chkCertificateOrAsymmetricKey);
            layoutControl2.Controls.Add(rbTruncateTheTransactionLog);
            layoutControl2.Controls.Add(rbBackupTheTailOfTheLog);
            layoutControl2.Controls.Add(chkDeleteBackupFilesOlderThan);
            layoutControl2.Controls.Add(intDeleteBackupFilesOlderThanDays);
            layoutControl2.Controls.Add(chkKeepChainIntact);
            layoutControl2.Controls.Add(chkBackupResiliance);
            layoutControl2.Controls.Add(intRetryUpToTimes);
            layoutControl2.Controls.Add(intAfterEachSeconds);
            layoutControl2.Controls.Add(tbxBackupName);
            layoutControl2.Controls.Add(btnJobName);
            layoutControl2.Controls.Add(tbxBackupDescription);
            layoutControl2.Controls.Add(btnJobDescription);
            layoutControl2.Dock = DockStyle.Fill;
            layoutControl2.Name = "layoutControl2";
            layoutControl2.Root = layoutControlGroup4;

            // layoutControlGroup4
            layoutControlGroup4.GroupBordersVisible = false;
            layoutControlGroup4.Items.AddRange(new BaseLayoutItem[] { layoutControlItem34, layoutControlItem8, layoutControlItem11, layoutControlItem12, layoutControlItem15, layoutControlItem10, layoutControlItem13, layoutControlItem14, layoutControlItem16, layoutControlItem17, layoutControlItem35, layoutControlItem18, layoutControlItem31, layoutControlItem32, layoutControlItem38, layoutControlItem20, layoutControlItem56, layoutControlItem53, layoutControlItem54, layoutControlItem24, layoutControlItem61, layoutControlItem25, layoutControlItem62, groupEncryptionOptions, groupTransactionLog, layoutCleanup });
            layoutControlGroup4.Name = "Root";
            layoutControlGroup4.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 12, 12, 12);
            layoutControlGroup4.Size = new Size(640, 640);
            layoutControlGroup4.TextVisible = false;

            // layoutControl3
            layoutControl3.Controls.Add(labelControl2);
            layoutControl3.Controls.Add(notification);
            layoutControl3.Dock = DockStyle.Fill;
            layoutControl3.Name = "layoutControl3";
            layoutControl3.Root = layoutControlGroup5;

            // layoutControlGroup5
            layoutControlGroup5.GroupBordersVisible = false;
            layoutControlGroup5.Items.AddRange(new BaseLayoutItem[] { layoutControlItem45, layoutControlItem29 });
            layoutControlGroup5.Name = "Root";
            layoutControlGroup5.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 12, 12, 12);
            layoutControlGroup5.Size = new Size(640, 150);
            layoutControlGroup5.TextVisible = false;

            // layoutControl4
            layoutControl4.Controls.Add(backupDestinationGrid);
            layoutControl4.Dock = DockStyle.Fill;
            layoutControl4.Name = "layoutControl4";
            layoutControl4.Root = layoutControlGroup6;

            // layoutControlGroup6
            layoutControlGroup6.GroupBordersVisible = false;
            layoutControlGroup6.Items.AddRange(new BaseLayoutItem[] { layoutControlItem5 });
            layoutControlGroup6.Name = "Root";
            layoutControlGroup6.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 12, 12, 12);
            layoutControlGroup6.Size = new Size(620, 160);
            layoutControlGroup6.TextVisible = false;

            // layoutControl5
            layoutControl5.Controls.Add(mirrorDestinationGrid);
            layoutControl5.Dock = DockStyle.Fill;
            layoutControl5.Name = "layoutControl5";
            layoutControl5.Root = layoutControlGroup7;

            // layoutControlGroup7
            layoutControlGroup7.GroupBordersVisible = false;
            layoutControlGroup7.Items.AddRange(new BaseLayoutItem[] { layoutControlItem6 });
            layoutControlGroup7.Name = "Root";
            layoutControlGroup7.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 12, 12, 12);
            layoutControlGroup7.Size = new Size(620, 160);
            layoutControlGroup7.TextVisible = false;

            // layoutControl6
            layoutControl6.Controls.Add(groupTitle7);
            layoutControl6.Controls.Add(cmbUrlCredentials);
            layoutControl6.Controls.Add(btnAddCredentials);
            layoutControl6.Controls.Add(tbUrlContainer);
            layoutControl6.Controls.Add(cbBucket);
            layoutControl6.Controls.Add(tbUrlFilename);
            layoutControl6.Controls.Add(btnUrlFileName);
            layoutControl6.Controls.Add(tbUrl);
            layoutControl6.Dock = DockStyle.Fill;
            layoutControl6.Name = "layoutControl6";
            layoutControl6.Root = layoutControlGroup2;

            // layoutControlGroup2
            layoutControlGroup2.GroupBordersVisible = false;
            layoutControlGroup2.Items.AddRange(new BaseLayoutItem[] { layoutControlItem39, layoutControlItemCredentials, layoutControlItem3, layoutControlItemContainer, layoutControlItemContainerAWS, layoutControlItem19, layoutControlItem9, layoutControlItemURL });
            layoutControlGroup2.Name = "Root";
            layoutControlGroup2.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 12, 12, 12);
            layoutControlGroup2.Size = new Size(620, 140);
            layoutControlGroup2.TextVisible = false;

            // layoutControl7
            layoutControl7.Controls.Add(btnGenerate);
            layoutControl7.Controls.Add(btnOk);
            layoutControl7.Controls.Add(btnCancel);
            layoutControl7.Dock = DockStyle.Bottom;
            layoutControl7.Height = 48;
            layoutControl7.Padding = new Padding(0);
            layoutControl7.Name = "layoutControl7";
            layoutControl7.Root = layoutControlGroup3;

            // layoutControlGroup3
            layoutControlGroup3.GroupBordersVisible = false;
            layoutControlGroup3.Items.AddRange(new BaseLayoutItem[] { layoutControlItem7, layoutControlItem59, layoutControlItem58 });
            layoutControlGroup3.Name = "Root";
            layoutControlGroup3.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 12, 10, 10);
            layoutControlGroup3.Size = new Size(320, 28);
            layoutControlGroup3.TextVisible = false;

            // groupEncryptionOptions
            groupEncryptionOptions.GroupBordersVisible = false;
            groupEncryptionOptions.Items.AddRange(new BaseLayoutItem[] { layoutControlItem21, layoutControlItem22 });
            groupEncryptionOptions.Location = new Point(0, 370);
            groupEncryptionOptions.Name = "groupEncryptionOptions";
            groupEncryptionOptions.Size = new Size(640, 52);
            groupEncryptionOptions.TextVisible = false;

            // groupTransactionLog
            groupTransactionLog.GroupBordersVisible = false;
            groupTransactionLog.Items.AddRange(new BaseLayoutItem[] { layoutControlItem36, layoutControlItem37 });
            groupTransactionLog.Location = new Point(0, 424);
            groupTransactionLog.Name = "groupTransactionLog";
            groupTransactionLog.Size = new Size(640, 48);
            groupTransactionLog.TextVisible = false;

            // layoutCleanup
            layoutCleanup.GroupBordersVisible = false;
            layoutCleanup.Items.AddRange(new BaseLayoutItem[] { layoutControlItem41, layoutControlItem42, layoutControlItem57 });
            layoutCleanup.Location = new Point(0, 476);
            layoutCleanup.Name = "layoutCleanup";
            layoutCleanup.Size = new Size(640, 48);
            layoutCleanup.TextVisible = false;

            // layoutControlItem26
            layoutControlItem26.Control = groupTitle1;
            layoutControlItem26.Location = new Point(0, 0);
            layoutControlItem26.Name = "layoutControlItem26";
            layoutControlItem26.Size = new Size(640, 26);
            layoutControlItem26.TextVisible = false;

            // layoutControlItem44
            layoutControlItem44.Control = labelControl1;
            layoutControlItem44.Location = new Point(0, 26);
            layoutControlItem44.Name = "layoutControlItem44";
            layoutControlItem44.Size = new Size(640, 22);
            layoutControlItem44.TextVisible = false;

            // layoutControlItem1
            layoutControlItem1.Control = cmbSqlServer;
            layoutControlItem1.Location = new Point(0, 48);
            layoutControlItem1.Name = "layoutControlItem1";
            layoutControlItem1.Size = new Size(640, 26);
            layoutControlItem1.Text = "SQL Server:";
            layoutControlItem1.TextSize = new Size(120, 13);

            // layoutControlItem2
            layoutControlItem2.Control = tbDatabases;
            layoutControlItem2.Location = new Point(0, 74);
            layoutControlItem2.Name = "layoutControlItem2";
            layoutControlItem2.Size = new Size(640, 26);
            layoutControlItem2.Text = "Databases:";
            layoutControlItem2.TextSize = new Size(120, 13);

            // layoutControlItem23
            layoutControlItem23.Control = cmbBackupType;
            layoutControlItem23.Location = new Point(0, 100);
            layoutControlItem23.Name = "layoutControlItem23";
            layoutControlItem23.Size = new Size(640, 26);
            layoutControlItem23.Text = "Backup type:";
            layoutControlItem23.TextSize = new Size(120, 13);

            // layoutFilesOrFilegroups
            layoutFilesOrFilegroups.Control = tbFilesOrFilegroups;
            layoutFilesOrFilegroups.Location = new Point(0, 126);
            layoutFilesOrFilegroups.Name = "layoutFilesOrFilegroups";
            layoutFilesOrFilegroups.Size = new Size(640, 26);
            layoutFilesOrFilegroups.Text = "Files/filegroups:";
            layoutFilesOrFilegroups.TextSize = new Size(120, 13);

            // LayoutSnapshot
            LayoutSnapshot.Control = chkSnapshot;
            LayoutSnapshot.Location = new Point(0, 152);
            LayoutSnapshot.Name = "LayoutSnapshot";
            LayoutSnapshot.Size = new Size(200, 24);
            LayoutSnapshot.TextVisible = false;

            // layoutControlItem63
            layoutControlItem63.Control = labelControl11;
            layoutControlItem63.Location = new Point(200, 152);
            layoutControlItem63.Name = "layoutControlItem63";
            layoutControlItem63.Size = new Size(440, 24);
            layoutControlItem63.TextVisible = false;

            // layoutControlItem30
            layoutControlItem30.Control = groupTitle2;
            layoutControlItem30.Location = new Point(0, 178);
            layoutControlItem30.Name = "layoutControlItem30";
            layoutControlItem30.Size = new Size(640, 26);
            layoutControlItem30.TextVisible = false;

            // layoutControlItem28
            layoutControlItem28.Control = cbBackupTo;
            layoutControlItem28.Location = new Point(0, 204);
            layoutControlItem28.Name = "layoutControlItem28";
            layoutControlItem28.Size = new Size(640, 26);
            layoutControlItem28.Text = "Back up to:";
            layoutControlItem28.TextSize = new Size(120, 13);

            // layoutControlItem4
            layoutControlItem4.Control = tabDestinations;
            layoutControlItem4.Location = new Point(0, 230);
            layoutControlItem4.Name = "layoutControlItem4";
            layoutControlItem4.Size = new Size(640, 200);
            layoutControlItem4.TextVisible = false;

            // layoutControlItem33
            layoutControlItem33.Control = groupTitle3;
            layoutControlItem33.Location = new Point(0, 432);
            layoutControlItem33.Name = "layoutControlItem33";
            layoutControlItem33.Size = new Size(640, 26);
            layoutControlItem33.TextVisible = false;

            // layoutControlItem27
            layoutControlItem27.Control = schedule;
            layoutControlItem27.Location = new Point(0, 458);
            layoutControlItem27.Name = "layoutControlItem27";
            layoutControlItem27.Size = new Size(640, 80);
            layoutControlItem27.TextVisible = false;

            // layoutControlItem5
            layoutControlItem5.Control = backupDestinationGrid;
            layoutControlItem5.Location = new Point(0, 0);
            layoutControlItem5.Name = "layoutControlItem5";
            layoutControlItem5.Size = new Size(620, 160);
            layoutControlItem5.TextVisible = false;

            // layoutControlItem6
            layoutControlItem6.Control = mirrorDestinationGrid;
            layoutControlItem6.Location = new Point(0, 0);
            layoutControlItem6.Name = "layoutControlItem6";
            layoutControlItem6.Size = new Size(620, 160);
            layoutControlItem6.TextVisible = false;

            // layoutControlItem39
            layoutControlItem39.Control = groupTitle7;
            layoutControlItem39.Location = new Point(0, 0);
            layoutControlItem39.Name = "layoutControlItem39";
            layoutControlItem39.Size = new Size(620, 26);
            layoutControlItem39.TextVisible = false;

            // layoutControlItemCredentials
            layoutControlItemCredentials.Control = cmbUrlCredentials;
            layoutControlItemCredentials.Location = new Point(0, 26);
            layoutControlItemCredentials.Name = "layoutControlItemCredentials";
            layoutControlItemCredentials.Size = new Size(500, 26);
            layoutControlItemCredentials.Text = "Credentials:";
            layoutControlItemCredentials.TextSize = new Size(120, 13);

            // layoutControlItem3
            layoutControlItem3.Control = btnAddCredentials;
            layoutControlItem3.Location = new Point(500, 26);
            layoutControlItem3.Name = "layoutControlItem3";
            layoutControlItem3.Size = new Size(120, 26);
            layoutControlItem3.TextVisible = false;

            // layoutControlItemContainer
            layoutControlItemContainer.Control = tbUrlContainer;
            layoutControlItemContainer.Location = new Point(0, 52);
            layoutControlItemContainer.Name = "layoutControlItemContainer";
            layoutControlItemContainer.Size = new Size(620, 26);
            layoutControlItemContainer.Text = "Container:";
            layoutControlItemContainer.TextSize = new Size(120, 13);

            // layoutControlItemContainerAWS
            layoutControlItemContainerAWS.Control = cbBucket;
            layoutControlItemContainerAWS.Location = new Point(0, 52);
            layoutControlItemContainerAWS.Name = "layoutControlItemContainerAWS";
            layoutControlItemContainerAWS.Size = new Size(620, 26);
            layoutControlItemContainerAWS.Text = "Bucket:";
            layoutControlItemContainerAWS.TextSize = new Size(120, 13);

            // layoutControlItem19
            layoutControlItem19.Control = tbUrlFilename;
            layoutControlItem19.Location = new Point(0, 78);
            layoutControlItem19.Name = "layoutControlItem19";
            layoutControlItem19.Size = new Size(500, 26);
            layoutControlItem19.Text = "File name:";
            layoutControlItem19.TextSize = new Size(120, 13);

            // layoutControlItem9
            layoutControlItem9.Control = btnUrlFileName;
            layoutControlItem9.Location = new Point(500, 78);
            layoutControlItem9.Name = "layoutControlItem9";
            layoutControlItem9.Size = new Size(120, 26);
            layoutControlItem9.TextVisible = false;

            // layoutControlItemURL
            layoutControlItemURL.Control = tbUrl;
            layoutControlItemURL.Location = new Point(0, 104);
            layoutControlItemURL.Name = "layoutControlItemURL";
            layoutControlItemURL.Size = new Size(620, 26);
            layoutControlItemURL.Text = "URL:";
            layoutControlItemURL.TextSize = new Size(120, 13);

            // layoutControlItem34
            layoutControlItem34.Control = groupTitle4;
            layoutControlItem34.Location = new Point(0, 0);
            layoutControlItem34.Name = "layoutControlItem34";
            layoutControlItem34.Size = new Size(640, 26);
            layoutControlItem34.TextVisible = false;

            // layoutControlItem8
            layoutControlItem8.Control = chkCopyOnly;
            layoutControlItem8.Location = new Point(0, 26);
            layoutControlItem8.Name = "layoutControlItem8";
            layoutControlItem8.Size = new Size(640, 24);
            layoutControlItem8.TextVisible = false;

            // layoutControlItem11
            layoutControlItem11.Control = chkInitializeMedia;
            layoutControlItem11.Location = new Point(0, 50);
            layoutControlItem11.Name = "layoutControlItem11";
            layoutControlItem11.Size = new Size(640, 24);
            layoutControlItem11.TextVisible = false;

            // layoutControlItem12
            layoutControlItem12.Control = chkFormatMedia;
            layoutControlItem12.Location = new Point(0, 74);
            layoutControlItem12.Name = "layoutControlItem12";
            layoutControlItem12.Size = new Size(640, 24);
            layoutControlItem12.TextVisible = false;

            // layoutControlItem15
            layoutControlItem15.Control = chkDoNotCheckBackupSetExpiration;
            layoutControlItem15.Location = new Point(0, 98);
            layoutControlItem15.Name = "layoutControlItem15";
            layoutControlItem15.Size = new Size(640, 24);
            layoutControlItem15.TextVisible = false;

            // layoutControlItem10
            layoutControlItem10.Control = chkRetainBackupSet;
            layoutControlItem10.Location = new Point(0, 122);
            layoutControlItem10.Name = "layoutControlItem10";
            layoutControlItem10.Size = new Size(300, 24);
            layoutControlItem10.TextVisible = false;

            // layoutControlItem13
            layoutControlItem13.Control = intRetainBackupSetForDays;
            layoutControlItem13.Location = new Point(300, 122);
            layoutControlItem13.Name = "layoutControlItem13";
            layoutControlItem13.Size = new Size(100, 24);
            layoutControlItem13.TextVisible = false;

            // layoutControlItem14
            layoutControlItem14.Control = chkVerifyBackupWhenFinished;
            layoutControlItem14.Location = new Point(0, 146);
            layoutControlItem14.Name = "layoutControlItem14";
            layoutControlItem14.Size = new Size(640, 24);
            layoutControlItem14.TextVisible = false;

            // layoutControlItem16
            layoutControlItem16.Control = chkPerformChecksumBeforeWritingToMedia;
            layoutControlItem16.Location = new Point(0, 170);
            layoutControlItem16.Name = "layoutControlItem16";
            layoutControlItem16.Size = new Size(640, 24);
            layoutControlItem16.TextVisible = false;

            // layoutControlItem17
            layoutControlItem17.Control = chkContinueOnError;
            layoutControlItem17.Location = new Point(0, 194);
            layoutControlItem17.Name = "layoutControlItem17";
            layoutControlItem17.Size = new Size(640, 24);
            layoutControlItem17.TextVisible = false;

            // layoutControlItem35
            layoutControlItem35.Control = groupTitle5;
            layoutControlItem35.Location = new Point(0, 220);
            layoutControlItem35.Name = "layoutControlItem35";
            layoutControlItem35.Size = new Size(640, 26);
            layoutControlItem35.TextVisible = false;

            // layoutControlItem18
            layoutControlItem18.Control = rbUseTheDefaultServerSettings;
            layoutControlItem18.Location = new Point(0, 246);
            layoutControlItem18.Name = "layoutControlItem18";
            layoutControlItem18.Size = new Size(640, 24);
            layoutControlItem18.TextVisible = false;

            // layoutControlItem31
            layoutControlItem31.Control = rbUseCompression;
            layoutControlItem31.Location = new Point(0, 270);
            layoutControlItem31.Name = "layoutControlItem31";
            layoutControlItem31.Size = new Size(640, 24);
            layoutControlItem31.TextVisible = false;

            // layoutControlItem32
            layoutControlItem32.Control = rbDoNotUseCompression;
            layoutControlItem32.Location = new Point(0, 294);
            layoutControlItem32.Name = "layoutControlItem32";
            layoutControlItem32.Size = new Size(640, 24);
            layoutControlItem32.TextVisible = false;

            // layoutControlItem38
            layoutControlItem38.Control = groupTitle6;
            layoutControlItem38.Location = new Point(0, 320);
            layoutControlItem38.Name = "layoutControlItem38";
            layoutControlItem38.Size = new Size(640, 26);
            layoutControlItem38.TextVisible = false;

            // layoutControlItem20
            layoutControlItem20.Control = chkEncryptBackup;
            layoutControlItem20.Location = new Point(0, 346);
            layoutControlItem20.Name = "layoutControlItem20";
            layoutControlItem20.Size = new Size(640, 24);
            layoutControlItem20.TextVisible = false;

            // layoutControlItem21
            layoutControlItem21.Control = cmbEncryptionAlgorithm;
            layoutControlItem21.Location = new Point(0, 0);
            layoutControlItem21.Name = "layoutControlItem21";
            layoutControlItem21.Size = new Size(640, 26);
            layoutControlItem21.Text = "Algorithm:";
            layoutControlItem21.TextSize = new Size(120, 13);

            // layoutControlItem22
            layoutControlItem22.Control = chkCertificateOrAsymmetricKey;
            layoutControlItem22.Location = new Point(0, 26);
            layoutControlItem22.Name = "layoutControlItem22";
            layoutControlItem22.Size = new Size(640, 26);
            layoutControlItem22.Text = "Certificate or key:";
            layoutControlItem22.TextSize = new Size(120, 13);

            // layoutControlItem36
            layoutControlItem36.Control = rbTruncateTheTransactionLog;
            layoutControlItem36.Location = new Point(0, 0);
            layoutControlItem36.Name = "layoutControlItem36";
            layoutControlItem36.Size = new Size(640, 24);
            layoutControlItem36.TextVisible = false;

            // layoutControlItem37
            layoutControlItem37.Control = rbBackupTheTailOfTheLog;
            layoutControlItem37.Location = new Point(0, 24);
            layoutControlItem37.Name = "layoutControlItem37";
            layoutControlItem37.Size = new Size(640, 24);
            layoutControlItem37.TextVisible = false;

            // layoutControlItem41
            layoutControlItem41.Control = chkDeleteBackupFilesOlderThan;
            layoutControlItem41.Location = new Point(0, 0);
            layoutControlItem41.Name = "layoutControlItem41";
            layoutControlItem41.Size = new Size(300, 24);
            layoutControlItem41.TextVisible = false;

            // layoutControlItem42
            layoutControlItem42.Control = intDeleteBackupFilesOlderThanDays;
            layoutControlItem42.Location = new Point(300, 0);
            layoutControlItem42.Name = "layoutControlItem42";
            layoutControlItem42.Size = new Size(100, 24);
            layoutControlItem42.TextVisible = false;

            // layoutControlItem57
            layoutControlItem57.Control = chkKeepChainIntact;
            layoutControlItem57.Location = new Point(0, 24);
            layoutControlItem57.Name = "layoutControlItem57";
            layoutControlItem57.Size = new Size(640, 24);
            layoutControlItem57.TextVisible = false;

            // layoutControlItem56
            layoutControlItem56.Control = chkBackupResiliance;
            layoutControlItem56.Location = new Point(0, 528);
            layoutControlItem56.Name = "layoutControlItem56";
            layoutControlItem56.Size = new Size(640, 24);
            layoutControlItem56.TextVisible = false;

            // layoutControlItem53
            layoutControlItem53.Control = intRetryUpToTimes;
            layoutControlItem53.Location = new Point(0, 552);
            layoutControlItem53.Name = "layoutControlItem53";
            layoutControlItem53.Size = new Size(300, 26);
            layoutControlItem53.Text = "Retry up to (times):";
            layoutControlItem53.TextSize = new Size(120, 13);

            // layoutControlItem54
            layoutControlItem54.Control = intAfterEachSeconds;
            layoutControlItem54.Location = new Point(300, 552);
            layoutControlItem54.Name = "layoutControlItem54";
            layoutControlItem54.Size = new Size(300, 26);
            layoutControlItem54.Text = "After (seconds):";
            layoutControlItem54.TextSize = new Size(120, 13);

            // layoutControlItem24
            layoutControlItem24.Control = tbxBackupName;
            layoutControlItem24.Location = new Point(0, 580);
            layoutControlItem24.Name = "layoutControlItem24";
            layoutControlItem24.Size = new Size(520, 26);
            layoutControlItem24.Text = "Backup set name:";
            layoutControlItem24.TextSize = new Size(120, 13);

            // layoutControlItem61
            layoutControlItem61.Control = btnJobName;
            layoutControlItem61.Location = new Point(520, 580);
            layoutControlItem61.Name = "layoutControlItem61";
            layoutControlItem61.Size = new Size(120, 26);
            layoutControlItem61.TextVisible = false;

            // layoutControlItem25
            layoutControlItem25.Control = tbxBackupDescription;
            layoutControlItem25.Location = new Point(0, 606);
            layoutControlItem25.Name = "layoutControlItem25";
            layoutControlItem25.Size = new Size(520, 26);
            layoutControlItem25.Text = "Description:";
            layoutControlItem25.TextSize = new Size(120, 13);

            // layoutControlItem62
            layoutControlItem62.Control = btnJobDescription;
            layoutControlItem62.Location = new Point(520, 606);
            layoutControlItem62.Name = "layoutControlItem62";
            layoutControlItem62.Size = new Size(120, 26);
            layoutControlItem62.TextVisible = false;

            // layoutControlItem45
            layoutControlItem45.Control = labelControl2;
            layoutControlItem45.Location = new Point(0, 0);
            layoutControlItem45.Name = "layoutControlItem45";
            layoutControlItem45.Size = new Size(640, 22);
            layoutControlItem45.TextVisible = false;

            // layoutControlItem29
            layoutControlItem29.Control = notification;
            layoutControlItem29.Location = new Point(0, 22);
            layoutControlItem29.Name = "layoutControlItem29";
            layoutControlItem29.Size = new Size(640, 120);
            layoutControlItem29.TextVisible = false;

            // layoutControlItem7
            layoutControlItem7.Control = btnGenerate;
            layoutControlItem7.Location = new Point(0, 0);
            layoutControlItem7.Name = "layoutControlItem7";
            layoutControlItem7.Size = new Size(120, 28);
            layoutControlItem7.TextVisible = false;

            // layoutControlItem59
            layoutControlItem59.Control = btnOk;
            layoutControlItem59.Location = new Point(120, 0);
            layoutControlItem59.Name = "layoutControlItem59";
            layoutControlItem59.Size = new Size(100, 28);
            layoutControlItem59.TextVisible = false;

            // layoutControlItem58
            layoutControlItem58.Control = btnCancel;
            layoutControlItem58.Location = new Point(220, 0);
            layoutControlItem58.Name = "layoutControlItem58";
            layoutControlItem58.Size = new Size(100, 28);
            layoutControlItem58.TextVisible = false;

            // accordionControlElement1
            accordionControlElement1.Elements.AddRange(new AccordionControlElement[] { itemBackup, itemAdvanced, itemNotification });
            accordionControlElement1.Expanded = true;
            accordionControlElement1.Name = "accordionControlElement1";
            accordionControlElement1.Text = "Backup";

            // itemBackup, itemAdvanced, itemNotification
            itemBackup.Name = "itemBackup";
            itemBackup.Style = ElementStyle.Item;
            itemBackup.Text = "General";
            itemAdvanced.Name = "itemAdvanced";
            itemAdvanced.Style = ElementStyle.Item;
            itemAdvanced.Text = "Options";
            itemNotification.Name = "itemNotification";
            itemNotification.Style = ElementStyle.Item;
            itemNotification.Text = "Notification";

            // navigation
            navigation.Dock = DockStyle.Left;
            navigation.Elements.AddRange(new AccordionControlElement[] { accordionControlElement1 });
            navigation.Name = "navigation";
            navigation.Width = 160;
            navigation.SelectedElementChanged += navigation_SelectedElementChanged;

            // navigationFrame
            navigationFrame.Dock = DockStyle.Fill;
            navigationFrame.Name = "navigationFrame";
            navigationFrame.Pages.AddRange(new NavigationPageBase[] { pageBackup, pageAdvanced, pageNotification });
            navigationFrame.SelectedPage = pageBackup;

            // pageBackup, pageAdvanced, pageNotification
            pageBackup.Caption = "General";
            pageBackup.Controls.Add(layoutControl1);
            pageBackup.Name = "pageBackup";
            pageAdvanced.Caption = "Options";
            pageAdvanced.Controls.Add(layoutControl2);
            pageAdvanced.Name = "pageAdvanced";
            pageNotification.Caption = "Notification";
            pageNotification.Controls.Add(layoutControl3);
            pageNotification.Name = "pageNotification";

            // BackupWizardForm
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = btnCancel;
            ClientSize = new Size(840, 620);
            Controls.Add(navigationFrame);
            Controls.Add(navigation);
            Controls.Add(layoutControl7);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            HelpButton = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "BackupWizardForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Backup";
            Shown += BackupWizard_Shown;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
