/*
 * Collects the settings for a SQL Server backup job: server, databases, destinations, mirrors,
 * encryption, options, schedule and notification. Each constructor builds the designer layout,
 * fills the encryption algorithm list, hooks events, sets up the three rich-edit text fields and
 * prepares the destination and mirror grids. The Shown handler then loads servers from
 * ServerExplorer, inserts default name and description templates, and either switches to edit mode
 * or preselects the server and database picked in the explorer. Destination add and edit open a
 * BackupFilenameGenerator dialog and write its result into the bound destination list.
 * ServerExplorer must be assigned before the form is shown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;

using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Database backup wizard
    /// </summary>
    public partial class BackupWizardForm : XtraForm
    {
        #region Constants

        #region Public

        /// <summary>
        /// Template of the blob storage URL layout, with angle-bracket placeholders for the
        /// account, container and file name parts.
        /// </summary>
        public const string URLFORMAT = "https://<account>.blob.core.windows.net/<container>/<filename>";

        #endregion

        /// <summary>
        /// Static, so every instance of the form shares one value; GetDegaultPatth returns it.
        /// </summary>
        private static string DefaultPath;

        #endregion

        #region Fields

        private CustomSyntaxHighlightService customSyntaxHighlightService;
        /// <summary>
        /// Databases offered for selection; Shown sets the Selected flag on entries equal to the
        /// explorer's selected database.
        /// </summary>
        private List<SelectableDatabase> m_databases = new List<SelectableDatabase>();
        /// <summary>
        /// Stored job metadata, kept separate from the JobInfo property set by the editing
        /// constructor.
        /// </summary>
        private JobInfo m_jobInfo;
        /// <summary>
        /// Server the wizard works against; while it is null, adding or editing a destination shows
        /// a message and returns without opening the generator.
        /// </summary>
        private SqlServerInfo m_serverInfo;
        /// <summary>
        /// Bound list behind the destination grid; the add handler appends to it and the edit
        /// handler changes entries in place, so the grid needs a manual refresh afterwards.
        /// </summary>
        private BindingList<BackupPath> m_destinations = new BindingList<BackupPath>();
        /// <summary>
        /// Bound list of mirror destinations, kept apart from the primary destinations.
        /// </summary>
        private BindingList<BackupPath> m_mirrors = new BindingList<BackupPath>();
        private List<SelectableEncryptor> m_selectableEncryptors = new List<SelectableEncryptor>();
        private SaveAsBatchForm saveAsBatchForm;

        #endregion

        #region Designer fields

        /// <summary>
        /// Designer container for components that need disposal with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraEditors.ComboBoxEdit cmbSqlServer;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraEditors.ButtonEdit tbDatabases;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControl layoutControl2;
        private DevExpress.XtraEditors.CheckEdit chkInitializeMedia;
        private DevExpress.XtraEditors.CheckEdit chkCopyOnly;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup4;
        private DevExpress.XtraEditors.CheckEdit chkFormatMedia;
        private DevExpress.XtraEditors.CheckEdit chkDoNotCheckBackupSetExpiration;
        private DevExpress.XtraEditors.CheckEdit chkRetainBackupSet;
        private DevExpress.XtraEditors.SpinEdit intRetainBackupSetForDays;
        private DevExpress.XtraEditors.CheckEdit chkContinueOnError;
        private DevExpress.XtraEditors.CheckEdit chkPerformChecksumBeforeWritingToMedia;
        private DevExpress.XtraEditors.CheckEdit chkVerifyBackupWhenFinished;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraEditors.CheckEdit chkEncryptBackup;
        private DevExpress.XtraEditors.ComboBoxEdit chkCertificateOrAsymmetricKey;
        /// <summary>
        /// Filled in code, not the designer: the constructors add four algorithms and select the
        /// first.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit cmbEncryptionAlgorithm;
        private DevExpress.XtraEditors.ComboBoxEdit cmbBackupType;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem23;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        /// <summary>
        /// Schedule control; Shown calls SelectSchedule on it when FromSchedule is set.
        /// </summary>
        private SelsaRen.Backup.UI.Controls.Schedule schedule;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem27;
        private DevExpress.XtraLayout.LayoutControl layoutControl3;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup5;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
        private DevExpress.XtraEditors.CheckEdit rbDoNotUseCompression;
        private DevExpress.XtraEditors.CheckEdit rbUseCompression;
        private DevExpress.XtraEditors.CheckEdit rbUseTheDefaultServerSettings;
        private DevExpress.XtraEditors.ButtonEdit tbDatabasess;
        private SelsaRen.Backup.UI.Controls.Notification notification;
        private DevExpress.XtraEditors.ButtonEdit tbFilesOrFilegroups;
        private DevExpress.XtraLayout.LayoutControlItem layoutFilesOrFilegroups;
        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement1;
        /// <summary>
        /// Accordion entry selected at construction, so the form opens on the backup page.
        /// </summary>
        private DevExpress.XtraBars.Navigation.AccordionControlElement itemBackup;
        private DevExpress.XtraBars.Navigation.AccordionControlElement itemAdvanced;
        private DevExpress.XtraBars.Navigation.AccordionControlElement itemNotification;
        private DevExpress.XtraBars.Navigation.NavigationFrame navigationFrame;
        private DevExpress.XtraBars.Navigation.NavigationPage pageAdvanced;
        private DevExpress.XtraBars.Navigation.NavigationPage pageNotification;
        private SelsaRen.Backup.UI.Controls.GroupTitle groupTitle1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem26;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem9;
        private SelsaRen.Backup.UI.Controls.GroupTitle groupTitle5;
        private SelsaRen.Backup.UI.Controls.GroupTitle groupTitle4;
        private SelsaRen.Backup.UI.Controls.GroupTitle groupTitle3;
        private SelsaRen.Backup.UI.Controls.GroupTitle groupTitle2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem30;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem33;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem34;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem35;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem15;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem13;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem14;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem16;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem17;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem18;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem31;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem32;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem20;
        private DevExpress.XtraLayout.LayoutControlGroup groupEncryptionOptions;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem21;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem22;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem7;
        private DevExpress.XtraEditors.CheckEdit rbTruncateTheTransactionLog;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem36;
        private DevExpress.XtraEditors.CheckEdit rbBackupTheTailOfTheLog;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem37;
        private SelsaRen.Backup.UI.Controls.GroupTitle groupTitle6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem38;
        private DevExpress.XtraLayout.LayoutControlGroup groupTransactionLog;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem14;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem11;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem13;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem15;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem18;
        private DevExpress.XtraBars.Navigation.NavigationPage pageBackup;
        private DevExpress.XtraBars.Navigation.TabPane tabDestinations;
        private DevExpress.XtraBars.Navigation.TabNavigationPage pageDestination;
        private DevExpress.XtraBars.Navigation.TabNavigationPage pageMirror;
        private DevExpress.XtraLayout.LayoutControl layoutControl4;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup6;
        private DevExpress.XtraLayout.LayoutControl layoutControl5;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup7;
        private DevExpress.XtraEditors.ComboBoxEdit cbBackupTo;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem28;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem20;
        private DevExpress.XtraBars.Navigation.TabNavigationPage pageUrl;
        private DevExpress.XtraLayout.LayoutControl layoutControl6;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem39;
        private DevExpress.XtraEditors.TextEdit tbUrl;
        private DevExpress.XtraEditors.TextEdit tbUrlContainer;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemURL;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemCredentials;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem21;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemContainer;
        private DevExpress.XtraEditors.ComboBoxEdit cmbUrlCredentials;
        private SelsaRen.Backup.UI.Controls.GroupTitle groupTitle7;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem22;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem41;
        private DevExpress.XtraEditors.CheckEdit chkDeleteBackupFilesOlderThan;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem42;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem24;
        private DevExpress.XtraEditors.SpinEdit intDeleteBackupFilesOlderThanDays;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem43;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem23;
        private DevExpress.XtraLayout.LayoutControlGroup layoutCleanup;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem27;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem44;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem10;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem45;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem28;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem46;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem47;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem29;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem48;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem30;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem49;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem12;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem50;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem31;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem51;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem32;
        private DevExpress.XtraEditors.SpinEdit intRetryUpToTimes;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem53;
        private DevExpress.XtraEditors.SpinEdit intAfterEachSeconds;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem54;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem55;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem33;
        private DevExpress.XtraEditors.CheckEdit chkBackupResiliance;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem56;
        /// <summary>
        /// Side navigation; each constructor clears its StyleController and selects itemBackup.
        /// </summary>
        private AccordionControlCustom navigation;
        private DevExpress.XtraEditors.CheckEdit chkKeepChainIntact;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem57;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem34;
        private DevExpress.XtraLayout.LayoutControl layoutControl7;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem59;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem58;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem24;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem25;
        private DevExpress.XtraRichEdit.RichEditControl tbxBackupDescription;
        private DevExpress.XtraRichEdit.RichEditControl tbxBackupName;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem29;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem60;
        private DevExpress.XtraEditors.SimpleButton btnJobDescription;
        private DevExpress.XtraEditors.SimpleButton btnJobName;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem61;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem62;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.SimpleButton btnAddCredentials;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem37;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem43;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem38;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem39;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem40;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem41;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem42;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem44;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem45;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem46;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem47;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem16;
        /// <summary>
        /// Grid bound to m_destinations; its add and edit buttons reach
        /// BackupDestinationGrid_AddClicked and BackupDestinationGrid_EditClicked.
        /// </summary>
        private SelsaRen.Backup.UI.Controls.DestinationGrid backupDestinationGrid;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private SelsaRen.Backup.UI.Controls.DestinationGrid mirrorDestinationGrid;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem6;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem8;
        private DevExpress.XtraEditors.DropDownButton btnGenerate;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarButtonItem btnScript;
        private DevExpress.XtraBars.BarButtonItem btnBatch;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraEditors.ComboBoxEdit cbBucket;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemContainerAWS;
        private DevExpress.XtraEditors.CheckEdit chkSnapshot;
        /// <summary>
        /// Snapshot option's layout item; Shown hides it, together with a label and two spacers,
        /// when the explorer already has a selected server.
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlItem LayoutSnapshot;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem63;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem17;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem19;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem25;
        private DevExpress.XtraEditors.SimpleButton btnUrlFileName;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        /// <summary>
        /// Rich-edit field holding the backup file name pattern; its text becomes the starting
        /// pattern in the generator dialog when a destination is added.
        /// </summary>
        private DevExpress.XtraRichEdit.RichEditControl tbUrlFilename;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem19;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new, empty wizard. The steps match the editing constructor, minus the job data
        /// and the title change.
        /// </summary>
        public BackupWizardForm()
        {
            // Designer setup must run first, because every later line touches controls it creates.
            InitializeComponent();

            // Clearing the style controller stops the accordion from taking its appearance from a
            // shared style controller.
            navigation.StyleController = null;
            SetIcons();
            
            navigation.SelectedElement = itemBackup;
            // Index 0 selects the first designer-defined entry in each of the two combos.
            cmbBackupType.SelectedIndex = 0;
            cbBackupTo.SelectedIndex = 0;
            // Default file name pattern made of placeholders, used until the user edits it.
            tbUrlFilename.Text = "%Database%_%BackupType%_%Date%_%Time24h%.bak";

            // Order matters: SelectedIndex 0 below picks AES128, the first item added.
            cmbEncryptionAlgorithm.Properties.Items.Add(EncryptionAlghoritm.AES128);
            cmbEncryptionAlgorithm.Properties.Items.Add(EncryptionAlghoritm.AES192);
            cmbEncryptionAlgorithm.Properties.Items.Add(EncryptionAlghoritm.AES256);
            cmbEncryptionAlgorithm.Properties.Items.Add(EncryptionAlghoritm.TripleDES);
            cmbEncryptionAlgorithm.SelectedIndex = 0;

            // Help caption button and the two checkboxes are wired in code here, not in the
            // designer.
            HelpButtonClicked += BackupWizardForm_HelpButtonClicked;
            chkKeepChainIntact.CheckedChanged += ChkKeepChainIntact_CheckedChanged;
            chkDeleteBackupFilesOlderThan.CheckedChanged += ChkDeleteBackupFilesOlderThan_CheckedChanged;

            // Applies the shared rich-edit setup to the three editors that accept placeholder
            // text.
            SetRichTextEditorGui(tbUrlFilename);
            SetRichTextEditorGui(tbxBackupName);
            SetRichTextEditorGui(tbxBackupDescription);

            // Grids are prepared after InitializeComponent because they need the designer-created
            // controls.
            InitDestinationGrid();
            InitMirrorGrid();
        }

        /// <summary>
        /// Opens the wizard for an existing job. The job is stored before InitializeComponent, so
        /// it is already available when the controls are built.
        /// </summary>
        public BackupWizardForm(JobInfo jobInfo)
        {
            // The as-cast leaves BackupCommand null when the job's command is not a BackupCommand.
            // A null jobInfo throws here before any control is created.
            BackupCommand = jobInfo.Command as BackupCommand;
            JobInfo = jobInfo;

            InitializeComponent();

            navigation.StyleController = null;
            SetIcons();

            
            navigation.SelectedElement = itemBackup;
            cmbBackupType.SelectedIndex = 0;
            cbBackupTo.SelectedIndex = 0;
            tbUrlFilename.Text = "%Database%_%BackupType%_%Date%_%Time24h%.bak";

            cmbEncryptionAlgorithm.Properties.Items.Add(EncryptionAlghoritm.AES128);
            cmbEncryptionAlgorithm.Properties.Items.Add(EncryptionAlghoritm.AES192);
            cmbEncryptionAlgorithm.Properties.Items.Add(EncryptionAlghoritm.AES256);
            cmbEncryptionAlgorithm.Properties.Items.Add(EncryptionAlghoritm.TripleDES);
            cmbEncryptionAlgorithm.SelectedIndex = 0;

            HelpButtonClicked += BackupWizardForm_HelpButtonClicked;
            chkKeepChainIntact.CheckedChanged += ChkKeepChainIntact_CheckedChanged;
            chkDeleteBackupFilesOlderThan.CheckedChanged += ChkDeleteBackupFilesOlderThan_CheckedChanged;

            // The title is set after the designer setup, so this text is the one shown.
            Text = "Edit scheduled backup job";
            
            SetRichTextEditorGui(tbUrlFilename);
            SetRichTextEditorGui(tbxBackupName);
            SetRichTextEditorGui(tbxBackupDescription);

            InitDestinationGrid();
            InitMirrorGrid();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Chooses the path in Shown: true calls SetWizardEditMode, false preselects from the
        /// explorer.
        /// </summary>
        public bool EditMode { get; set; }
        /// <summary>
        /// When true, Shown calls schedule.SelectSchedule after loading.
        /// </summary>
        public bool FromSchedule { get; set; }
        /// <summary>
        /// Read in Shown for LoadedServers, SelectedSqlServer and SelectedDatabase, so it must be
        /// set before the form is shown or a NullReferenceException follows.
        /// </summary>
        public ServerExplorer ServerExplorer { get; set; }
        #endregion

        /// <summary>
        /// Null for the parameterless constructor, and also when the job's command is not a
        /// BackupCommand.
        /// </summary>
        private BackupCommand BackupCommand { get; set; }
        private JobInfo JobInfo { get; set; }

        /// <summary>
        /// Gets the default path
        /// </summary>
        /// <returns>Default path for the database backup</returns>
        public string GetDegaultPatth()
        {
            // Returns the static field shared by every form instance.
            return DefaultPath;
        }


        /// <summary>
        /// Set background color for the RichText control
        /// </summary>
        /// <param name="windowColor">Color</param>
        /// <param name="ctrl">RichText control</param>
        public void SetColors(Color windowColor, RichEditControl ctrl)
        {
            // Returns without a change when the control or any part of it needed below is missing.
            if (ctrl == null || ctrl.Document == null || ctrl.Document.DefaultCharacterProperties == null ||
                ctrl.ActiveView == null)
                return;

            // Character, paragraph, control and active view backgrounds are all set, so the whole
            // editing area gets one color.
            ctrl.Document.DefaultCharacterProperties.BackColor = windowColor;
            ctrl.Document.DefaultParagraphProperties.BackColor = windowColor;
            ctrl.BackColor = windowColor;
            ctrl.ActiveView.BackColor = windowColor;
            // Highlighting is rebuilt using the document's current default foreground color.
            SetSyntaxHighlight(ctrl.Document.DefaultCharacterProperties.ForeColor, ctrl);
            // Placeholder styling is reapplied after the color change.
            SetVariablesFontStyle(ctrl);
        }
        

        /// <summary>
        /// Process command key
        /// </summary>
        /// <param name="msg">Message</param>
        /// <param name="keyData">Key</param>
        /// <returns>Value indicating whether command key is successfuly processed or not</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 opens the product page topic, whichever control has focus.
            if (keyData == Keys.F1)
            {
                Help.ShowHelp(this, HelpTopics.ProductPage);
            }

            // The key still goes to the base handler, and its result is returned, so F1 is not
            // reported as handled here.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Add space
        /// </summary>
        /// <param name="txt">StringBuilder object</param>
        private void AddSpace(StringBuilder txt)
        {
            // Appends one space character; the builder is changed in place.
            txt.Append(" ");
        }

        /// <summary>
        /// Add text
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="ctrl">RichText instance</param>
        private void AddText(string text, RichEditControl ctrl)
        {

            // Inserts text into a rich-edit control, replacing the selection if there is one.
            // Positions are plain integer offsets into ctrl.Text.
            int position = 0;
            // A non-empty selection is replaced; otherwise the text goes in at the caret.
            if (ctrl.Document.Selection.Length != 0)
            {
                int startPosition = ctrl.Document.Selection.Start.ToInt();
                // When the selection reaches the document's full length, the count is cut by one
                // so Remove stays within ctrl.Text. Example: length 10, start 4, selection 6 gives
                // 4 + 6 == 10, so 5 characters are removed from offset 4.
                var selLength = ctrl.Document.Length == ctrl.Document.Selection.Length + startPosition
                    ? ctrl.Document.Selection.Length - 1
                    : ctrl.Document.Selection.Length;
                // Assigning Text replaces the whole content, so the caret is placed again by hand
                // below.
                ctrl.Text = ctrl.Text.Remove(startPosition, selLength);
                ctrl.Text = ctrl.Text.Insert(startPosition, text);
                // The caret goes after the inserted text: start 4 plus a 6-character insert leaves
                // the caret at 10.
                position = startPosition + text.Length;
                DocumentPosition grStartPosition = ctrl.Document.CreatePosition(position);
                ctrl.Document.CaretPosition = grStartPosition;
            }
            else
            {
                // With no selection, the caret offset is the insertion point; at the start of the
                // document that is 0.
                position = ctrl.Document.CaretPosition.ToInt();
                ctrl.Text = ctrl.Text.Insert(position, text);

                position = position + text.Length;
                DocumentPosition grStartPosition = ctrl.Document.CreatePosition(position);
                ctrl.Document.CaretPosition = grStartPosition;
            }
            // Styling is reapplied so the placeholders in the rewritten text get the variable
            // style again.
            SetVariablesFontStyle(ctrl);
        }

        /// <summary>
        /// Event fires when user click add button to add destination to list
        /// </summary>
        /// <param name="sender">BackupDestinationGrid instance</param>
        /// <param name="e">Event arguments</param>
        private void BackupDestinationGrid_AddClicked(object sender, EventArgs e)
        {
            // A server is required because the generator dialog is built from
            // m_serverInfo.Address.
            bool isSqlServerAddresNull = m_serverInfo != null ? false : true;

            if (isSqlServerAddresNull)
            {
                MetroMessage.Info(this, Strings.ServerInstanceIsNotProvided);
                return;
            }

            // The dialog starts from the current file name pattern in tbUrlFilename.
            BackupFilenameGenerator gen = new BackupFilenameGenerator(GeneratorMode.AddBackupDestination, m_serverInfo.Address, tbUrlFilename.Text, null);
            if (gen.ShowDialog() == DialogResult.OK)
            {
                // A new path is added only on OK; a cancelled dialog leaves the list unchanged.
                m_destinations.Add(new BackupPath() { Path = gen.Filename });
            }
            // The grid refresh runs whether or not a path was added.
            backupDestinationGrid.RefreshDataSource();
        }
            
        

        /// <summary>
        /// Event fires when user click edit button to edit destination to list
        /// </summary>
        /// <param name="sender">BackupDestinationGrid instance</param>
        /// <param name="e">Event arguments</param>
        private void BackupDestinationGrid_EditClicked(object sender, EventArgs e)
        {
            // Same server requirement as adding: the generator needs the server address.
            bool isSqlServerAddresNull = m_serverInfo != null ? false : true;

            if (isSqlServerAddresNull)
            {
                MetroMessage.Info(this, Strings.ServerInstanceIsNotProvided);
                return;
            }
            
            // Only the first checked row is edited; other checked rows are ignored, and with none
            // checked nothing happens.
            BackupPath row = backupDestinationGrid.GridViewHelper.GetCheckedRowsObjects<BackupPath>().FirstOrDefault();
            if (row != null)
            {
                // The list entry is found by equal Path text, not by reference; with duplicate
                // paths the first match is edited.
                BackupPath backupPath = m_destinations.Where(i => i.Path == row.Path).FirstOrDefault();

                // The generator is opened in add mode, seeded with the existing path instead of
                // the pattern field.
                BackupFilenameGenerator gen = new BackupFilenameGenerator(GeneratorMode.AddBackupDestination, m_serverInfo.Address, backupPath.Path, null);

                if (gen.ShowDialog() == DialogResult.OK)
                {
                    // The entry is changed in place, so the bound grid only shows the new path
                    // after the refresh.
                    backupPath.Path = gen.Filename;
                    backupDestinationGrid.RefreshDataSource();
                }
            }
        }

        /// <summary>
        /// Event fires when user show the backup wizard form
        /// </summary>
        /// <param name="sender">BackupWizardForm</param>
        /// <param name="e">Event arguments</param>
        private void BackupWizard_Shown(object sender, EventArgs e)
        {
            // Pending window messages, such as painting, are processed before the loading below.
            Application.DoEvents();

            // Default name and description templates are inserted at the caret. This runs in both
            // modes, before edit mode is applied.
            AddText("%Database% - %BackupType% backup", tbxBackupName);
            AddText("%BackupType% backup of %Database% on %Date% %Time24h%", tbxBackupDescription);

            // The server combo is filled with the addresses of the servers loaded in the explorer.
            List<SqlInstanceAddress> sqlInstanceAddressList = ServerExplorer.LoadedServers.Select(i => i.Address).ToList();
            cmbSqlServer.Properties.Items.AddRange(sqlInstanceAddressList);

            if (EditMode)
            {
                // Edit mode skips the explorer preselection below.
                SetWizardEditMode();
            }
            else
            {
                //Set SQL server from server explorer
                SqlServerInfo serverInfo = ServerExplorer.SelectedSqlServer;
                if (serverInfo != null)
                {
                    // The explorer's selected server becomes the combo choice.
                    cmbSqlServer.SelectedItem = serverInfo.Address;
                    // A chained assignment hides the snapshot option, its label and two spacers in
                    // one statement.
                    LayoutSnapshot.Visibility = layoutControlItem63.Visibility = emptySpaceItem17.Visibility = emptySpaceItem19.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                }

                //Set database from server explorer
                DatabaseInfo database = ServerExplorer.SelectedDatabase;
                if (database != null)
                {
                    // The database's server address replaces any server chosen just above.
                    cmbSqlServer.SelectedItem = database.Address;
                    foreach (SelectableDatabase item in m_databases)
                    {
                        // Every database equal to the explorer's selection is marked, so
                        // duplicates are all selected.
                        if (item.Database.Equals(database))
                        {
                            item.Selected = true;
                        }
                    }

                    // Runs only after the flags are set, so the database and filegroup fields
                    // reflect the preselection.
                    UpdateDatabasesAndFilegroups();
                }

                
            }

            // Styling and editor setup are reapplied to both fields after the templates and mode
            // changes.
            SetVariablesFontStyle(tbxBackupName);
            SetRichTextEditorGui(tbxBackupName);
            SetVariablesFontStyle(tbxBackupDescription);
            SetRichTextEditorGui(tbxBackupDescription);

            if (FromSchedule)
            {
                // Runs last, after the server, database and text fields are loaded.
                schedule.SelectSchedule();
            }
        }

        /// <summary>
        /// Event fires when user click help button
        /// </summary>
        /// <param name="sender">BackupWizardForm</param>
        /// <param name="e">Event arguments</param>
        private void BackupWizardForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The caption help button opens help through HelperRunner with a null argument. The
            // event's Cancel flag is left as it is.
            HelperRunner.ShowHelp(null);
        }
    }
}
