namespace SelsaRen.Backup.UI.Controls
{
    partial class History
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraScheduler.TimeRuler timeRuler1 = new DevExpress.XtraScheduler.TimeRuler();
            DevExpress.XtraScheduler.TimeRuler timeRuler2 = new DevExpress.XtraScheduler.TimeRuler();
            DevExpress.XtraScheduler.TimeScaleYear timeScaleYear1 = new DevExpress.XtraScheduler.TimeScaleYear();
            DevExpress.XtraScheduler.TimeScaleQuarter timeScaleQuarter1 = new DevExpress.XtraScheduler.TimeScaleQuarter();
            DevExpress.XtraScheduler.TimeScaleMonth timeScaleMonth1 = new DevExpress.XtraScheduler.TimeScaleMonth();
            DevExpress.XtraScheduler.TimeScaleWeek timeScaleWeek1 = new DevExpress.XtraScheduler.TimeScaleWeek();
            DevExpress.XtraScheduler.TimeScaleDay timeScaleDay1 = new DevExpress.XtraScheduler.TimeScaleDay();
            DevExpress.XtraScheduler.TimeScaleHour timeScaleHour1 = new DevExpress.XtraScheduler.TimeScaleHour();
            DevExpress.XtraScheduler.TimeScale15Minutes timeScale15Minutes1 = new DevExpress.XtraScheduler.TimeScale15Minutes();
            DevExpress.XtraScheduler.TimeRuler timeRuler3 = new DevExpress.XtraScheduler.TimeRuler();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(History));
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.schedulerHistory = new DevExpress.XtraScheduler.SchedulerControl();
            this.schedulerStorage = new DevExpress.XtraScheduler.SchedulerStorage(this.components);
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnRestoreDatabase = new DevExpress.XtraBars.BarButtonItem();
            this.btnResoreFilesOrFilegroups = new DevExpress.XtraBars.BarButtonItem();
            this.gridHistory = new DevExpress.XtraGrid.GridControl();
            this.gridViewHistory = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.BackupType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.imageCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.Database = new DevExpress.XtraGrid.Columns.GridColumn();
            this.StartDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.EndDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Duration = new DevExpress.XtraGrid.Columns.GridColumn();
            this.SizeColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Compressed = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemPictureEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.Encrypted = new DevExpress.XtraGrid.Columns.GridColumn();
            this.NameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.layoutNotSupportedInfo = new DevExpress.XtraLayout.LayoutControl();
            this.lblNotSupportedInfo = new DevExpress.XtraEditors.LabelControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.schedulerHistory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.schedulerStorage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridHistory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewHistory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutNotSupportedInfo)).BeginInit();
            this.layoutNotSupportedInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.Horizontal = false;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Controls.Add(this.schedulerHistory);
            this.splitContainerControl1.Panel1.MinSize = 200;
            this.splitContainerControl1.Panel1.Text = "Panel1";
            this.splitContainerControl1.Panel2.Controls.Add(this.gridHistory);
            this.splitContainerControl1.Panel2.MinSize = 200;
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(841, 538);
            this.splitContainerControl1.SplitterPosition = 247;
            this.splitContainerControl1.TabIndex = 0;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // schedulerHistory
            // 
            this.schedulerHistory.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Timeline;
            this.schedulerHistory.DataStorage = this.schedulerStorage;
            this.schedulerHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.schedulerHistory.Location = new System.Drawing.Point(0, 0);
            this.schedulerHistory.MenuManager = this.barManager;
            this.schedulerHistory.Name = "schedulerHistory";
            this.schedulerHistory.OptionsCustomization.AllowAppointmentCopy = DevExpress.XtraScheduler.UsedAppointmentType.None;
            this.schedulerHistory.OptionsCustomization.AllowAppointmentCreate = DevExpress.XtraScheduler.UsedAppointmentType.None;
            this.schedulerHistory.OptionsCustomization.AllowAppointmentDelete = DevExpress.XtraScheduler.UsedAppointmentType.None;
            this.schedulerHistory.OptionsCustomization.AllowAppointmentDrag = DevExpress.XtraScheduler.UsedAppointmentType.None;
            this.schedulerHistory.OptionsCustomization.AllowAppointmentDragBetweenResources = DevExpress.XtraScheduler.UsedAppointmentType.None;
            this.schedulerHistory.OptionsCustomization.AllowAppointmentEdit = DevExpress.XtraScheduler.UsedAppointmentType.None;
            this.schedulerHistory.OptionsCustomization.AllowAppointmentMultiSelect = false;
            this.schedulerHistory.OptionsCustomization.AllowAppointmentResize = DevExpress.XtraScheduler.UsedAppointmentType.None;
            this.schedulerHistory.OptionsCustomization.AllowDisplayAppointmentDependencyForm = DevExpress.XtraScheduler.AllowDisplayAppointmentDependencyForm.Never;
            this.schedulerHistory.OptionsCustomization.AllowDisplayAppointmentForm = DevExpress.XtraScheduler.AllowDisplayAppointmentForm.Never;
            this.schedulerHistory.OptionsCustomization.AllowInplaceEditor = DevExpress.XtraScheduler.UsedAppointmentType.None;
            this.schedulerHistory.OptionsRangeControl.AllowChangeActiveView = false;
            this.schedulerHistory.OptionsRangeControl.AutoAdjustMode = false;
            this.schedulerHistory.OptionsView.NavigationButtons.NextCaption = "Next backup";
            this.schedulerHistory.OptionsView.NavigationButtons.PrevCaption = "Previous backup";
            this.schedulerHistory.Size = new System.Drawing.Size(841, 247);
            this.schedulerHistory.Start = new System.DateTime(2016, 1, 22, 0, 0, 0, 0);
            this.schedulerHistory.TabIndex = 0;
            this.schedulerHistory.Text = "schedulerControl1";
            this.schedulerHistory.Views.AgendaView.AppointmentDisplayOptions.StatusDisplayType = DevExpress.XtraScheduler.AppointmentStatusDisplayType.Never;
            this.schedulerHistory.Views.DayView.AppointmentDisplayOptions.AllDayAppointmentsStatusDisplayType = DevExpress.XtraScheduler.AppointmentStatusDisplayType.Never;
            this.schedulerHistory.Views.DayView.AppointmentDisplayOptions.ShowAllDayAppointmentStatusVertically = false;
            this.schedulerHistory.Views.DayView.AppointmentDisplayOptions.StatusDisplayType = DevExpress.XtraScheduler.AppointmentStatusDisplayType.Never;
            this.schedulerHistory.Views.DayView.DisplayName = "Day calendar";
            this.schedulerHistory.Views.DayView.Enabled = false;
            this.schedulerHistory.Views.DayView.MenuCaption = "&Day view";
            this.schedulerHistory.Views.DayView.TimeIndicatorDisplayOptions.Visibility = DevExpress.XtraScheduler.TimeIndicatorVisibility.Never;
            this.schedulerHistory.Views.DayView.TimeMarkerVisibility = DevExpress.XtraScheduler.TimeMarkerVisibility.Never;
            this.schedulerHistory.Views.DayView.TimeRulers.Add(timeRuler1);
            this.schedulerHistory.Views.FullWeekView.AppointmentDisplayOptions.AllDayAppointmentsStatusDisplayType = DevExpress.XtraScheduler.AppointmentStatusDisplayType.Never;
            this.schedulerHistory.Views.FullWeekView.AppointmentDisplayOptions.ShowAllDayAppointmentStatusVertically = false;
            this.schedulerHistory.Views.FullWeekView.AppointmentDisplayOptions.StatusDisplayType = DevExpress.XtraScheduler.AppointmentStatusDisplayType.Never;
            this.schedulerHistory.Views.FullWeekView.DisplayName = "Full week calendar";
            this.schedulerHistory.Views.FullWeekView.MenuCaption = "&Full week view";
            this.schedulerHistory.Views.FullWeekView.ShortDisplayName = "Full week";
            this.schedulerHistory.Views.FullWeekView.TimeIndicatorDisplayOptions.Visibility = DevExpress.XtraScheduler.TimeIndicatorVisibility.Never;
            this.schedulerHistory.Views.FullWeekView.TimeMarkerVisibility = DevExpress.XtraScheduler.TimeMarkerVisibility.Never;
            this.schedulerHistory.Views.FullWeekView.TimeRulers.Add(timeRuler2);
            this.schedulerHistory.Views.GanttView.DisplayName = "Gantt view";
            this.schedulerHistory.Views.GanttView.Enabled = false;
            this.schedulerHistory.Views.GanttView.MenuCaption = "&Gantt view";
            this.schedulerHistory.Views.MonthView.AppointmentDisplayOptions.ShowAppointmentStatusVertically = false;
            this.schedulerHistory.Views.MonthView.AppointmentDisplayOptions.StatusDisplayType = DevExpress.XtraScheduler.AppointmentStatusDisplayType.Never;
            this.schedulerHistory.Views.MonthView.DisplayName = "Month calendar";
            this.schedulerHistory.Views.MonthView.Enabled = false;
            this.schedulerHistory.Views.MonthView.MenuCaption = "&Month view";
            this.schedulerHistory.Views.TimelineView.AppointmentDisplayOptions.EndTimeVisibility = DevExpress.XtraScheduler.AppointmentTimeVisibility.Never;
            this.schedulerHistory.Views.TimelineView.AppointmentDisplayOptions.ShowAppointmentStatusVertically = false;
            this.schedulerHistory.Views.TimelineView.AppointmentDisplayOptions.ShowRecurrence = false;
            this.schedulerHistory.Views.TimelineView.AppointmentDisplayOptions.ShowReminder = false;
            this.schedulerHistory.Views.TimelineView.AppointmentDisplayOptions.StartTimeVisibility = DevExpress.XtraScheduler.AppointmentTimeVisibility.Never;
            this.schedulerHistory.Views.TimelineView.AppointmentDisplayOptions.StatusDisplayType = DevExpress.XtraScheduler.AppointmentStatusDisplayType.Never;
            this.schedulerHistory.Views.TimelineView.DisplayName = "Timeline calendar";
            this.schedulerHistory.Views.TimelineView.MenuCaption = "&Timeline view";
            timeScaleYear1.Enabled = false;
            timeScaleYear1.Width = 100;
            timeScaleQuarter1.Enabled = false;
            timeScaleQuarter1.Width = 100;
            timeScaleMonth1.Enabled = false;
            timeScaleMonth1.Width = 150;
            timeScaleWeek1.Enabled = false;
            timeScaleWeek1.Width = 300;
            timeScaleDay1.Width = 120;
            timeScaleHour1.DisplayFormat = "hh:mm tt";
            timeScaleHour1.Enabled = false;
            timeScaleHour1.Width = 100;
            timeScale15Minutes1.DisplayFormat = "hh:mm tt";
            timeScale15Minutes1.Width = 100;
            this.schedulerHistory.Views.TimelineView.Scales.Add(timeScaleYear1);
            this.schedulerHistory.Views.TimelineView.Scales.Add(timeScaleQuarter1);
            this.schedulerHistory.Views.TimelineView.Scales.Add(timeScaleMonth1);
            this.schedulerHistory.Views.TimelineView.Scales.Add(timeScaleWeek1);
            this.schedulerHistory.Views.TimelineView.Scales.Add(timeScaleDay1);
            this.schedulerHistory.Views.TimelineView.Scales.Add(timeScaleHour1);
            this.schedulerHistory.Views.TimelineView.Scales.Add(timeScale15Minutes1);
            this.schedulerHistory.Views.TimelineView.TimeIndicatorDisplayOptions.Visibility = DevExpress.XtraScheduler.TimeIndicatorVisibility.Never;
            this.schedulerHistory.Views.WeekView.AppointmentDisplayOptions.ShowAppointmentStatusVertically = false;
            this.schedulerHistory.Views.WeekView.AppointmentDisplayOptions.StatusDisplayType = DevExpress.XtraScheduler.AppointmentStatusDisplayType.Never;
            this.schedulerHistory.Views.WeekView.DisplayName = "Week calendar";
            this.schedulerHistory.Views.WeekView.Enabled = false;
            this.schedulerHistory.Views.WeekView.MenuCaption = "&Week view";
            this.schedulerHistory.Views.WorkWeekView.AppointmentDisplayOptions.AllDayAppointmentsStatusDisplayType = DevExpress.XtraScheduler.AppointmentStatusDisplayType.Never;
            this.schedulerHistory.Views.WorkWeekView.AppointmentDisplayOptions.ShowAllDayAppointmentStatusVertically = false;
            this.schedulerHistory.Views.WorkWeekView.AppointmentDisplayOptions.StatusDisplayType = DevExpress.XtraScheduler.AppointmentStatusDisplayType.Never;
            this.schedulerHistory.Views.WorkWeekView.DisplayName = "Work week calendar";
            this.schedulerHistory.Views.WorkWeekView.Enabled = false;
            this.schedulerHistory.Views.WorkWeekView.MenuCaption = "Wo&rk week view";
            this.schedulerHistory.Views.WorkWeekView.ShortDisplayName = "Work week";
            this.schedulerHistory.Views.WorkWeekView.TimeIndicatorDisplayOptions.Visibility = DevExpress.XtraScheduler.TimeIndicatorVisibility.Never;
            this.schedulerHistory.Views.WorkWeekView.TimeMarkerVisibility = DevExpress.XtraScheduler.TimeMarkerVisibility.Never;
            this.schedulerHistory.Views.WorkWeekView.TimeRulers.Add(timeRuler3);
            this.schedulerHistory.SelectionChanged += new System.EventHandler(this.schedulerHistory_SelectionChanged);
            this.schedulerHistory.PopupMenuShowing += new DevExpress.XtraScheduler.PopupMenuShowingEventHandler(this.schedulerHistory_PopupMenuShowing);
            this.schedulerHistory.CustomizeAppointmentFlyout += new DevExpress.XtraScheduler.CustomizeAppointmentFlyoutEventHandler(this.schedulerHistory_CustomizeAppointmentFlyout);
            this.schedulerHistory.Enter += new System.EventHandler(this.history_Enter);
            // 
            // schedulerStorage
            // 
            this.schedulerStorage.Appointments.CommitIdToDataSource = true;
            this.schedulerStorage.Appointments.Labels.Add(System.Drawing.Color.FromArgb(58, 193, 115), "Full", "Full");
            this.schedulerStorage.Appointments.Labels.Add(System.Drawing.Color.FromArgb(184, 110, 215), "Transaction log", "Transaction log");
            this.schedulerStorage.Appointments.Labels.Add(System.Drawing.Color.FromArgb(242, 115, 31), "File", "File");
            this.schedulerStorage.Appointments.Labels.Add(System.Drawing.Color.FromArgb(77, 164, 221), "Differential", "Differantial");
            this.schedulerStorage.Appointments.Labels.Add(System.Drawing.Color.FromArgb(217, 134, 1), "Differential file", "Differential file");
            this.schedulerStorage.Appointments.Labels.Add(System.Drawing.Color.FromArgb(255, 255, 255), "None", "&None");
            this.schedulerStorage.Appointments.Mappings.End = "EndDate";
            this.schedulerStorage.Appointments.Mappings.Label = "BackupTypeId";
            this.schedulerStorage.Appointments.Mappings.Start = "StartDate";
            this.schedulerStorage.EnableReminders = false;
            // 
            // barManager
            // 
            this.barManager.Controller = this.barAndDockingController1;
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnRestoreDatabase,
            this.btnResoreFilesOrFilegroups});
            this.barManager.MaxItemId = 2;
            // 
            // barAndDockingController1
            // 
            this.barAndDockingController1.PropertiesBar.ScaleIcons = false;
            this.barAndDockingController1.PropertiesDocking.ViewStyle = DevExpress.XtraBars.Docking2010.Views.DockingViewStyle.Light;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(841, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 538);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(841, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 538);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(841, 0);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 538);
            // 
            // btnRestoreDatabase
            // 
            this.btnRestoreDatabase.Caption = "Restore database";
            this.btnRestoreDatabase.Id = 0;
            this.btnRestoreDatabase.Name = "btnRestoreDatabase";
            this.btnRestoreDatabase.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnRestoreDatabase.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRestoreDatabase_ItemClick);
            // 
            // btnResoreFilesOrFilegroups
            // 
            this.btnResoreFilesOrFilegroups.Caption = "Restore files or filegroups";
            this.btnResoreFilesOrFilegroups.Id = 1;
            this.btnResoreFilesOrFilegroups.Name = "btnResoreFilesOrFilegroups";
            this.btnResoreFilesOrFilegroups.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnResoreFilesOrFilegroups_ItemClick);
            // 
            // gridHistory
            // 
            this.gridHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridHistory.Location = new System.Drawing.Point(0, 0);
            this.gridHistory.MainView = this.gridViewHistory;
            this.gridHistory.Name = "gridHistory";
            this.gridHistory.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemPictureEdit1,
            this.repositoryItemImageComboBox1});
            this.gridHistory.Size = new System.Drawing.Size(841, 286);
            this.gridHistory.TabIndex = 13;
            this.gridHistory.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewHistory});
            this.gridHistory.Enter += new System.EventHandler(this.history_Enter);
            // 
            // gridViewHistory
            // 
            this.gridViewHistory.Appearance.SelectedRow.BackColor = System.Drawing.Color.White;
            this.gridViewHistory.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridViewHistory.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.BackupType,
            this.Database,
            this.StartDate,
            this.EndDate,
            this.Duration,
            this.SizeColumn,
            this.Compressed,
            this.Encrypted,
            this.NameColumn});
            this.gridViewHistory.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFullFocus;
            this.gridViewHistory.GridControl = this.gridHistory;
            this.gridViewHistory.Name = "gridViewHistory";
            this.gridViewHistory.OptionsBehavior.Editable = false;
            this.gridViewHistory.OptionsSelection.CheckBoxSelectorColumnWidth = 26;
            this.gridViewHistory.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewHistory.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewHistory.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridViewHistory.OptionsSelection.MultiSelect = true;
            this.gridViewHistory.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
            this.gridViewHistory.OptionsSelection.ShowCheckBoxSelectorInColumnHeader = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewHistory.OptionsView.ColumnAutoWidth = false;
            this.gridViewHistory.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewHistory.OptionsView.ShowIndicator = false;
            this.gridViewHistory.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gridViewHistory_PopupMenuShowing);
            this.gridViewHistory.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewHistory_FocusedRowChanged);
            this.gridViewHistory.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridViewHistory_CustomUnboundColumnData);
            // 
            // BackupType
            // 
            this.BackupType.Caption = "Type";
            this.BackupType.ColumnEdit = this.repositoryItemImageComboBox1;
            this.BackupType.FieldName = "BackupTypeUnbound";
            this.BackupType.MinWidth = 40;
            this.BackupType.Name = "BackupType";
            this.BackupType.OptionsColumn.AllowEdit = false;
            this.BackupType.OptionsColumn.AllowShowHide = false;
            this.BackupType.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.BackupType.Visible = true;
            this.BackupType.VisibleIndex = 1;
            // 
            // repositoryItemImageComboBox1
            // 
            this.repositoryItemImageComboBox1.AutoHeight = false;
            this.repositoryItemImageComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemImageComboBox1.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Full", "Full", 0),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Differential", "DifferentialDatabase", 1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Transaction log", "TransactionLog", 2),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("File", "File", 3),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Differential file", "DifferentialFile", 4)});
            this.repositoryItemImageComboBox1.Name = "repositoryItemImageComboBox1";
            this.repositoryItemImageComboBox1.SmallImages = this.imageCollection;
            // 
            // imageCollection
            // 
            this.imageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection.ImageStream")));
            this.imageCollection.InsertImage(global::SelsaRen.Backup.UI.Properties.Resources.History_Full_16, "History_Full_16", typeof(global::SelsaRen.Backup.UI.Properties.Resources), 0);
            this.imageCollection.Images.SetKeyName(0, "History_Full_16");
            this.imageCollection.InsertImage(global::SelsaRen.Backup.UI.Properties.Resources.History_Diff_16, "History_Diff_16", typeof(global::SelsaRen.Backup.UI.Properties.Resources), 1);
            this.imageCollection.Images.SetKeyName(1, "History_Diff_16");
            this.imageCollection.InsertImage(global::SelsaRen.Backup.UI.Properties.Resources.History_Tlog_16, "History_Tlog_16", typeof(global::SelsaRen.Backup.UI.Properties.Resources), 2);
            this.imageCollection.Images.SetKeyName(2, "History_Tlog_16");
            this.imageCollection.InsertImage(global::SelsaRen.Backup.UI.Properties.Resources.History_File_16, "History_File_16", typeof(global::SelsaRen.Backup.UI.Properties.Resources), 3);
            this.imageCollection.Images.SetKeyName(3, "History_File_16");
            this.imageCollection.InsertImage(global::SelsaRen.Backup.UI.Properties.Resources.History_Filedilff_16, "History_Filedilff_16", typeof(global::SelsaRen.Backup.UI.Properties.Resources), 4);
            this.imageCollection.Images.SetKeyName(4, "History_Filedilff_16");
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
            this.Database.VisibleIndex = 1;
            // 
            // StartDate
            // 
            this.StartDate.Caption = "Begin time";
            this.StartDate.DisplayFormat.FormatString = "G";
            this.StartDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.StartDate.FieldName = "StartDate";
            this.StartDate.MinWidth = 60;
            this.StartDate.Name = "StartDate";
            this.StartDate.OptionsColumn.AllowEdit = false;
            this.StartDate.OptionsColumn.AllowShowHide = false;
            this.StartDate.Visible = true;
            this.StartDate.VisibleIndex = 2;
            // 
            // EndDate
            // 
            this.EndDate.Caption = "End time";
            this.EndDate.DisplayFormat.FormatString = "G";
            this.EndDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.EndDate.FieldName = "EndDate";
            this.EndDate.MinWidth = 60;
            this.EndDate.Name = "EndDate";
            this.EndDate.OptionsColumn.AllowEdit = false;
            this.EndDate.OptionsColumn.AllowShowHide = false;
            this.EndDate.Visible = true;
            this.EndDate.VisibleIndex = 3;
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
            this.Duration.VisibleIndex = 4;
            // 
            // SizeColumn
            // 
            this.SizeColumn.Caption = "Size (MB)";
            this.SizeColumn.FieldName = "Size";
            this.SizeColumn.MinWidth = 60;
            this.SizeColumn.Name = "SizeColumn";
            this.SizeColumn.OptionsColumn.AllowEdit = false;
            this.SizeColumn.OptionsColumn.AllowShowHide = false;
            this.SizeColumn.Visible = true;
            this.SizeColumn.VisibleIndex = 5;
            // 
            // Compressed
            // 
            this.Compressed.Caption = "Compressed";
            this.Compressed.ColumnEdit = this.repositoryItemPictureEdit1;
            this.Compressed.FieldName = "CompressedUnbound";
            this.Compressed.MinWidth = 75;
            this.Compressed.Name = "Compressed";
            this.Compressed.OptionsColumn.AllowEdit = false;
            this.Compressed.OptionsColumn.AllowShowHide = false;
            this.Compressed.UnboundType = DevExpress.Data.UnboundColumnType.Object;
            this.Compressed.Visible = true;
            this.Compressed.VisibleIndex = 7;
            // 
            // repositoryItemPictureEdit1
            // 
            this.repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
            this.repositoryItemPictureEdit1.NullText = " ";
            // 
            // Encrypted
            // 
            this.Encrypted.Caption = "Encrypted";
            this.Encrypted.ColumnEdit = this.repositoryItemPictureEdit1;
            this.Encrypted.FieldName = "EncryptedUnbound";
            this.Encrypted.MinWidth = 60;
            this.Encrypted.Name = "Encrypted";
            this.Encrypted.OptionsColumn.AllowEdit = false;
            this.Encrypted.OptionsColumn.AllowShowHide = false;
            this.Encrypted.UnboundType = DevExpress.Data.UnboundColumnType.Object;
            this.Encrypted.Visible = true;
            this.Encrypted.VisibleIndex = 8;
            // 
            // NameColumn
            // 
            this.NameColumn.Caption = "Name";
            this.NameColumn.FieldName = "Name";
            this.NameColumn.MinWidth = 40;
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.OptionsColumn.AllowEdit = false;
            this.NameColumn.OptionsColumn.AllowShowHide = false;
            this.NameColumn.Visible = true;
            this.NameColumn.VisibleIndex = 8;
            // 
            // layoutNotSupportedInfo
            // 
            this.layoutNotSupportedInfo.AllowCustomization = false;
            this.layoutNotSupportedInfo.Controls.Add(this.lblNotSupportedInfo);
            this.layoutNotSupportedInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutNotSupportedInfo.Location = new System.Drawing.Point(0, 0);
            this.layoutNotSupportedInfo.Name = "layoutNotSupportedInfo";
            this.layoutNotSupportedInfo.OptionsView.UseParentAutoScaleFactor = true;
            this.layoutNotSupportedInfo.Root = this.layoutControlGroup1;
            this.layoutNotSupportedInfo.Size = new System.Drawing.Size(841, 538);
            this.layoutNotSupportedInfo.TabIndex = 14;
            this.layoutNotSupportedInfo.Text = "layoutControl1";
            // 
            // lblNotSupportedInfo
            // 
            this.lblNotSupportedInfo.Appearance.Image = global::SelsaRen.Backup.UI.Properties.Resources.History_Information_32;
            this.lblNotSupportedInfo.Appearance.Options.UseImage = true;
            this.lblNotSupportedInfo.Appearance.Options.UseTextOptions = true;
            this.lblNotSupportedInfo.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblNotSupportedInfo.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblNotSupportedInfo.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.lblNotSupportedInfo.IndentBetweenImageAndText = 10;
            this.lblNotSupportedInfo.Location = new System.Drawing.Point(269, 251);
            this.lblNotSupportedInfo.Name = "lblNotSupportedInfo";
            this.lblNotSupportedInfo.Size = new System.Drawing.Size(303, 36);
            this.lblNotSupportedInfo.StyleController = this.layoutNotSupportedInfo;
            this.lblNotSupportedInfo.TabIndex = 4;
            this.lblNotSupportedInfo.Text = "Backup history view is available for databases only.\r\nSelect a database to see the database backup history";
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1});
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Size = new System.Drawing.Size(841, 538);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.lblNotSupportedInfo;
            this.layoutControlItem1.ControlAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.layoutControlItem1.FillControlToClientArea = false;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.MinSize = new System.Drawing.Size(307, 40);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(841, 538);
            this.layoutControlItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // popupMenu
            // 
            this.popupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRestoreDatabase),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnResoreFilesOrFilegroups)});
            this.popupMenu.Manager = this.barManager;
            this.popupMenu.Name = "popupMenu";
            // 
            // History
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.splitContainerControl1);
            this.Controls.Add(this.layoutNotSupportedInfo);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "History";
            this.Size = new System.Drawing.Size(841, 538);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.schedulerHistory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.schedulerStorage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridHistory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewHistory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutNotSupportedInfo)).EndInit();
            this.layoutNotSupportedInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraScheduler.SchedulerStorage schedulerStorage;
        private DevExpress.XtraScheduler.SchedulerControl schedulerHistory;
        private DevExpress.XtraGrid.GridControl gridHistory;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewHistory;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn BackupType;
        private DevExpress.XtraGrid.Columns.GridColumn Database;
        private DevExpress.XtraGrid.Columns.GridColumn StartDate;
        private DevExpress.XtraGrid.Columns.GridColumn EndDate;
        private DevExpress.XtraGrid.Columns.GridColumn Duration;
        private DevExpress.XtraGrid.Columns.GridColumn Compressed;
        private DevExpress.XtraGrid.Columns.GridColumn Encrypted;
        private DevExpress.XtraGrid.Columns.GridColumn NameColumn;
        private DevExpress.XtraGrid.Columns.GridColumn SizeColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox1;
        private DevExpress.Utils.ImageCollection imageCollection;
        private DevExpress.XtraLayout.LayoutControl layoutNotSupportedInfo;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraEditors.LabelControl lblNotSupportedInfo;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.PopupMenu popupMenu;
        private DevExpress.XtraBars.BarButtonItem btnRestoreDatabase;
        private DevExpress.XtraBars.BarButtonItem btnResoreFilesOrFilegroups;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
    }
}
