using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Enums;
using SelsaRen.Backup.UI.Extensions;

namespace SelsaRen.Backup.UI.Forms
{
    partial class RestoreWizardForm
    {
        /// <summary>
        /// Creates the form's controls, lays them out on the navigation pages (restore, options, notification) and
        /// wires their handlers.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            btnOk = new DevExpress.XtraEditors.SimpleButton();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            layoutControl2 = new DevExpress.XtraLayout.LayoutControl();
            chkDropDatabaseAfterRestore = new DevExpress.XtraEditors.CheckEdit();
            chkOverwriteExistinDatabase = new DevExpress.XtraEditors.CheckEdit();
            chkKillConnections = new DevExpress.XtraEditors.CheckEdit();
            cmbDatabase = new DevExpress.XtraEditors.ComboBoxEdit();
            cmbSqlServer = new DevExpress.XtraEditors.ComboBoxEdit();
            layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            rbSpecificBackupFiles = new DevExpress.XtraEditors.CheckEdit();
            rbFolderScan = new DevExpress.XtraEditors.CheckEdit();
            layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
            schedule = new SelsaRen.Backup.UI.Controls.Schedule();
            rbLatestFullDiffTlog = new DevExpress.XtraEditors.CheckEdit();
            rbLatestFullDiff = new DevExpress.XtraEditors.CheckEdit();
            rbLatestFull = new DevExpress.XtraEditors.CheckEdit();
            emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem13 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem14 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem15 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem16 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControl3 = new DevExpress.XtraLayout.LayoutControl();
            layoutControlGroup3 = new DevExpress.XtraLayout.LayoutControlGroup();
            chkCustomLocationForDataAndLogFiles = new DevExpress.XtraEditors.CheckEdit();
            tbLogFolder = new DevExpress.XtraEditors.ButtonEdit();
            tbDataFolder = new DevExpress.XtraEditors.ButtonEdit();
            layoutControl4 = new DevExpress.XtraLayout.LayoutControl();
            notification = new SelsaRen.Backup.UI.Controls.Notification();
            layoutControlGroup6 = new DevExpress.XtraLayout.LayoutControlGroup();
            emptySpaceItem6 = new DevExpress.XtraLayout.EmptySpaceItem();
            dbccCheck = new SelsaRen.Backup.UI.Controls.DbccCheck();
            checkEditScript = new DevExpress.XtraEditors.CheckEdit();
            memoEditScript = new SelsaRen.Common.UI.Controls.SqlEditor();
            accordionControlElement1 = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            itemRestore = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            itemAdvanced = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            itemNotification = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            navigationFrame = new DevExpress.XtraBars.Navigation.NavigationFrame();
            pageRestore = new DevExpress.XtraBars.Navigation.NavigationPage();
            pageAdvanced = new DevExpress.XtraBars.Navigation.NavigationPage();
            pageNotification = new DevExpress.XtraBars.Navigation.NavigationPage();
            groupTitle1 = new SelsaRen.Backup.UI.Controls.GroupTitle();
            layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem26 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            groupTitle4 = new SelsaRen.Backup.UI.Controls.GroupTitle();
            groupTitle3 = new SelsaRen.Backup.UI.Controls.GroupTitle();
            groupTitle2 = new SelsaRen.Backup.UI.Controls.GroupTitle();
            layoutControlItem21 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem22 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem23 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem17 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem18 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem19 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem12 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem20 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem7 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem8 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem9 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem10 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem11 = new DevExpress.XtraLayout.EmptySpaceItem();
            navigationRestoreFrom = new DevExpress.XtraBars.Navigation.NavigationFrame();
            pageFolderScan = new DevExpress.XtraBars.Navigation.NavigationPage();
            pageSpecificBackupFiles = new DevExpress.XtraBars.Navigation.NavigationPage();
            layoutControlItem24 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControl5 = new DevExpress.XtraLayout.LayoutControl();
            layoutControlGroup4 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControl6 = new DevExpress.XtraLayout.LayoutControl();
            layoutControlGroup5 = new DevExpress.XtraLayout.LayoutControlGroup();
            intRetryUpToTimes = new DevExpress.XtraEditors.SpinEdit();
            layoutControlItem30 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem16 = new DevExpress.XtraLayout.EmptySpaceItem();
            intAfterEachSeconds = new DevExpress.XtraEditors.SpinEdit();
            layoutControlItem31 = new DevExpress.XtraLayout.LayoutControlItem();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            layoutControlItem32 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem17 = new DevExpress.XtraLayout.EmptySpaceItem();
            chkRestoreResiliance = new DevExpress.XtraEditors.CheckEdit();
            layoutControlItem34 = new DevExpress.XtraLayout.LayoutControlItem();
            navigation = new AccordionControlCustom();
            layoutControl7 = new DevExpress.XtraLayout.LayoutControl();
            layoutControlGroup7 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem36 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem35 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem18 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem19 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem20 = new DevExpress.XtraLayout.EmptySpaceItem();
            barManager1 = new DevExpress.XtraBars.BarManager();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            backupFilesDestinationGrid = new SelsaRen.Backup.UI.Controls.DestinationGrid();
            layoutControlItem37 = new DevExpress.XtraLayout.LayoutControlItem();
            folderScanDestinationGrid = new SelsaRen.Backup.UI.Controls.DestinationGrid();
            layoutControlItem28 = new DevExpress.XtraLayout.LayoutControlItem();
            btnGenerate = new DevExpress.XtraEditors.DropDownButton();
            layoutControlItem25 = new DevExpress.XtraLayout.LayoutControlItem();
            popupMenu1 = new DevExpress.XtraBars.PopupMenu();
            btnScript = new DevExpress.XtraBars.BarButtonItem();
            btnBatch = new DevExpress.XtraBars.BarButtonItem();
            cbRestoreSource = new DevExpress.XtraEditors.ComboBoxEdit();
            layoutControlItemRestoreSource = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem12 = new DevExpress.XtraLayout.EmptySpaceItem();
            cbCredentials = new DevExpress.XtraEditors.ComboBoxEdit();
            layoutControlItemCredentials = new DevExpress.XtraLayout.LayoutControlItem();
            btnAddCredentials = new DevExpress.XtraEditors.SimpleButton();
            layoutControlItemAddCredentials = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem13 = new DevExpress.XtraLayout.EmptySpaceItem();
            SuspendLayout();

