namespace SelsaRen.Backup.UI.Controls
{
    partial class Activities
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Activities));
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.gridAlerts = new DevExpress.XtraGrid.GridControl();
            this.gridViewAlerts = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.Result = new DevExpress.XtraGrid.Columns.GridColumn();
            this.imageComboBoxResult = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.imageCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.Action = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Database = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Server = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Time = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Duration = new DevExpress.XtraGrid.Columns.GridColumn();
            this.User = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Message = new DevExpress.XtraGrid.Columns.GridColumn();
            this.messageButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.btnFilter = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnDeleteSelected = new DevExpress.XtraBars.BarButtonItem();
            this.menuExport = new DevExpress.XtraBars.BarSubItem();
            this.btnExportToCSV = new DevExpress.XtraBars.BarButtonItem();
            this.btnExportToXml = new DevExpress.XtraBars.BarButtonItem();
            this.btnExportToHtml = new DevExpress.XtraBars.BarButtonItem();
            this.btnExportToPdf = new DevExpress.XtraBars.BarButtonItem();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.gridAlerts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewAlerts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageComboBoxResult)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.messageButtonEdit)).BeginInit();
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
            // gridAlerts
            // 
            this.gridAlerts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridAlerts.Location = new System.Drawing.Point(0, 0);
            this.gridAlerts.MainView = this.gridViewAlerts;
            this.gridAlerts.Name = "gridAlerts";
            this.gridAlerts.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.messageButtonEdit,
            this.imageComboBoxResult});
            this.gridAlerts.Size = new System.Drawing.Size(815, 364);
            this.gridAlerts.TabIndex = 12;
            this.gridAlerts.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewAlerts});
            this.gridAlerts.Enter += new System.EventHandler(this.gridAlerts_Enter);
            // 
            // gridViewAlerts
            // 
            this.gridViewAlerts.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.Result,
            this.Action,
            this.Database,
            this.Server,
            this.Time,
            this.Duration,
            this.User,
            this.Message});
            this.gridViewAlerts.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridViewAlerts.GridControl = this.gridAlerts;
            this.gridViewAlerts.Name = "gridViewAlerts";
            this.gridViewAlerts.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gridViewAlerts.OptionsSelection.CheckBoxSelectorColumnWidth = 26;
            this.gridViewAlerts.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewAlerts.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewAlerts.OptionsSelection.MultiSelect = true;
            this.gridViewAlerts.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
            this.gridViewAlerts.OptionsView.ColumnAutoWidth = false;
            this.gridViewAlerts.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewAlerts.OptionsView.ShowIndicator = false;
            this.gridViewAlerts.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.Time, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridViewAlerts.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gridViewAlerts_PopupMenuShowing);
            // 
            // Result
            // 
            this.Result.Caption = "Result";
            this.Result.ColumnEdit = this.imageComboBoxResult;
            this.Result.FieldName = "Result";
            this.Result.MinWidth = 40;
            this.Result.Name = "Result";
            this.Result.OptionsColumn.AllowEdit = false;
            this.Result.OptionsColumn.AllowShowHide = false;
            this.Result.Visible = true;
            this.Result.VisibleIndex = 1;
            // 
            // imageComboBoxResult
            // 
            this.imageComboBoxResult.AutoHeight = false;
            this.imageComboBoxResult.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.imageComboBoxResult.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.imageComboBoxResult.Name = "imageComboBoxResult";
            this.imageComboBoxResult.SmallImages = this.imageCollection;
            // 
            // imageCollection
            // 
            this.imageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection.ImageStream")));
            // 
            // Action
            // 
            this.Action.Caption = "Action";
            this.Action.FieldName = "Action";
            this.Action.MinWidth = 40;
            this.Action.Name = "Action";
            this.Action.OptionsColumn.AllowEdit = false;
            this.Action.OptionsColumn.AllowShowHide = false;
            this.Action.Visible = true;
            this.Action.VisibleIndex = 2;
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
            this.Database.VisibleIndex = 3;
            // 
            // Server
            // 
            this.Server.Caption = "Server";
            this.Server.FieldName = "ServerInstance";
            this.Server.MinWidth = 40;
            this.Server.Name = "Server";
            this.Server.OptionsColumn.AllowEdit = false;
            this.Server.OptionsColumn.AllowShowHide = false;
            this.Server.Visible = true;
            this.Server.VisibleIndex = 4;
            // 
            // Time
            // 
            this.Time.Caption = "Time";
            this.Time.DisplayFormat.FormatString = "G";
            this.Time.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.Time.FieldName = "Time";
            this.Time.MinWidth = 40;
            this.Time.Name = "Time";
            this.Time.OptionsColumn.AllowEdit = false;
            this.Time.OptionsColumn.AllowShowHide = false;
            this.Time.Visible = true;
            this.Time.VisibleIndex = 5;
            // 
            // Duration
            // 
            this.Duration.Caption = "Duration";
            this.Duration.FieldName = "Duration";
            this.Duration.MinWidth = 60;
            this.Duration.Name = "Duration";
            this.Duration.OptionsColumn.AllowEdit = false;
            this.Duration.OptionsColumn.AllowShowHide = false;
            this.Duration.Visible = true;
            this.Duration.VisibleIndex = 6;
            // 
            // User
            // 
            this.User.Caption = "User";
            this.User.FieldName = "User";
            this.User.MinWidth = 40;
            this.User.Name = "User";
            this.User.OptionsColumn.AllowEdit = false;
            this.User.OptionsColumn.AllowShowHide = false;
            this.User.Visible = true;
            this.User.VisibleIndex = 7;
            this.User.Width = 40;
            // 
            // Message
            // 
            this.Message.Caption = "Message";
            this.Message.FieldName = "Message";
            this.Message.MinWidth = 60;
            this.Message.Name = "Message";
            this.Message.OptionsColumn.AllowEdit = false;
            this.Message.OptionsColumn.AllowShowHide = false;
            this.Message.Visible = true;
            this.Message.VisibleIndex = 8;
            // 
            // messageButtonEdit
            // 
            this.messageButtonEdit.AutoHeight = false;
            this.messageButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.messageButtonEdit.Name = "messageButtonEdit";
            this.messageButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.messageButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.messageButtonEdit_ButtonClick);
            // 
            // popupMenu
            // 
            this.popupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnFilter),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete, true),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnDeleteSelected, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuExport, true)});
            this.popupMenu.Manager = this.barManager;
            this.popupMenu.Name = "popupMenu";
            // 
            // btnFilter
            // 
            this.btnFilter.Caption = "Filter";
            this.btnFilter.Id = 0;
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnFilter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnFilter_ItemClick);
            // 
            // btnDelete
            // 
            this.btnDelete.Caption = "Delete all";
            this.btnDelete.Id = 1;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // btnDeleteSelected
            // 
            this.btnDeleteSelected.Caption = "Delete checked";
            this.btnDeleteSelected.Id = 4;
            this.btnDeleteSelected.Name = "btnDeleteSelected";
            this.btnDeleteSelected.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDeleteSelected_ItemClick);
            // 
            // menuExport
            // 
            this.menuExport.Caption = "Export";
            this.menuExport.Id = 2;
            this.menuExport.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnExportToCSV),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnExportToXml),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnExportToHtml),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnExportToPdf)});
            this.menuExport.Name = "menuExport";
            this.menuExport.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // btnExportToCSV
            // 
            this.btnExportToCSV.Caption = "CSV";
            this.btnExportToCSV.Id = 3;
            this.btnExportToCSV.Name = "btnExportToCSV";
            this.btnExportToCSV.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnExportToCSV.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExportToCSV_ItemClick);
            // 
            // btnExportToXml
            // 
            this.btnExportToXml.Caption = "XML";
            this.btnExportToXml.Id = 5;
            this.btnExportToXml.Name = "btnExportToXml";
            this.btnExportToXml.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExportToXml_ItemClick);
            // 
            // btnExportToHtml
            // 
            this.btnExportToHtml.Caption = "HTML";
            this.btnExportToHtml.Id = 6;
            this.btnExportToHtml.Name = "btnExportToHtml";
            this.btnExportToHtml.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExportToHtml_ItemClick);
            // 
            // btnExportToPdf
            // 
            this.btnExportToPdf.Caption = "PDF";
            this.btnExportToPdf.Id = 7;
            this.btnExportToPdf.Name = "btnExportToPdf";
            this.btnExportToPdf.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExportToPdf_ItemClick);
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
            this.btnFilter,
            this.btnDelete,
            this.menuExport,
            this.btnExportToCSV,
            this.btnDeleteSelected,
            this.btnExportToXml,
            this.btnExportToHtml,
            this.btnExportToPdf});
            this.barManager.MaxItemId = 12;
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
            // Activities
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.gridAlerts);
            this.Controls.Add(this.barDockControlTop);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControl1);
            this.Name = "Activities";
            this.Size = new System.Drawing.Size(815, 364);
            ((System.ComponentModel.ISupportInitialize)(this.gridAlerts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewAlerts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageComboBoxResult)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.messageButtonEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraGrid.GridControl gridAlerts;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewAlerts;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraGrid.Columns.GridColumn Result;
        private DevExpress.XtraGrid.Columns.GridColumn Action;
        private DevExpress.XtraGrid.Columns.GridColumn Database;
        private DevExpress.XtraGrid.Columns.GridColumn Server;
        private DevExpress.XtraGrid.Columns.GridColumn Time;
        private DevExpress.XtraGrid.Columns.GridColumn Duration;
        private DevExpress.XtraGrid.Columns.GridColumn User;
        private DevExpress.XtraGrid.Columns.GridColumn Message;
        private DevExpress.XtraBars.PopupMenu popupMenu;
        private DevExpress.XtraBars.BarButtonItem btnFilter;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.BarSubItem menuExport;
        private DevExpress.XtraBars.BarButtonItem btnExportToCSV;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.BarDockControl barDockControl1;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit messageButtonEdit;
        private DevExpress.XtraBars.BarButtonItem btnDeleteSelected;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox imageComboBoxResult;
        private DevExpress.XtraBars.BarButtonItem btnExportToXml;
        private DevExpress.XtraBars.BarButtonItem btnExportToHtml;
        private DevExpress.XtraBars.BarButtonItem btnExportToPdf;
        private DevExpress.Utils.ImageCollection imageCollection;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
    }
}
