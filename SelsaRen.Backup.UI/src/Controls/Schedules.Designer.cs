namespace SelsaRen.Backup.UI.Controls
{
    partial class Schedules
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraGrid.GridControl gridJobs;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewJobs;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.Utils.ImageCollection imageCollection;
        private DevExpress.XtraGrid.Columns.GridColumn Action;
        private DevExpress.XtraGrid.Columns.GridColumn Status;
        private DevExpress.XtraGrid.Columns.GridColumn Server;
        private DevExpress.XtraGrid.Columns.GridColumn Database;
        private DevExpress.XtraGrid.Columns.GridColumn Schedule;
        private DevExpress.XtraGrid.Columns.GridColumn LastRun;
        private DevExpress.XtraGrid.Columns.GridColumn LastResult;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox2;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox3;
        private DevExpress.XtraGrid.Columns.GridColumn colEnabled;
        private DevExpress.XtraBars.PopupMenu popupMenu;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.BarDockControl barDockControl1;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem btnRunNow;
        private DevExpress.XtraBars.BarButtonItem btnDetails;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.BarButtonItem btnEnable;
        private DevExpress.XtraBars.BarButtonItem btnDisable;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit scheduleButtonEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox imageComboBoxEnabled;
        private DevExpress.XtraBars.BarButtonItem btnRefresh;
        private DevExpress.XtraBars.BarButtonItem btnEdit;
        private DevExpress.XtraGrid.Columns.GridColumn ButtonForStop;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit stopButton;
        private DevExpress.XtraGrid.Columns.GridColumn Percent;
        private DevExpress.XtraGrid.Columns.GridColumn Expected;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
        private DevExpress.XtraBars.BarSubItem btnContextNew;
        private DevExpress.XtraBars.BarButtonItem btnContextBackup;
        private DevExpress.XtraBars.BarButtonItem btnContextRestore;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Schedules));
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.gridJobs = new DevExpress.XtraGrid.GridControl();
            this.gridViewJobs = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.Action = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.imageCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.Status = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.colEnabled = new DevExpress.XtraGrid.Columns.GridColumn();
            this.imageComboBoxEnabled = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.Server = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Database = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Schedule = new DevExpress.XtraGrid.Columns.GridColumn();
            this.scheduleButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.LastRun = new DevExpress.XtraGrid.Columns.GridColumn();
            this.LastResult = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageComboBox3 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.ButtonForStop = new DevExpress.XtraGrid.Columns.GridColumn();
            this.stopButton = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.Percent = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Expected = new DevExpress.XtraGrid.Columns.GridColumn();
            this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.btnContextNew = new DevExpress.XtraBars.BarSubItem();
            this.btnContextBackup = new DevExpress.XtraBars.BarButtonItem();
            this.btnContextRestore = new DevExpress.XtraBars.BarButtonItem();
            this.btnRunNow = new DevExpress.XtraBars.BarButtonItem();
            this.btnEdit = new DevExpress.XtraBars.BarButtonItem();
            this.btnDetails = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnEnable = new DevExpress.XtraBars.BarButtonItem();
            this.btnDisable = new DevExpress.XtraBars.BarButtonItem();
            this.btnRefresh = new DevExpress.XtraBars.BarButtonItem();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.gridJobs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewJobs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageComboBoxEnabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scheduleButtonEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stopButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
            this.SuspendLayout();
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = null;
            this.barDockControlTop.Size = new System.Drawing.Size(815, 0);
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "Delete";
            this.barButtonItem1.Id = 1;
            this.barButtonItem1.ImageOptions.Image = global::SelsaRen.Backup.UI.Properties.Resources.Delete_16;
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // gridJobs
            // 
            this.gridJobs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridJobs.Location = new System.Drawing.Point(0, 0);
            this.gridJobs.MainView = this.gridViewJobs;
            this.gridJobs.Name = "gridJobs";
            this.gridJobs.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemImageComboBox1,
            this.repositoryItemImageComboBox2,
            this.repositoryItemImageComboBox3,
            this.scheduleButtonEdit,
            this.imageComboBoxEnabled,
            this.stopButton});
            this.gridJobs.Size = new System.Drawing.Size(815, 364);
            this.gridJobs.TabIndex = 12;
            this.gridJobs.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewJobs});
            this.gridJobs.Enter += new System.EventHandler(this.gridJobs_Enter);
            // 
            // gridViewJobs
            // 
            this.gridViewJobs.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.Action,
            this.Status,
            this.colEnabled,
            this.Server,
            this.Database,
            this.Schedule,
            this.LastRun,
            this.LastResult,
            this.ButtonForStop,
            this.Percent,
            this.Expected});
            this.gridViewJobs.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFullFocus;
            this.gridViewJobs.GridControl = this.gridJobs;
            this.gridViewJobs.Name = "gridViewJobs";
            this.gridViewJobs.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
            this.gridViewJobs.OptionsCustomization.AllowFilter = false;
            this.gridViewJobs.OptionsFilter.AllowFilterEditor = false;
            this.gridViewJobs.OptionsSelection.CheckBoxSelectorColumnWidth = 26;
            this.gridViewJobs.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewJobs.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewJobs.OptionsSelection.MultiSelect = true;
            this.gridViewJobs.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
            this.gridViewJobs.OptionsView.ColumnAutoWidth = false;
            this.gridViewJobs.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewJobs.OptionsView.ShowIndicator = false;
            this.gridViewJobs.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gridViewJobs_PopupMenuShowing);
            this.gridViewJobs.EndGrouping += new System.EventHandler(this.gridViewJobs_EndGrouping);
            this.gridViewJobs.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridViewJobs_CustomUnboundColumnData);
            // 
            // Action
            // 
            this.Action.Caption = "Action";
            this.Action.ColumnEdit = this.repositoryItemImageComboBox1;
            this.Action.FieldName = "unboundAction";
            this.Action.MinWidth = 40;
            this.Action.Name = "Action";
            this.Action.OptionsColumn.AllowEdit = false;
            this.Action.OptionsColumn.AllowShowHide = false;
            this.Action.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.Action.Visible = true;
            this.Action.VisibleIndex = 1;
            // 
            // repositoryItemImageComboBox1
            // 
            this.repositoryItemImageComboBox1.AutoHeight = false;
            this.repositoryItemImageComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemImageComboBox1.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Full database backup", "Full database backup", 3),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Differential database backup", "Differential database backup", 3),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Transaction log backup", "Transaction log backup", 3),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Full filegroup backup", "Full filegroup backup", 3),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Differential filegroup backup", "Differential filegroup backup", 3),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Log shipping - Backup transaction log", "Log shipping - Backup transaction log", 5),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Log shipping - Restore transaction log", "Log shipping - Restore transaction log", 5),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Backup history cleanup", "Backup history cleanup", 6),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Reorganize index", "Reorganize index", 8),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Rebuild index", "Rebuild index", 7),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Shrink database", "Shrink database", 9),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Execute T-SQL", "Execute T-SQL", 10),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Restore", "Restore", 4)});
            this.repositoryItemImageComboBox1.Name = "repositoryItemImageComboBox1";
            this.repositoryItemImageComboBox1.SmallImages = this.imageCollection;
            // 
            // imageCollection
            // 
            this.imageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection.ImageStream")));
            // 
            // Status
            // 
            this.Status.Caption = "Status";
            this.Status.FieldName = "unboundStatus";
            this.Status.MinWidth = 40;
            this.Status.Name = "Status";
            this.Status.OptionsColumn.AllowEdit = false;
            this.Status.OptionsColumn.AllowShowHide = false;
            this.Status.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.Status.Visible = true;
            this.Status.VisibleIndex = 2;
            // 
            // repositoryItemImageComboBox2
            // 
            this.repositoryItemImageComboBox2.AutoHeight = false;
            this.repositoryItemImageComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemImageComboBox2.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Idle", "Idle", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Running", "Running", 11)});
            this.repositoryItemImageComboBox2.Name = "repositoryItemImageComboBox2";
            this.repositoryItemImageComboBox2.SmallImages = this.imageCollection;
            // 
            // colEnabled
            // 
            this.colEnabled.Caption = "Enabled";
            this.colEnabled.ColumnEdit = this.imageComboBoxEnabled;
            this.colEnabled.FieldName = "Enabled";
            this.colEnabled.MinWidth = 50;
            this.colEnabled.Name = "colEnabled";
            this.colEnabled.OptionsColumn.AllowEdit = false;
            this.colEnabled.OptionsColumn.AllowShowHide = false;
            this.colEnabled.Visible = true;
            this.colEnabled.VisibleIndex = 3;
            // 
            // imageComboBoxEnabled
            // 
            this.imageComboBoxEnabled.AutoHeight = false;
            this.imageComboBoxEnabled.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.imageComboBoxEnabled.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.imageComboBoxEnabled.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Enabled", true, 0),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Disabled", false, 12)});
            this.imageComboBoxEnabled.Name = "imageComboBoxEnabled";
            this.imageComboBoxEnabled.SmallImages = this.imageCollection;
            // 
            // Server
            // 
            this.Server.Caption = "Server";
            this.Server.FieldName = "Server";
            this.Server.MinWidth = 40;
            this.Server.Name = "Server";
            this.Server.OptionsColumn.AllowEdit = false;
            this.Server.OptionsColumn.AllowShowHide = false;
            this.Server.Visible = true;
            this.Server.VisibleIndex = 4;
            // 
            // Database
            // 
            this.Database.Caption = "Database";
            this.Database.FieldName = "Database";
            this.Database.MinWidth = 60;
            this.Database.Name = "Database";
            this.Database.OptionsColumn.AllowEdit = false;
            this.Database.OptionsColumn.AllowShowHide = false;
            this.Database.Visible = true;
            this.Database.VisibleIndex = 5;
            // 
            // Schedule
            // 
            this.Schedule.Caption = "Schedule";
            this.Schedule.ColumnEdit = this.scheduleButtonEdit;
            this.Schedule.FieldName = "Schedule";
            this.Schedule.MinWidth = 60;
            this.Schedule.Name = "Schedule";
            this.Schedule.OptionsColumn.AllowEdit = false;
            this.Schedule.OptionsColumn.AllowShowHide = false;
            this.Schedule.Visible = true;
            this.Schedule.VisibleIndex = 8;
            // 
            // scheduleButtonEdit
            // 
            this.scheduleButtonEdit.AutoHeight = false;
            this.scheduleButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.scheduleButtonEdit.Name = "scheduleButtonEdit";
            this.scheduleButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.scheduleButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.scheduleButtonEdit_ButtonClick);
            // 
            // LastRun
            // 
            this.LastRun.Caption = "Last run";
            this.LastRun.DisplayFormat.FormatString = "G";
            this.LastRun.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.LastRun.FieldName = "LastRun";
            this.LastRun.MinWidth = 60;
            this.LastRun.Name = "LastRun";
            this.LastRun.OptionsColumn.AllowEdit = false;
            this.LastRun.OptionsColumn.AllowShowHide = false;
            this.LastRun.Visible = true;
            this.LastRun.VisibleIndex = 6;
            // 
            // LastResult
            // 
            this.LastResult.Caption = "Result";
            this.LastResult.ColumnEdit = this.repositoryItemImageComboBox3;
            this.LastResult.FieldName = "unboundLastResult";
            this.LastResult.MinWidth = 40;
            this.LastResult.Name = "LastResult";
            this.LastResult.OptionsColumn.AllowEdit = false;
            this.LastResult.OptionsColumn.AllowShowHide = false;
            this.LastResult.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // repositoryItemImageComboBox3
            // 
            this.repositoryItemImageComboBox3.AutoHeight = false;
            this.repositoryItemImageComboBox3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemImageComboBox3.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.repositoryItemImageComboBox3.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Succeeded", "Success", 0),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Info", "SuccessInfo", 1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Failed", "Fail", 2),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Canceled", "Cancel", 12),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Skipped", "Skipped", 13)});
            this.repositoryItemImageComboBox3.Name = "repositoryItemImageComboBox3";
            // 
            // ButtonForStop
            // 
            this.ButtonForStop.AppearanceHeader.Options.UseTextOptions = true;
            this.ButtonForStop.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.ButtonForStop.Caption = "Stop";
            this.ButtonForStop.ColumnEdit = this.stopButton;
            this.ButtonForStop.ImageOptions.Alignment = System.Drawing.StringAlignment.Center;
            this.ButtonForStop.Name = "ButtonForStop";
            this.ButtonForStop.OptionsFilter.AllowAutoFilter = false;
            this.ButtonForStop.Visible = true;
            this.ButtonForStop.VisibleIndex = 7;
            // 
            // stopButton
            // 
            this.stopButton.AutoHeight = false;
            this.stopButton.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)});
            this.stopButton.Name = "stopButton";
            this.stopButton.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.stopButton.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.stopButton_ButtonClick);
            // 
            // Percent
            // 
            this.Percent.AppearanceCell.Options.UseTextOptions = true;
            this.Percent.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.Percent.Caption = "Progress (%)";
            this.Percent.FieldName = "PercentComplete";
            this.Percent.Name = "Percent";
            this.Percent.OptionsColumn.AllowEdit = false;
            this.Percent.OptionsColumn.AllowShowHide = false;
            this.Percent.OptionsColumn.ReadOnly = true;
            this.Percent.Width = 49;
            // 
            // Expected
            // 
            this.Expected.Caption = "Completes in:";
            this.Expected.FieldName = "CompleteTime";
            this.Expected.Name = "Expected";
            this.Expected.OptionsColumn.AllowEdit = false;
            this.Expected.OptionsColumn.AllowShowHide = false;
            this.Expected.OptionsColumn.ReadOnly = true;
            // 
            // popupMenu
            // 
            this.popupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnContextNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRunNow),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnEdit),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDetails),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnEnable),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDisable),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnRefresh, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph)});
            this.popupMenu.Manager = this.barManager;
            this.popupMenu.Name = "popupMenu";
            // 
            // btnContextNew
            // 
            this.btnContextNew.Caption = "New";
            this.btnContextNew.Id = 7;
            this.btnContextNew.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnContextBackup),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnContextRestore)});
            this.btnContextNew.Name = "btnContextNew";
            // 
            // btnContextBackup
            // 
            this.btnContextBackup.Caption = "Backup";
            this.btnContextBackup.Id = 8;
            this.btnContextBackup.Name = "btnContextBackup";
            this.btnContextBackup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnContextBackup_ItemClick_1);
            // 
            // btnContextRestore
            // 
            this.btnContextRestore.Caption = "Restore";
            this.btnContextRestore.Id = 9;
            this.btnContextRestore.Name = "btnContextRestore";
            this.btnContextRestore.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnContextRestore_ItemClick_1);
            // 
            // btnRunNow
            // 
            this.btnRunNow.Caption = "Run now";
            this.btnRunNow.Id = 0;
            this.btnRunNow.Name = "btnRunNow";
            this.btnRunNow.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnRunNow.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRunNow_ItemClick);
            // 
            // btnEdit
            // 
            this.btnEdit.Caption = "Edit";
            this.btnEdit.Id = 6;
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEdit_ItemClick);
            // 
            // btnDetails
            // 
            this.btnDetails.Caption = "Details";
            this.btnDetails.Id = 1;
            this.btnDetails.Name = "btnDetails";
            this.btnDetails.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnDetails.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDetails_ItemClick);
            // 
            // btnDelete
            // 
            this.btnDelete.Caption = "Delete";
            this.btnDelete.Id = 2;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // btnEnable
            // 
            this.btnEnable.Caption = "Enable";
            this.btnEnable.Id = 3;
            this.btnEnable.Name = "btnEnable";
            this.btnEnable.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnEnable.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEnable_ItemClick);
            // 
            // btnDisable
            // 
            this.btnDisable.Caption = "Disable";
            this.btnDisable.Id = 4;
            this.btnDisable.Name = "btnDisable";
            this.btnDisable.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnDisable.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDisable_ItemClick);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Caption = "Refresh";
            this.btnRefresh.Id = 5;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRefresh_ItemClick);
            // 
            // barManager
            // 
            this.barManager.Controller = this.barAndDockingController1;
            this.barManager.DockControls.Add(this.barDockControl1);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnRunNow,
            this.btnDetails,
            this.btnDelete,
            this.btnEnable,
            this.btnDisable,
            this.btnRefresh,
            this.btnEdit,
            this.btnContextNew,
            this.btnContextBackup,
            this.btnContextRestore});
            this.barManager.MaxItemId = 10;
            // 
            // barAndDockingController1
            // 
            this.barAndDockingController1.PropertiesBar.ScaleIcons = false;
            this.barAndDockingController1.PropertiesDocking.ViewStyle = DevExpress.XtraBars.Docking2010.Views.DockingViewStyle.Light;
            // 
            // barDockControl1
            // 
            this.barDockControl1.CausesValidation = false;
            this.barDockControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControl1.Location = new System.Drawing.Point(0, 0);
            this.barDockControl1.Manager = this.barManager;
            this.barDockControl1.Size = new System.Drawing.Size(815, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 364);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(815, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 364);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(815, 0);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 364);
            // 
            // Schedules
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.gridJobs);
            this.Controls.Add(this.barDockControlTop);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControl1);
            this.Name = "Schedules";
            this.Size = new System.Drawing.Size(815, 364);
            ((System.ComponentModel.ISupportInitialize)(this.gridJobs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewJobs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageComboBoxEnabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scheduleButtonEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stopButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