            // group titles
            groupTitle1.Name = "groupTitle1";
            groupTitle1.Text = "Destination";
            groupTitle2.Name = "groupTitle2";
            groupTitle2.Text = "Source";
            groupTitle3.Name = "groupTitle3";
            groupTitle3.Text = "Schedule";
            groupTitle4.Name = "groupTitle4";
            groupTitle4.Text = "Restore options";

            // destination
            cmbSqlServer.Name = "cmbSqlServer";
            cmbSqlServer.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            cmbDatabase.Name = "cmbDatabase";

            // source
            cbRestoreSource.Name = "cbRestoreSource";
            cbRestoreSource.Properties.Items.AddRange(new object[] { BackupAndRestoreSource.Local, BackupAndRestoreSource.Azure, BackupAndRestoreSource.Amazon });
            cbRestoreSource.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            cbCredentials.Name = "cbCredentials";
            cbCredentials.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            btnAddCredentials.Name = "btnAddCredentials";
            btnAddCredentials.Text = "Add credential";
            rbFolderScan.Name = "rbFolderScan";
            rbFolderScan.Properties.Caption = "Folder scan";
            rbSpecificBackupFiles.Checked = true;
            rbSpecificBackupFiles.Name = "rbSpecificBackupFiles";
            rbSpecificBackupFiles.Properties.Caption = "Specific backup files";
            rbLatestFull.Checked = true;
            rbLatestFull.Name = "rbLatestFull";
            rbLatestFull.Properties.Caption = "Latest full";
            rbLatestFullDiff.Name = "rbLatestFullDiff";
            rbLatestFullDiff.Properties.Caption = "Latest full and differential";
            rbLatestFullDiffTlog.Name = "rbLatestFullDiffTlog";
            rbLatestFullDiffTlog.Properties.Caption = "Latest full, differential and logs";
            foreach (var radio in new[] { rbFolderScan, rbSpecificBackupFiles })
            {
                radio.Properties.CheckStyle = CheckStyles.Radio;
                radio.Properties.RadioGroupIndex = 1;
            }
            foreach (var radio in new[] { rbLatestFull, rbLatestFullDiff, rbLatestFullDiffTlog })
            {
                radio.Properties.CheckStyle = CheckStyles.Radio;
                radio.Properties.RadioGroupIndex = 2;
            }
            folderScanDestinationGrid.Name = "folderScanDestinationGrid";
            backupFilesDestinationGrid.Name = "backupFilesDestinationGrid";
            schedule.Name = "schedule";

