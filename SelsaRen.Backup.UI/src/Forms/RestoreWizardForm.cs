/*
 * Collects the backup files a restore job reads from. The files can come from the SQL Server's
 * file system or from Amazon S3. The form also manages the credentials needed to reach them. The
 * chosen files are kept in m_backupFiles, which the add and edit handlers change in place before
 * calling RefreshDataSource on the backup-files grid. The restore-source combo decides which
 * branch each handler takes: the file branch browses through m_serverInfo's address, and the
 * Amazon branch first resolves the credential picked in cbCredentials. Both file handlers stop
 * early with a message while m_serverInfo is null.
 */
using System.IO;
using System.Linq;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Common.UI.Controls;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Enums;
using SelsaRen.Backup.UI.Forms.Wizards;
using DevExpress.XtraEditors.Controls;
using SelsaRen.Backup.UI.Properties;
using DevExpress.XtraEditors.Repository;
using Amazon.Runtime;
using Amazon.S3;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Represents restore wizard form
    /// </summary>
    public partial class RestoreWizardForm : DevExpress.XtraEditors.XtraForm
    {  
        #region members
        private JobInfo m_jobInfo;
        /// <summary>
        /// Target server for the restore. Its Address is passed to the server file browser, and
        /// while it is null the add and edit handlers show a message instead of opening a dialog.
        /// </summary>
        private SqlServerInfo m_serverInfo;
        /// <summary>
        /// Backup files picked on the specific-files page. Entries are appended by the add handler
        /// and edited in place by the edit handler, which finds them by Path. Neither handler
        /// checks for duplicate paths.
        /// </summary>
        private BindingList<BackupPath> m_backupFiles = new BindingList<BackupPath>();
        private BindingList<FolderScanPatternWrapper> m_patterns = new BindingList<FolderScanPatternWrapper>();
        /// <summary>
        /// A single tooltip controller shared by the custom-location check box and the script check
        /// box. Both constructors attach it to both boxes.
        /// </summary>
        private ToolTipController m_toolTipController = new ToolTipController();
        #endregion

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraLayout.LayoutControl layoutControl2;
        private DevExpress.XtraEditors.CheckEdit chkDropDatabaseAfterRestore;
        private DevExpress.XtraEditors.CheckEdit chkOverwriteExistinDatabase;
        private DevExpress.XtraEditors.CheckEdit chkKillConnections;
        private DevExpress.XtraEditors.ComboBoxEdit cmbDatabase;
        private DevExpress.XtraEditors.ComboBoxEdit cmbSqlServer;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;
        private DevExpress.XtraEditors.CheckEdit rbSpecificBackupFiles;
        private DevExpress.XtraEditors.CheckEdit rbFolderScan;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;
        private SelsaRen.Backup.UI.Controls.Schedule schedule;
        private DevExpress.XtraEditors.CheckEdit rbLatestFullDiffTlog;
        private DevExpress.XtraEditors.CheckEdit rbLatestFullDiff;
        private DevExpress.XtraEditors.CheckEdit rbLatestFull;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem13;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem14;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem15;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem16;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.LayoutControl layoutControl3;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup3;
        private DevExpress.XtraEditors.CheckEdit chkCustomLocationForDataAndLogFiles;
        private DevExpress.XtraEditors.ButtonEdit tbLogFolder;
        private DevExpress.XtraEditors.ButtonEdit tbDataFolder;
        private DevExpress.XtraLayout.LayoutControl layoutControl4;
        private SelsaRen.Backup.UI.Controls.Notification notification;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup6;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem6;
        private SelsaRen.Backup.UI.Controls.DbccCheck dbccCheck;
        private DevExpress.XtraEditors.CheckEdit checkEditScript;
        private SelsaRen.Common.UI.Controls.SqlEditor memoEditScript;
        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement1;
        private DevExpress.XtraBars.Navigation.AccordionControlElement itemRestore;
        private DevExpress.XtraBars.Navigation.AccordionControlElement itemAdvanced;
        private DevExpress.XtraBars.Navigation.AccordionControlElement itemNotification;
        private DevExpress.XtraBars.Navigation.NavigationFrame navigationFrame;
        private DevExpress.XtraBars.Navigation.NavigationPage pageRestore;
        private DevExpress.XtraBars.Navigation.NavigationPage pageAdvanced;
        private DevExpress.XtraBars.Navigation.NavigationPage pageNotification;
        private SelsaRen.Backup.UI.Controls.GroupTitle groupTitle1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem26;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;
        private SelsaRen.Backup.UI.Controls.GroupTitle groupTitle4;
        private SelsaRen.Backup.UI.Controls.GroupTitle groupTitle3;
        private SelsaRen.Backup.UI.Controls.GroupTitle groupTitle2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem21;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem22;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem23;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem17;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem18;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem19;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem20;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem7;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem8;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem9;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem10;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem11;
        private DevExpress.XtraBars.Navigation.NavigationFrame navigationRestoreFrom;
        private DevExpress.XtraBars.Navigation.NavigationPage pageFolderScan;
        private DevExpress.XtraBars.Navigation.NavigationPage pageSpecificBackupFiles;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem24;
        private DevExpress.XtraLayout.LayoutControl layoutControl5;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup4;
        private DevExpress.XtraLayout.LayoutControl layoutControl6;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup5;
        private DevExpress.XtraEditors.SpinEdit intRetryUpToTimes;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem30;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem16;
        private DevExpress.XtraEditors.SpinEdit intAfterEachSeconds;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem31;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem32;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem17;
        private DevExpress.XtraEditors.CheckEdit chkRestoreResiliance;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem34;
        private AccordionControlCustom navigation;
        private DevExpress.XtraLayout.LayoutControl layoutControl7;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup7;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem36;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem35;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem18;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem19;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem20;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private SelsaRen.Backup.UI.Controls.DestinationGrid backupFilesDestinationGrid;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem37;
        private SelsaRen.Backup.UI.Controls.DestinationGrid folderScanDestinationGrid;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem28;
        private DevExpress.XtraEditors.DropDownButton btnGenerate;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem25;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarButtonItem btnScript;
        private DevExpress.XtraBars.BarButtonItem btnBatch;
        /// <summary>
        /// Restore source. The add handler matches Local by item index but Amazon by item text, so
        /// the combo's item order must follow the BackupAndRestoreSource values, and its Amazon
        /// item must read exactly as the enum name.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit cbRestoreSource;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemRestoreSource;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem12;
        /// <summary>
        /// The item type depends on the source. btnAddCredentials_Click adds a plain name string in
        /// Amazon mode and a SqlCredentialInfo object otherwise.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit cbCredentials;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemCredentials;
        private DevExpress.XtraEditors.SimpleButton btnAddCredentials;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemAddCredentials;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem13;

        #region accessors
        /// <summary>
        /// Gets or sets whether edit mode
        /// </summary>
        public bool EditMode { get; set; }

        /// <summary>
        /// Gets or sets whether the wizard is called form schedule wizard
        /// </summary>
        public bool FromSchedule { get; set; }

        /// <summary>
        /// Gets or sets server explorer control
        /// </summary>
        public ServerExplorer ServerExplorer { get; set; }

        /// <summary>
        /// The job being edited. Only the JobInfo constructor sets it, so it stays null when the
        /// form is opened through the parameterless constructor.
        /// </summary>
        private JobInfo JobInfo { get; set; }      
        private RestoreCommand restoreCommand { get; set; }

        #endregion

        /// <summary>
        /// Constructor for a new job. InitializeComponent has to run first because every later line
        /// dereferences designer controls. The steps after it set up the Restore page, help
        /// handling, tooltips and script-change tracking, and prepare both grids last.
        /// </summary>
        public RestoreWizardForm()
        {
            InitializeComponent();

            SetIcons();

            // Only this constructor clears the navigation control's StyleController; the editing
            // constructor keeps the designer's value.
            navigation.StyleController = null;
            navigation.SelectedElement = itemRestore;

            HelpButtonClicked += RestoreWizardForm_HelpButtonClicked;

            chkCustomLocationForDataAndLogFiles.ToolTipController = m_toolTipController;
            checkEditScript.ToolTipController = m_toolTipController;
            
            memoEditScript.ScriptChanged += memoEditScript_ScriptChanged;

            // The grids are prepared after all other wiring, once every control exists.
            InitBackupFilesGrid();
            InitFolderScanGrid();
        }

        /// <summary>
        /// Constructor for editing an existing scheduled restore job. jobInfo must not be null,
        /// because its Command is read immediately. The setup matches the default constructor
        /// except that the StyleController is left alone and the window title is replaced.
        /// </summary>
        public RestoreWizardForm(JobInfo jobInfo)
        {
            InitializeComponent();

            SetIcons();

            JobInfo = jobInfo;
            // The as cast gives null instead of throwing when the job's command is not a
            // RestoreCommand, so any later use of restoreCommand must allow for null.
            restoreCommand = jobInfo.Command as RestoreCommand;

            navigation.SelectedElement = itemRestore;

            HelpButtonClicked += RestoreWizardForm_HelpButtonClicked;

            chkCustomLocationForDataAndLogFiles.ToolTipController = m_toolTipController;
            checkEditScript.ToolTipController = m_toolTipController;

            memoEditScript.ScriptChanged += memoEditScript_ScriptChanged;
            // Set after InitializeComponent so that this title replaces the designer's text.
            Text = "Edit scheduled restore job";
            InitBackupFilesGrid();
            InitFolderScanGrid();
        }

        #region methods
        private void AddSpace(StringBuilder txt)
        {
            txt.Append(" ");
        }
    
        /// <summary>
        /// Adds one backup file through a browse dialog chosen by the restore source: the server
        /// file browser for Local and the S3 browser for Amazon. Any other source does nothing.
        /// Cancelling the dialog leaves the list unchanged.
        /// </summary>
        private void BackupFilesDestinationGrid_AddClicked(object sender, EventArgs e)
        {
            if (m_serverInfo == null)
            {
                SelsaRen.Common.UI.Forms.MetroMessage.Info(this, SelsaRen.Backup.UI.Properties.Strings.ServerInstanceIsNotProvided);
                return;
            }

            // Local is matched by position while Amazon below is matched by text; both checks must
            // agree with how the combo was filled.
            if (cbRestoreSource.SelectedIndex == (int) BackupAndRestoreSource.Local)
            {
                // The null third argument opens the browser with no starting path, whereas the
                // edit handler passes the entry's current path.
                var form = new AddBackupFile(m_serverInfo.Address, ExplorerType.File, null);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    BackupPath backupPath = new BackupPath() {Path = form.SelectedLocation};
                    // The new entry goes to the end of the list, and the grid is refreshed
                    // explicitly afterwards to show it.
                    m_backupFiles.Add(backupPath);
                    backupFilesDestinationGrid.RefreshDataSource();
                }
            }
            else if (cbRestoreSource.SelectedItem.ToString() == BackupAndRestoreSource.Amazon.ToString())
            {
                // When no credential resolves, SelectedAwsCredential has already told the user, so
                // the handler just returns without opening the S3 browser.
                var awsCredential = SelectedAwsCredential();
                if (awsCredential == null)
                {
                    return;
                }

                AddBackupCloudFile form = new AddBackupCloudFile(awsCredential, AddBackupCloudFile.CloudType.Amazon);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    BackupPath backupPath = new BackupPath() { Path = form.SelectedLocation};
                    m_backupFiles.Add(backupPath);
                    backupFilesDestinationGrid.RefreshDataSource();
                }
            }
        }

        /// <summary>
        /// The selected Amazon credential. With none selected the user is told that one is required, and null is
        /// returned. Amazon items are stored as plain name strings, so ToString gives the credential name.
        /// </summary>
        private BasicAWSCredentials SelectedAwsCredential()
        {
            // Selecting nothing and getting a null result from AWSHelper.GetAWSCredential are
            // handled the same way: one message, then a null return.
            var awsCredential = cbCredentials.SelectedItem == null ? null : AWSHelper.GetAWSCredential(cbCredentials.SelectedItem.ToString());
            if (awsCredential == null)
            {
                SelsaRen.Common.UI.Forms.MetroMessage.Info(this, "Amazon S3 credentials are required. \n\nAdd a credential to continue");
            }
            return awsCredential;
        }

        /// <summary>
        /// Replaces the Path of the first checked row in the backup-files grid with a location
        /// picked in a browse dialog. Amazon sources use the S3 browser, and every other source
        /// uses the server file browser. With no checked row nothing happens. With several checked
        /// rows only the first is edited.
        /// </summary>
        private void BackupFilesDestinationGrid_EditClicked(object sender, EventArgs e)
        {
            if (m_serverInfo == null)
            {
                SelsaRen.Common.UI.Forms.MetroMessage.Info(this, SelsaRen.Backup.UI.Properties.Strings.ServerInstanceIsNotProvided);
                return;
            }

            // Unlike the add handler, every source other than Amazon falls through to the file
            // branch here.
            if (cbRestoreSource.SelectedItem.ToString() == BackupAndRestoreSource.Amazon.ToString())
            {
                var selectedBackupPath =
                    backupFilesDestinationGrid.GridViewHelper.GetCheckedRowsObjects<BackupPath>().FirstOrDefault();

                if (selectedBackupPath != null)
                {
                    //Find item by knowing that the selected path is in backup paths
                    var pathToEdit =
                        m_backupFiles.FirstOrDefault(
                            i => i.Path == selectedBackupPath.Path);

                    // The credential is resolved only after a checked row is found, so with
                    // nothing checked no credential message appears.
                    var awsCredential = SelectedAwsCredential();
                    if (awsCredential == null)
                    {
                        return;
                    }
                    AddBackupCloudFile addCloudFileForm = new AddBackupCloudFile(awsCredential,AddBackupCloudFile.CloudType.Amazon);
                    if (addCloudFileForm.ShowDialog() == DialogResult.OK)
                    {
                        // The entry keeps its position in the list; only its Path changes, then
                        // the grid is redrawn.
                        pathToEdit.Path = addCloudFileForm.SelectedLocation;
                        backupFilesDestinationGrid.RefreshDataSource();
                    }
                }
            }
            else
            {
                var selectedBackupPath =
                    backupFilesDestinationGrid.GridViewHelper.GetCheckedRowsObjects<BackupPath>().FirstOrDefault();

                if (selectedBackupPath != null)
                {
                    //Find item by knowing that the selected path is in backup paths
                    var pathToEdit =m_backupFiles.Where(i => i.Path == selectedBackupPath.Path).FirstOrDefault();

                    // The current path is passed so the file browser opens on the file being
                    // replaced.
                    AddBackupFile fileForm = new AddBackupFile(m_serverInfo.Address, ExplorerType.File,pathToEdit.Path);
                    if (fileForm.ShowDialog() == DialogResult.OK)
                    {
                        pathToEdit.Path = fileForm.SelectedLocation;
                        backupFilesDestinationGrid.RefreshDataSource();
                    }
                }
            }
        }

        
        #endregion

        /// <summary>
        /// Creates a credential with CredentialWizard and selects it in cbCredentials. In Amazon
        /// mode the new credential's name is added as a string. Otherwise the wizard is given the
        /// loaded servers and the current SQL Server choice, and its result is wrapped in a
        /// SqlCredentialInfo built from the name and identity. Cancelling the wizard changes
        /// nothing.
        /// </summary>
        private void btnAddCredentials_Click(object sender, EventArgs e)
        {
            if (cbRestoreSource.SelectedItem.ToString() == BackupAndRestoreSource.Amazon.ToString())
            {
                CredentialWizard form = new CredentialWizard(Classes.CredentialType.Amazon);

                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Items.Add returns the new item's index, and that index is selected right
                    // away, so the new credential becomes the current choice.
                    int i = cbCredentials.Properties.Items.Add(form.Credential.Name);
                    cbCredentials.SelectedIndex = i;
                }
            }
            else
            {
                // ServerExplorer must have been set by the caller, since it is dereferenced here.
                // With no loaded servers the user is told and the wizard is not opened.
                if (ServerExplorer.LoadedServers.Count == 0)
                {
                    SelsaRen.Common.UI.Forms.MetroMessage.Info(this, string.Format(SelsaRen.Backup.UI.Properties.Strings.NoSqlServerToOpenTab, "add new credential"));
                    return;
                }

                // cmbSqlServer.SelectedItem is cast directly, so its items must be
                // SqlInstanceAddress values; a null selection passes through as null.
                CredentialWizard form = new CredentialWizard(ServerExplorer.LoadedServers, (SqlInstanceAddress)cmbSqlServer.SelectedItem);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    SqlCredentialInfo info = new SqlCredentialInfo(form.Credential.Name, form.Credential.Identity);
                    int i = cbCredentials.Properties.Items.Add(info);
                    cbCredentials.SelectedIndex = i;
                }
            }

        }
    }
}