            // options
            chkOverwriteExistinDatabase.Name = "chkOverwriteExistinDatabase";
            chkOverwriteExistinDatabase.Properties.Caption = "Overwrite the existing database (WITH REPLACE)";
            chkKillConnections.Name = "chkKillConnections";
            chkKillConnections.Properties.Caption = "Close existing connections to the database";
            chkDropDatabaseAfterRestore.Name = "chkDropDatabaseAfterRestore";
            chkDropDatabaseAfterRestore.Properties.Caption = "Drop the database after the restore";
            chkCustomLocationForDataAndLogFiles.Name = "chkCustomLocationForDataAndLogFiles";
            chkCustomLocationForDataAndLogFiles.Properties.Caption = "Custom location for data and log files";
            tbDataFolder.Name = "tbDataFolder";
            tbDataFolder.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Ellipsis) });
            tbLogFolder.Name = "tbLogFolder";
            tbLogFolder.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Ellipsis) });
            dbccCheck.Name = "dbccCheck";
            checkEditScript.Name = "checkEditScript";
            checkEditScript.Properties.Caption = "Run a script after the restore";
            memoEditScript.Name = "memoEditScript";
            chkRestoreResiliance.Name = "chkRestoreResiliance";
            chkRestoreResiliance.Properties.Caption = "Retry when the network fails";
            intRetryUpToTimes.Name = "intRetryUpToTimes";
            intRetryUpToTimes.Properties.MaxValue = 100;
            intRetryUpToTimes.Properties.MinValue = 1;
            intRetryUpToTimes.Value = 3;
            intAfterEachSeconds.Name = "intAfterEachSeconds";
            intAfterEachSeconds.Properties.MaxValue = 3600;
            intAfterEachSeconds.Properties.MinValue = 1;
            intAfterEachSeconds.Value = 10;
            labelControl1.Name = "labelControl1";
            labelControl1.Text = "Copies of the backup files are retried on network errors.";
            notification.Name = "notification";

            // buttons
            btnGenerate.DropDownControl = popupMenu1;
            btnGenerate.Name = "btnGenerate";
            btnGenerate.Text = "Generate";
            btnOk.Name = "btnOk";
            btnOk.Text = "OK";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            popupMenu1.LinksPersistInfo.AddRange(new LinkPersistInfo[] { new LinkPersistInfo(btnScript), new LinkPersistInfo(btnBatch) });
            popupMenu1.Manager = barManager1;
            popupMenu1.Name = "popupMenu1";
            btnScript.Caption = "Script";
            btnScript.Name = "btnScript";
            btnBatch.Caption = "Save as batch";
            btnBatch.Name = "btnBatch";
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            barManager1.Items.AddRange(new BarItem[] { btnScript, btnBatch });

            // layoutControl2 (page Restore)
            layoutControl2.Controls.AddRange(new Control[] { groupTitle1, cmbSqlServer, cmbDatabase, groupTitle2, cbRestoreSource, cbCredentials, btnAddCredentials, rbFolderScan, rbSpecificBackupFiles, navigationRestoreFrom, rbLatestFull, rbLatestFullDiff, rbLatestFullDiffTlog, groupTitle3, schedule });
            layoutControl2.Dock = DockStyle.Fill;
            layoutControl2.Name = "layoutControl2";
            layoutControl2.Root = layoutControlGroup2;
            layoutControlGroup2.GroupBordersVisible = false;
            layoutControlGroup2.Items.AddRange(new BaseLayoutItem[] { layoutControlItem21, layoutControlItem4, layoutControlItem5, layoutControlItem22, layoutControlItemRestoreSource, layoutControlItemCredentials, layoutControlItemAddCredentials, layoutControlItem9, layoutControlItem10, layoutControlItem24, layoutControlItem13, layoutControlItem14, layoutControlItem15, layoutControlItem23, layoutControlItem16 });
            layoutControlGroup2.Name = "Root";
            layoutControlGroup2.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 12, 12, 12);
            layoutControlGroup2.Size = new Size(640, 480);
            layoutControlItem21.Place(groupTitle1, 0, 0, 640, 26);
            layoutControlItem4.Place(cmbSqlServer, 0, 26, 640, 26, "Server:");
            layoutControlItem5.Place(cmbDatabase, 0, 52, 640, 26, "Database:");
            layoutControlItem22.Place(groupTitle2, 0, 84, 640, 26);
            layoutControlItemRestoreSource.Place(cbRestoreSource, 0, 110, 400, 26, "Restore from:");
            layoutControlItemCredentials.Place(cbCredentials, 0, 136, 400, 26, "Credential:");
            layoutControlItemAddCredentials.Place(btnAddCredentials, 410, 136, 120, 26);
            layoutControlItem9.Place(rbFolderScan, 0, 162, 200, 24);
            layoutControlItem10.Place(rbSpecificBackupFiles, 200, 162, 200, 24);
            layoutControlItem24.Place(navigationRestoreFrom, 0, 188, 640, 150);
            layoutControlItem13.Place(rbLatestFull, 0, 342, 200, 24);
            layoutControlItem14.Place(rbLatestFullDiff, 200, 342, 200, 24);
            layoutControlItem15.Place(rbLatestFullDiffTlog, 400, 342, 240, 24);
            layoutControlItem23.Place(groupTitle3, 0, 372, 640, 26);
            layoutControlItem16.Place(schedule, 0, 398, 640, 80);

            // navigationRestoreFrom: the folders to scan or the backup files
            navigationRestoreFrom.Name = "navigationRestoreFrom";
            navigationRestoreFrom.Pages.AddRange(new NavigationPageBase[] { pageFolderScan, pageSpecificBackupFiles });
            pageFolderScan.Caption = "Folder scan";
            pageFolderScan.Controls.Add(layoutControl5);
            pageFolderScan.Name = "pageFolderScan";
            pageSpecificBackupFiles.Caption = "Specific backup files";
            pageSpecificBackupFiles.Controls.Add(layoutControl6);
            pageSpecificBackupFiles.Name = "pageSpecificBackupFiles";
            layoutControl5.Controls.Add(folderScanDestinationGrid);
            layoutControl5.Dock = DockStyle.Fill;
            layoutControl5.Name = "layoutControl5";
            layoutControl5.Root = layoutControlGroup4;
            layoutControlGroup4.GroupBordersVisible = false;
            layoutControlGroup4.Items.AddRange(new BaseLayoutItem[] { layoutControlItem28 });
            layoutControlGroup4.Name = "Root";
            layoutControlGroup4.Size = new Size(640, 150);
            layoutControlItem28.Place(folderScanDestinationGrid, 0, 0, 640, 150);
            layoutControl6.Controls.Add(backupFilesDestinationGrid);
            layoutControl6.Dock = DockStyle.Fill;
            layoutControl6.Name = "layoutControl6";
            layoutControl6.Root = layoutControlGroup5;
            layoutControlGroup5.GroupBordersVisible = false;
            layoutControlGroup5.Items.AddRange(new BaseLayoutItem[] { layoutControlItem37 });
            layoutControlGroup5.Name = "Root";
            layoutControlGroup5.Size = new Size(640, 150);
            layoutControlItem37.Place(backupFilesDestinationGrid, 0, 0, 640, 150);

            // layoutControl3 (page Advanced)
            layoutControl3.Controls.AddRange(new Control[] { groupTitle4, chkOverwriteExistinDatabase, chkKillConnections, chkDropDatabaseAfterRestore, chkCustomLocationForDataAndLogFiles, tbDataFolder, tbLogFolder, dbccCheck, checkEditScript, memoEditScript, chkRestoreResiliance, intRetryUpToTimes, intAfterEachSeconds, labelControl1 });
            layoutControl3.Dock = DockStyle.Fill;
            layoutControl3.Name = "layoutControl3";
            layoutControl3.Root = layoutControlGroup3;
            layoutControlGroup3.GroupBordersVisible = false;
            layoutControlGroup3.Items.AddRange(new BaseLayoutItem[] { layoutControlItem17, layoutControlItem6, layoutControlItem7, layoutControlItem8, layoutControlItem18, layoutControlItem19, layoutControlItem11, layoutControlItem12, layoutControlItem20, layoutControlItem1, layoutControlItem34, layoutControlItem30, layoutControlItem31, layoutControlItem32 });
            layoutControlGroup3.Name = "Root";
            layoutControlGroup3.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 12, 12, 12);
            layoutControlGroup3.Size = new Size(640, 560);
            layoutControlItem17.Place(groupTitle4, 0, 0, 640, 26);
            layoutControlItem6.Place(chkOverwriteExistinDatabase, 0, 26, 640, 24);
            layoutControlItem7.Place(chkKillConnections, 0, 50, 640, 24);
            layoutControlItem8.Place(chkDropDatabaseAfterRestore, 0, 74, 640, 24);
            layoutControlItem18.Place(chkCustomLocationForDataAndLogFiles, 0, 100, 640, 24);
            layoutControlItem19.Place(tbDataFolder, 0, 124, 640, 26, "Data folder:");
            layoutControlItem11.Place(tbLogFolder, 0, 150, 640, 26, "Log folder:");
            layoutControlItem12.Place(dbccCheck, 0, 180, 640, 170);
            layoutControlItem20.Place(checkEditScript, 0, 354, 640, 24);
            layoutControlItem1.Place(memoEditScript, 0, 378, 640, 100);
            layoutControlItem34.Place(chkRestoreResiliance, 0, 482, 640, 24);
            layoutControlItem30.Place(intRetryUpToTimes, 0, 506, 300, 26, "Retry up to (times):");
            layoutControlItem31.Place(intAfterEachSeconds, 300, 506, 300, 26, "After (seconds):");
            layoutControlItem32.Place(labelControl1, 0, 534, 640, 22);

            // layoutControl4 (page Notification)
            layoutControl4.Controls.Add(notification);
            layoutControl4.Dock = DockStyle.Fill;
            layoutControl4.Name = "layoutControl4";
            layoutControl4.Root = layoutControlGroup6;
            layoutControlGroup6.GroupBordersVisible = false;
            layoutControlGroup6.Items.AddRange(new BaseLayoutItem[] { layoutControlItem26 });
            layoutControlGroup6.Name = "Root";
            layoutControlGroup6.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 12, 12, 12);
            layoutControlGroup6.Size = new Size(640, 150);
            layoutControlItem26.Place(notification, 0, 0, 640, 150);

            // layoutControl7 (buttons)
            layoutControl7.Controls.AddRange(new Control[] { btnGenerate, btnOk, btnCancel });
            layoutControl7.Dock = DockStyle.Bottom;
            layoutControl7.Height = 48;
            layoutControl7.Name = "layoutControl7";
            layoutControl7.Root = layoutControlGroup7;
            layoutControlGroup7.GroupBordersVisible = false;
            layoutControlGroup7.Items.AddRange(new BaseLayoutItem[] { layoutControlItem25, layoutControlItem36, layoutControlItem35 });
            layoutControlGroup7.Name = "Root";
            layoutControlGroup7.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 12, 10, 10);
            layoutControlGroup7.Size = new Size(320, 28);
            layoutControlItem25.Place(btnGenerate, 0, 0, 120, 28);
            layoutControlItem36.Place(btnOk, 120, 0, 100, 28);
            layoutControlItem35.Place(btnCancel, 220, 0, 100, 28);

            // navigation and its pages
            accordionControlElement1.Elements.AddRange(new AccordionControlElement[] { itemRestore, itemAdvanced, itemNotification });
            accordionControlElement1.Expanded = true;
            accordionControlElement1.Name = "accordionControlElement1";
            accordionControlElement1.Text = "Restore";
            itemRestore.Name = "itemRestore";
            itemRestore.Style = ElementStyle.Item;
            itemRestore.Text = "General";
            itemAdvanced.Name = "itemAdvanced";
            itemAdvanced.Style = ElementStyle.Item;
            itemAdvanced.Text = "Options";
            itemNotification.Name = "itemNotification";
            itemNotification.Style = ElementStyle.Item;
            itemNotification.Text = "Notification";
            navigation.Dock = DockStyle.Left;
            navigation.Elements.AddRange(new AccordionControlElement[] { accordionControlElement1 });
            navigation.Name = "navigation";
            navigation.Width = 160;
            navigationFrame.Dock = DockStyle.Fill;
            navigationFrame.Name = "navigationFrame";
            navigationFrame.Pages.AddRange(new NavigationPageBase[] { pageRestore, pageAdvanced, pageNotification });
            navigationFrame.SelectedPage = pageRestore;
            pageRestore.Caption = "General";
            pageRestore.Controls.Add(layoutControl2);
            pageRestore.Name = "pageRestore";
            pageAdvanced.Caption = "Options";
            pageAdvanced.Controls.Add(layoutControl3);
            pageAdvanced.Name = "pageAdvanced";
            pageNotification.Caption = "Notification";
            pageNotification.Controls.Add(layoutControl4);
            pageNotification.Name = "pageNotification";

            // handlers
            navigation.SelectedElementChanged += navigation_SelectedElementChanged;
            cmbSqlServer.SelectedIndexChanged += cmbSqlServers_SelectedIndexChanged;
            cbRestoreSource.SelectedIndexChanged += comboBoxEdit1_SelectedIndexChanged;
            btnAddCredentials.Click += btnAddCredentials_Click;
            rbFolderScan.CheckedChanged += rbRestoreFrom_CheckedChanged;
            rbSpecificBackupFiles.CheckedChanged += rbRestoreFrom_CheckedChanged;
            tbDataFolder.ButtonClick += tbDataFolder_Properties_ButtonClick;
            tbLogFolder.ButtonClick += tbLogFolder_Properties_ButtonClick;
            tbDataFolder.TextChanged += textBox_TextChanged;
            tbLogFolder.TextChanged += textBox_TextChanged;
            checkEditScript.CheckedChanged += checkEditScript_CheckedChanged;
            btnScript.ItemClick += btnScript_ItemClick;
            btnBatch.ItemClick += btnBatch_ItemClick;
            btnOk.Click += btnOk_Click;
            cbRestoreSource.SelectedIndex = 0;

            // RestoreWizardForm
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
            Name = "RestoreWizardForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Restore";
            Shown += RestoreWizardForm_Shown;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
