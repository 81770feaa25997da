namespace SelsaRen.Backup.UI
{
    using DevExpress.Utils.Animation;
    using System.ComponentModel;

    partial class MainForm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip10 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip11 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem11 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip12 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem12 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip13 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem13 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip14 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem14 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip15 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem15 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip16 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem16 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip17 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem17 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip18 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem18 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip19 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem19 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip20 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem20 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip21 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem21 = new DevExpress.Utils.ToolTipItem();
            DevExpress.XtraBars.Ribbon.GalleryItemGroup galleryItemGroup1 = new DevExpress.XtraBars.Ribbon.GalleryItemGroup();
            DevExpress.Utils.SuperToolTip superToolTip22 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem22 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip23 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem23 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip24 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem24 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip25 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem25 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip26 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem26 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip27 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem27 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip28 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem28 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip29 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem29 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip30 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem30 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip31 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem31 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip32 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem32 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip33 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem33 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip34 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem34 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip35 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem35 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip36 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem36 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip37 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem37 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip38 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem38 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip39 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem39 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip40 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem40 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip41 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem41 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip42 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem42 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip43 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem43 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip44 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem44 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip45 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem45 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip46 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem46 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.Animation.Transition transition1 = new DevExpress.Utils.Animation.Transition();
            DevExpress.Utils.Animation.SlideFadeTransition slideFadeTransition1 = new DevExpress.Utils.Animation.SlideFadeTransition();
            this.splitContainerControl = new DevExpress.XtraEditors.SplitContainerControl();
            this.serverExplorer = new SelsaRen.Backup.UI.Controls.ServerExplorer();
            this.schedules = new SelsaRen.Backup.UI.Controls.Schedules();
            this.statistic = new SelsaRen.Backup.UI.Controls.Statistic();
            this.history = new SelsaRen.Backup.UI.Controls.History();
            this.activities = new SelsaRen.Backup.UI.Controls.Activities();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.statusBarIcons = new DevExpress.Utils.ImageCollection(this.components);
            this.btnBackup = new DevExpress.XtraBars.BarButtonItem();
            this.btnRestore = new DevExpress.XtraBars.BarButtonItem();
            this.btnLogShipping = new DevExpress.XtraBars.BarButtonItem();
            this.btnCleanup = new DevExpress.XtraBars.BarButtonItem();
            this.btnReorganizeIndex = new DevExpress.XtraBars.BarButtonItem();
            this.btnRebuildIndex = new DevExpress.XtraBars.BarButtonItem();
            this.btnShrinkDatabase = new DevExpress.XtraBars.BarButtonItem();
            this.btnExecuteTSQL = new DevExpress.XtraBars.BarButtonItem();
            this.btnManageBackupTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.barStaticItem2 = new DevExpress.XtraBars.BarStaticItem();
            this.btnEmail = new DevExpress.XtraBars.BarButtonItem();
            this.btnCentralRepository = new DevExpress.XtraBars.BarButtonItem();
            this.btnAddServer = new DevExpress.XtraBars.BarButtonItem();
            this.btnEditServerConnection = new DevExpress.XtraBars.BarButtonItem();
            this.btnRemoveServer = new DevExpress.XtraBars.BarButtonItem();
            this.btnRefreshServers = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonGalleryBarItem1 = new DevExpress.XtraBars.RibbonGalleryBarItem();
            this.btnRunSchedules = new DevExpress.XtraBars.BarButtonItem();
            this.btnScheduleDetails = new DevExpress.XtraBars.BarButtonItem();
            this.btnDeleteSchedules = new DevExpress.XtraBars.BarButtonItem();
            this.btnFilterActivities = new DevExpress.XtraBars.BarButtonItem();
            this.btnDeleteActivities = new DevExpress.XtraBars.BarButtonItem();
            this.btnExportActivitiesCSV = new DevExpress.XtraBars.BarButtonItem();
            this.popupExportTo = new DevExpress.XtraBars.PopupMenu(this.components);
            this.btnExportCSV = new DevExpress.XtraBars.BarButtonItem();
            this.btnExportXML = new DevExpress.XtraBars.BarButtonItem();
            this.btnExportHTML = new DevExpress.XtraBars.BarButtonItem();
            this.btnExportPDF = new DevExpress.XtraBars.BarButtonItem();
            this.btnRestoreHistory = new DevExpress.XtraBars.BarButtonItem();
            this.btnRestoreDatabaseHistory = new DevExpress.XtraBars.BarButtonItem();
            this.btnRestoreFilegroupsHistory = new DevExpress.XtraBars.BarButtonItem();
            this.statusSchedules = new DevExpress.XtraBars.BarStaticItem();
            this.statusRunning = new DevExpress.XtraBars.BarStaticItem();
            this.statusSucceded = new DevExpress.XtraBars.BarStaticItem();
            this.statusFailed = new DevExpress.XtraBars.BarStaticItem();
            this.btnBackupDatabase = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.barProgress = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemMarqueeProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemMarqueeProgressBar();
            this.lblStatus = new DevExpress.XtraBars.BarStaticItem();
            this.btnDeployTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.btnEnableJob = new DevExpress.XtraBars.BarButtonItem();
            this.btnDisableJob = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
            this.btnRefresh = new DevExpress.XtraBars.BarButtonItem();
            this.btnTools = new DevExpress.XtraBars.BarButtonItem();
            this.dtStatisticsStartDate = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemDateEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.dtStatisticsEndDate = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemDateEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.btnDeleteSelectedActivities = new DevExpress.XtraBars.BarButtonItem();
            this.btnConnectToCrd = new DevExpress.XtraBars.BarButtonItem();
            this.btnRefreshJob = new DevExpress.XtraBars.BarButtonItem();
            this.btnEditSchedule = new DevExpress.XtraBars.BarButtonItem();
            this.btnRestoreObject = new DevExpress.XtraBars.BarButtonItem();
            this.chActivitiesSuccess = new DevExpress.XtraBars.BarCheckItem();
            this.chActivitiesFailed = new DevExpress.XtraBars.BarCheckItem();
            this.chActivitiesInfo = new DevExpress.XtraBars.BarCheckItem();
            this.barButtonGroup1 = new DevExpress.XtraBars.BarButtonGroup();
            this.barCheckItem4 = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItem5 = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItem6 = new DevExpress.XtraBars.BarCheckItem();
            this.statusCanceled = new DevExpress.XtraBars.BarStaticItem();
            this.chkActivitiesCanceled = new DevExpress.XtraBars.BarCheckItem();
            this.chActivitiesSkipped = new DevExpress.XtraBars.BarCheckItem();
            this.btnExportStatistics = new DevExpress.XtraBars.BarButtonItem();
            this.popupExportStatistics = new DevExpress.XtraBars.PopupMenu(this.components);
            this.btnExportStatisticsToHTML = new DevExpress.XtraBars.BarButtonItem();
            this.btnExportStatisticsToPDF = new DevExpress.XtraBars.BarButtonItem();
            this.btnNewSchedule = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.btnNewScheduleBackup = new DevExpress.XtraBars.BarButtonItem();
            this.btnNewScheduleRestore = new DevExpress.XtraBars.BarButtonItem();
            this.statusServers = new DevExpress.XtraBars.BarStaticItem();
            this.statusDatabases = new DevExpress.XtraBars.BarStaticItem();
            this.btnCredentials = new DevExpress.XtraBars.BarButtonItem();
            this.btnExportOptions = new DevExpress.XtraBars.BarButtonItem();
            this.rpHome = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgServers = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgTasks = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpConnect = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgConnect = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpActivities = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgActivities = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup3 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpSchedules = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgSchedules = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup2 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpHistory = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgHistory = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpStatistics = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgStatistics = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgRange = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpConfiguration = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgConfigurations = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.repositoryItemPictureEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.repositoryItemImageEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageEdit();
            this.ribbonStatusBar1 = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.mainLayout = new DevExpress.XtraLayout.LayoutControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.transitionManager = new DevExpress.Utils.Animation.TransitionManager(this.components);
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).BeginInit();
            this.splitContainerControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarIcons)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupExportTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMarqueeProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupExportStatistics)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainLayout)).BeginInit();
            this.mainLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl
            // 
            this.splitContainerControl.Location = new System.Drawing.Point(0, 7);
            this.splitContainerControl.Name = "splitContainerControl";
            // 
            // splitContainerControl.Panel1
            // 
            this.splitContainerControl.Panel1.Controls.Add(this.serverExplorer);
            this.splitContainerControl.Panel1.MinSize = 150;
            this.splitContainerControl.Panel1.Text = "Panel1";
            // 
            // splitContainerControl.Panel2
            // 
            this.splitContainerControl.Panel2.Controls.Add(this.schedules);
            this.splitContainerControl.Panel2.Controls.Add(this.statistic);
            this.splitContainerControl.Panel2.Controls.Add(this.history);
            this.splitContainerControl.Panel2.Controls.Add(this.activities);
            this.splitContainerControl.Panel2.MinSize = 500;
            this.splitContainerControl.Panel2.Text = "Panel2";
            this.splitContainerControl.Size = new System.Drawing.Size(1182, 513);
            this.splitContainerControl.SplitterPosition = 273;
            this.splitContainerControl.TabIndex = 5;
            this.splitContainerControl.Text = "splitContainerControl1";
            // 
            // serverExplorer
            // 
            this.serverExplorer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.serverExplorer.listForSchedule = null;
            this.serverExplorer.Location = new System.Drawing.Point(0, 0);
            this.serverExplorer.Name = "serverExplorer";
            this.serverExplorer.Size = new System.Drawing.Size(273, 513);
            this.serverExplorer.TabIndex = 0;
            // 
            // schedules
            // 
            this.schedules.Dock = System.Windows.Forms.DockStyle.Fill;
            this.schedules.Location = new System.Drawing.Point(0, 0);
            this.schedules.Name = "schedules";
            this.schedules.Size = new System.Drawing.Size(904, 513);
            this.schedules.TabIndex = 3;
            // 
            // statistic
            // 
            this.statistic.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statistic.Location = new System.Drawing.Point(0, 0);
            this.statistic.Name = "statistic";
            this.statistic.Size = new System.Drawing.Size(904, 513);
            this.statistic.TabIndex = 2;
            // 
            // history
            // 
            this.history.Dock = System.Windows.Forms.DockStyle.Fill;
            this.history.Location = new System.Drawing.Point(0, 0);
            this.history.Name = "history";
            this.history.Size = new System.Drawing.Size(904, 513);
            this.history.TabIndex = 1;
            // 
            // activities
            // 
            this.activities.Dock = System.Windows.Forms.DockStyle.Fill;
            this.activities.Location = new System.Drawing.Point(0, 0);
            this.activities.Name = "activities";
            this.activities.Size = new System.Drawing.Size(904, 513);
            this.activities.TabIndex = 0;
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(1182, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 699);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(1182, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 699);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1182, 0);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 699);
            // 
            // ribbon
            // 
            this.ribbon.AllowKeyTips = false;
            this.ribbon.AutoSizeItems = true;
            this.ribbon.Controller = this.barAndDockingController1;
            this.ribbon.ExpandCollapseItem.Id = 0;
            this.ribbon.Images = this.statusBarIcons;
            this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbon.ExpandCollapseItem,
            this.btnBackup,
            this.btnRestore,
            this.btnLogShipping,
            this.btnCleanup,
            this.btnReorganizeIndex,
            this.btnRebuildIndex,
            this.btnShrinkDatabase,
            this.btnExecuteTSQL,
            this.btnManageBackupTemplate,
            this.barStaticItem2,
            this.btnEmail,
            this.btnCentralRepository,
            this.btnAddServer,
            this.btnEditServerConnection,
            this.btnRemoveServer,
            this.btnRefreshServers,
            this.ribbonGalleryBarItem1,
            this.btnRunSchedules,
            this.btnScheduleDetails,
            this.btnDeleteSchedules,
            this.btnFilterActivities,
            this.btnDeleteActivities,
            this.btnExportActivitiesCSV,
            this.btnRestoreHistory,
            this.btnRestoreDatabaseHistory,
            this.btnRestoreFilegroupsHistory,
            this.statusSchedules,
            this.statusRunning,
            this.statusSucceded,
            this.statusFailed,
            this.btnBackupDatabase,
            this.barButtonItem2,
            this.barButtonItem3,
            this.barProgress,
            this.lblStatus,
            this.btnDeployTemplate,
            this.btnEnableJob,
            this.btnDisableJob,
            this.btnExportCSV,
            this.barButtonItem4,
            this.btnRefresh,
            this.btnTools,
            this.dtStatisticsStartDate,
            this.dtStatisticsEndDate,
            this.btnDeleteSelectedActivities,
            this.btnConnectToCrd,
            this.btnRefreshJob,
            this.btnEditSchedule,
            this.btnRestoreObject,
            this.chActivitiesSuccess,
            this.chActivitiesFailed,
            this.chActivitiesInfo,
            this.barButtonGroup1,
            this.barCheckItem4,
            this.barCheckItem5,
            this.barCheckItem6,
            this.btnExportXML,
            this.btnExportHTML,
            this.btnExportPDF,
            this.statusCanceled,
            this.chkActivitiesCanceled,
            this.chActivitiesSkipped,
            this.btnExportStatistics,
            this.btnExportStatisticsToHTML,
            this.btnExportStatisticsToPDF,
            this.btnNewSchedule,
            this.btnNewScheduleBackup,
            this.btnNewScheduleRestore,
            this.statusServers,
            this.statusDatabases,
            this.btnCredentials,
            this.btnExportOptions});
            this.ribbon.Location = new System.Drawing.Point(0, 0);
            this.ribbon.MaxItemId = 121;
            this.ribbon.Name = "ribbon";
            this.ribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.rpHome,
            this.rpConnect,
            this.rpActivities,
            this.rpSchedules,
            this.rpHistory,
            this.rpStatistics,
            this.rpConfiguration});
            this.ribbon.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemPictureEdit1,
            this.repositoryItemImageEdit1,
            this.repositoryItemMarqueeProgressBar1,
            this.repositoryItemDateEdit1,
            this.repositoryItemDateEdit2});
            this.ribbon.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2013;
            this.ribbon.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbon.ShowDisplayOptionsMenuButton = DevExpress.Utils.DefaultBoolean.True;
            this.ribbon.ShowExpandCollapseButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbon.ShowQatLocationSelector = false;
            this.ribbon.ShowToolbarCustomizeItem = false;
            this.ribbon.Size = new System.Drawing.Size(1182, 143);
            this.ribbon.StatusBar = this.ribbonStatusBar1;
            this.ribbon.Toolbar.ShowCustomizeItem = false;
            this.ribbon.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            this.ribbon.SelectedPageChanging += new DevExpress.XtraBars.Ribbon.RibbonPageChangingEventHandler(this.ribbon_SelectedPageChanging);
            // 
            // barAndDockingController1
            // 
            this.barAndDockingController1.PropertiesBar.ScaleIcons = false;
            this.barAndDockingController1.PropertiesDocking.ViewStyle = DevExpress.XtraBars.Docking2010.Views.DockingViewStyle.Light;
            // 
            // statusBarIcons
            // 
            this.statusBarIcons.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("statusBarIcons.ImageStream")));
            this.statusBarIcons.InsertImage(global::SelsaRen.Backup.UI.Properties.Resources.Status_Delete_16, "Status_Delete_16", typeof(global::SelsaRen.Backup.UI.Properties.Resources), 0);
            this.statusBarIcons.Images.SetKeyName(0, "Status_Delete_16");
            this.statusBarIcons.InsertImage(global::SelsaRen.Backup.UI.Properties.Resources.Status_Play_16, "Status_Play_16", typeof(global::SelsaRen.Backup.UI.Properties.Resources), 1);
            this.statusBarIcons.Images.SetKeyName(1, "Status_Play_16");
            this.statusBarIcons.InsertImage(global::SelsaRen.Backup.UI.Properties.Resources.Status_Schedules_16, "Status_Schedules_16", typeof(global::SelsaRen.Backup.UI.Properties.Resources), 2);
            this.statusBarIcons.Images.SetKeyName(2, "Status_Schedules_16");
            this.statusBarIcons.InsertImage(global::SelsaRen.Backup.UI.Properties.Resources.Status_Tick_16, "Status_Tick_16", typeof(global::SelsaRen.Backup.UI.Properties.Resources), 3);
            this.statusBarIcons.Images.SetKeyName(3, "Status_Tick_16");
            this.statusBarIcons.Images.SetKeyName(4, "Status_Delete_Disabled_16.png");
            this.statusBarIcons.Images.SetKeyName(5, "Status_Play_Disabled_16.png");
            this.statusBarIcons.Images.SetKeyName(6, "Status_Schedules_Disabled_16.png");
            this.statusBarIcons.Images.SetKeyName(7, "Status_Tick_Disabled_16.png");
            // 
            // btnBackup
            // 
            this.btnBackup.Caption = "Backup";
            this.btnBackup.Id = 2;
            this.btnBackup.Name = "btnBackup";
            this.btnBackup.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem1.Text = "Create new backup job";
            superToolTip1.Items.Add(toolTipItem1);
            this.btnBackup.SuperTip = superToolTip1;
            this.btnBackup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnBackup_ItemClick);
            // 
            // btnRestore
            // 
            this.btnRestore.Caption = "Restore";
            this.btnRestore.Id = 3;
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem2.Text = "Create new restore job";
            superToolTip2.Items.Add(toolTipItem2);
            this.btnRestore.SuperTip = superToolTip2;
            this.btnRestore.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRestore_ItemClick);
            // 
            // btnLogShipping
            // 
            this.btnLogShipping.Caption = "Log shipping";
            this.btnLogShipping.Id = 4;
            this.btnLogShipping.Name = "btnLogShipping";
            this.btnLogShipping.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem3.Text = "Create log shipping job";
            superToolTip3.Items.Add(toolTipItem3);
            this.btnLogShipping.SuperTip = superToolTip3;
            this.btnLogShipping.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnLogShipping_ItemClick);
            // 
            // btnCleanup
            // 
            this.btnCleanup.Caption = "Cleanup";
            this.btnCleanup.Id = 5;
            this.btnCleanup.Name = "btnCleanup";
            toolTipItem4.Text = "Create or schedule cleanup jobs";
            superToolTip4.Items.Add(toolTipItem4);
            this.btnCleanup.SuperTip = superToolTip4;
            this.btnCleanup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCleanup_ItemClick);
            // 
            // btnReorganizeIndex
            // 
            this.btnReorganizeIndex.Caption = "Reorganize index";
            this.btnReorganizeIndex.Id = 6;
            this.btnReorganizeIndex.Name = "btnReorganizeIndex";
            toolTipItem5.Text = "Create reorganize index job";
            superToolTip5.Items.Add(toolTipItem5);
            this.btnReorganizeIndex.SuperTip = superToolTip5;
            this.btnReorganizeIndex.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnReorganizeIndex_ItemClick);
            // 
            // btnRebuildIndex
            // 
            this.btnRebuildIndex.Caption = "Rebuild index";
            this.btnRebuildIndex.Id = 7;
            this.btnRebuildIndex.Name = "btnRebuildIndex";
            toolTipItem6.Text = "Create rebuild index job";
            superToolTip6.Items.Add(toolTipItem6);
            this.btnRebuildIndex.SuperTip = superToolTip6;
            this.btnRebuildIndex.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRebuildIndex_ItemClick);
            // 
            // btnShrinkDatabase
            // 
            this.btnShrinkDatabase.Caption = "Shrink database";
            this.btnShrinkDatabase.Id = 8;
            this.btnShrinkDatabase.Name = "btnShrinkDatabase";
            toolTipItem7.Text = "Run shrink database wizard";
            superToolTip7.Items.Add(toolTipItem7);
            this.btnShrinkDatabase.SuperTip = superToolTip7;
            this.btnShrinkDatabase.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnShrinkDatabase_ItemClick);
            // 
            // btnExecuteTSQL
            // 
            this.btnExecuteTSQL.Caption = "Execute T-SQL";
            this.btnExecuteTSQL.Id = 9;
            this.btnExecuteTSQL.Name = "btnExecuteTSQL";
            toolTipItem8.Text = "Execute custom T-SQL script";
            superToolTip8.Items.Add(toolTipItem8);
            this.btnExecuteTSQL.SuperTip = superToolTip8;
            this.btnExecuteTSQL.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExecuteTSQL_ItemClick);
            // 
            // btnManageBackupTemplate
            // 
            this.btnManageBackupTemplate.Caption = "Manage";
            this.btnManageBackupTemplate.Id = 11;
            this.btnManageBackupTemplate.Name = "btnManageBackupTemplate";
            this.btnManageBackupTemplate.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem9.Text = "Create, edit or delete backup templates";
            superToolTip9.Items.Add(toolTipItem9);
            this.btnManageBackupTemplate.SuperTip = superToolTip9;
            this.btnManageBackupTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnManageBackupTemplates_ItemClick);
            // 
            // barStaticItem2
            // 
            this.barStaticItem2.Id = 14;
            this.barStaticItem2.Name = "barStaticItem2";
            // 
            // btnEmail
            // 
            this.btnEmail.Caption = "Email";
            this.btnEmail.Id = 20;
            this.btnEmail.Name = "btnEmail";
            this.btnEmail.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem10.Text = "Set Email configuration";
            superToolTip10.Items.Add(toolTipItem10);
            this.btnEmail.SuperTip = superToolTip10;
            this.btnEmail.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEmail_ItemClick);
            // 
            // btnCentralRepository
            // 
            this.btnCentralRepository.Caption = "Central repository";
            this.btnCentralRepository.Id = 21;
            this.btnCentralRepository.Name = "btnCentralRepository";
            this.btnCentralRepository.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem11.Text = "Edit central repository connection";
            superToolTip11.Items.Add(toolTipItem11);
            this.btnCentralRepository.SuperTip = superToolTip11;
            this.btnCentralRepository.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCentralRepository_ItemClick);
            // 
            // btnAddServer
            // 
            this.btnAddServer.Caption = "Add";
            this.btnAddServer.Id = 36;
            this.btnAddServer.Name = "btnAddServer";
            this.btnAddServer.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem12.Text = "Add local or remote server";
            superToolTip12.Items.Add(toolTipItem12);
            this.btnAddServer.SuperTip = superToolTip12;
            this.btnAddServer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAddServer_ItemClick);
            // 
            // btnEditServerConnection
            // 
            this.btnEditServerConnection.Caption = "Edit";
            this.btnEditServerConnection.Id = 37;
            this.btnEditServerConnection.Name = "btnEditServerConnection";
            this.btnEditServerConnection.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem13.Text = "Edit connection for the selected server";
            superToolTip13.Items.Add(toolTipItem13);
            this.btnEditServerConnection.SuperTip = superToolTip13;
            this.btnEditServerConnection.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEditServerConnection_ItemClick);
            // 
            // btnRemoveServer
            // 
            this.btnRemoveServer.Caption = "Remove";
            this.btnRemoveServer.Id = 38;
            this.btnRemoveServer.Name = "btnRemoveServer";
            this.btnRemoveServer.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem14.Text = "Remove selected server";
            superToolTip14.Items.Add(toolTipItem14);
            this.btnRemoveServer.SuperTip = superToolTip14;
            this.btnRemoveServer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRemoveServer_ItemClick);
            // 
            // btnRefreshServers
            // 
            this.btnRefreshServers.Caption = "Refresh";
            this.btnRefreshServers.Id = 39;
            this.btnRefreshServers.Name = "btnRefreshServers";
            this.btnRefreshServers.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem15.Text = "Refresh server list";
            superToolTip15.Items.Add(toolTipItem15);
            this.btnRefreshServers.SuperTip = superToolTip15;
            this.btnRefreshServers.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRefreshServers_ItemClick);
            // 
            // ribbonGalleryBarItem1
            // 
            this.ribbonGalleryBarItem1.Caption = "InplaceGallery1";
            // 
            // 
            // 
            galleryItemGroup1.Caption = "Group1";
            this.ribbonGalleryBarItem1.Gallery.Groups.AddRange(new DevExpress.XtraBars.Ribbon.GalleryItemGroup[] {
            galleryItemGroup1});
            this.ribbonGalleryBarItem1.Id = 50;
            this.ribbonGalleryBarItem1.Name = "ribbonGalleryBarItem1";
            // 
            // btnRunSchedules
            // 
            this.btnRunSchedules.Caption = "Run now";
            this.btnRunSchedules.Id = 42;
            this.btnRunSchedules.Name = "btnRunSchedules";
            this.btnRunSchedules.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem16.Text = "Run the selected schedule";
            superToolTip16.Items.Add(toolTipItem16);
            this.btnRunSchedules.SuperTip = superToolTip16;
            this.btnRunSchedules.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRunSchedules_ItemClick);
            // 
            // btnScheduleDetails
            // 
            this.btnScheduleDetails.Caption = "Details";
            this.btnScheduleDetails.Id = 43;
            this.btnScheduleDetails.Name = "btnScheduleDetails";
            this.btnScheduleDetails.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem17.Text = "View details for the selected schedule";
            superToolTip17.Items.Add(toolTipItem17);
            this.btnScheduleDetails.SuperTip = superToolTip17;
            this.btnScheduleDetails.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnScheduleDetails_ItemClick);
            // 
            // btnDeleteSchedules
            // 
            this.btnDeleteSchedules.Caption = "Delete";
            this.btnDeleteSchedules.Id = 44;
            this.btnDeleteSchedules.Name = "btnDeleteSchedules";
            this.btnDeleteSchedules.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem18.Text = "Delete selected schedule";
            superToolTip18.Items.Add(toolTipItem18);
            this.btnDeleteSchedules.SuperTip = superToolTip18;
            this.btnDeleteSchedules.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDeleteSchedules_ItemClick);
            // 
            // btnFilterActivities
            // 
            this.btnFilterActivities.Caption = "Time  range";
            this.btnFilterActivities.Id = 45;
            this.btnFilterActivities.Name = "btnFilterActivities";
            this.btnFilterActivities.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem19.Text = "Filter activities";
            superToolTip19.Items.Add(toolTipItem19);
            this.btnFilterActivities.SuperTip = superToolTip19;
            this.btnFilterActivities.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnFilterActivities_ItemClick);
            // 
            // btnDeleteActivities
            // 
            this.btnDeleteActivities.Caption = "Delete old";
            this.btnDeleteActivities.Id = 46;
            this.btnDeleteActivities.Name = "btnDeleteActivities";
            this.btnDeleteActivities.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem20.Text = "Delete old activities";
            superToolTip20.Items.Add(toolTipItem20);
            this.btnDeleteActivities.SuperTip = superToolTip20;
            this.btnDeleteActivities.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDeleteActivities_ItemClick);
            // 
            // btnExportActivitiesCSV
            // 
            this.btnExportActivitiesCSV.ActAsDropDown = true;
            this.btnExportActivitiesCSV.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.btnExportActivitiesCSV.Caption = "Export";
            this.btnExportActivitiesCSV.DropDownControl = this.popupExportTo;
            this.btnExportActivitiesCSV.Id = 47;
            this.btnExportActivitiesCSV.Name = "btnExportActivitiesCSV";
            this.btnExportActivitiesCSV.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem21.Text = "Export activity list";
            superToolTip21.Items.Add(toolTipItem21);
            this.btnExportActivitiesCSV.SuperTip = superToolTip21;
            // 
            // popupExportTo
            // 
            this.popupExportTo.ItemLinks.Add(this.btnExportCSV);
            this.popupExportTo.ItemLinks.Add(this.btnExportXML);
            this.popupExportTo.ItemLinks.Add(this.btnExportHTML);
            this.popupExportTo.ItemLinks.Add(this.btnExportPDF);
            this.popupExportTo.Name = "popupExportTo";
            this.popupExportTo.Ribbon = this.ribbon;
            // 
            // btnExportCSV
            // 
            this.btnExportCSV.Caption = "CSV";
            this.btnExportCSV.Id = 69;
            this.btnExportCSV.Name = "btnExportCSV";
            this.btnExportCSV.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExportActivitiesCSV_ItemClick);
            // 
            // btnExportXML
            // 
            this.btnExportXML.Caption = "XML";
            this.btnExportXML.Id = 98;
            this.btnExportXML.Name = "btnExportXML";
            this.btnExportXML.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExportActivitiesXML_ItemClick);
            // 
            // btnExportHTML
            // 
            this.btnExportHTML.Caption = "HTML";
            this.btnExportHTML.Id = 99;
            this.btnExportHTML.Name = "btnExportHTML";
            this.btnExportHTML.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExportActivitiesHTML_ItemClick);
            // 
            // btnExportPDF
            // 
            this.btnExportPDF.Caption = "PDF";
            this.btnExportPDF.Id = 100;
            this.btnExportPDF.Name = "btnExportPDF";
            this.btnExportPDF.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExportActivitiesPDF_ItemClick);
            // 
            // btnRestoreHistory
            // 
            this.btnRestoreHistory.Caption = "Restore database";
            this.btnRestoreHistory.Id = 48;
            this.btnRestoreHistory.Name = "btnRestoreHistory";
            this.btnRestoreHistory.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem22.Text = "Restore database from a backup file";
            superToolTip22.Items.Add(toolTipItem22);
            this.btnRestoreHistory.SuperTip = superToolTip22;
            this.btnRestoreHistory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRestoreDatabaseHistory_ItemClick);
            // 
            // btnRestoreDatabaseHistory
            // 
            this.btnRestoreDatabaseHistory.Caption = "Restore database";
            this.btnRestoreDatabaseHistory.Id = 53;
            this.btnRestoreDatabaseHistory.Name = "btnRestoreDatabaseHistory";
            this.btnRestoreDatabaseHistory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRestoreDatabaseHistory_ItemClick);
            // 
            // btnRestoreFilegroupsHistory
            // 
            this.btnRestoreFilegroupsHistory.Caption = "Restore files or filegroups";
            this.btnRestoreFilegroupsHistory.Id = 54;
            this.btnRestoreFilegroupsHistory.Name = "btnRestoreFilegroupsHistory";
            this.btnRestoreFilegroupsHistory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRestoreFilegroupsHistory_ItemClick);
            // 
            // statusSchedules
            // 
            this.statusSchedules.Caption = "Schedules: 0";
            this.statusSchedules.Id = 55;
            this.statusSchedules.Name = "statusSchedules";
            toolTipItem23.Text = "Total SelsaRen Backup schedules";
            superToolTip23.Items.Add(toolTipItem23);
            this.statusSchedules.SuperTip = superToolTip23;
            this.statusSchedules.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // statusRunning
            // 
            this.statusRunning.Id = 56;
            this.statusRunning.ImageOptions.ImageIndex = 1;
            this.statusRunning.Name = "statusRunning";
            this.statusRunning.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // statusSucceded
            // 
            this.statusSucceded.Id = 57;
            this.statusSucceded.ImageOptions.ImageIndex = 3;
            this.statusSucceded.Name = "statusSucceded";
            this.statusSucceded.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // statusFailed
            // 
            this.statusFailed.Id = 58;
            this.statusFailed.ImageOptions.ImageIndex = 0;
            this.statusFailed.Name = "statusFailed";
            this.statusFailed.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // btnBackupDatabase
            // 
            this.btnBackupDatabase.Caption = "Backup database";
            this.btnBackupDatabase.Id = 59;
            this.btnBackupDatabase.Name = "btnBackupDatabase";
            this.btnBackupDatabase.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnBackup_ItemClick);
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "barButtonItem2";
            this.barButtonItem2.Id = 61;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // barButtonItem3
            // 
            this.barButtonItem3.Caption = "barButtonItem3";
            this.barButtonItem3.Id = 62;
            this.barButtonItem3.Name = "barButtonItem3";
            // 
            // barProgress
            // 
            this.barProgress.CaptionAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.barProgress.Edit = this.repositoryItemMarqueeProgressBar1;
            this.barProgress.EditWidth = 120;
            this.barProgress.Id = 63;
            this.barProgress.Name = "barProgress";
            // 
            // repositoryItemMarqueeProgressBar1
            // 
            this.repositoryItemMarqueeProgressBar1.Name = "repositoryItemMarqueeProgressBar1";
            // 
            // lblStatus
            // 
            this.lblStatus.Id = 64;
            this.lblStatus.Name = "lblStatus";
            // 
            // btnDeployTemplate
            // 
            this.btnDeployTemplate.Caption = "Deploy";
            this.btnDeployTemplate.Id = 66;
            this.btnDeployTemplate.Name = "btnDeployTemplate";
            this.btnDeployTemplate.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem24.Text = "Deploy backup templates";
            superToolTip24.Items.Add(toolTipItem24);
            this.btnDeployTemplate.SuperTip = superToolTip24;
            this.btnDeployTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDeployTemplate_ItemClick);
            // 
            // btnEnableJob
            // 
            this.btnEnableJob.Caption = "Enable";
            this.btnEnableJob.Id = 67;
            this.btnEnableJob.Name = "btnEnableJob";
            this.btnEnableJob.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnEnableJob.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem25.Text = "Enable selected schedule";
            superToolTip25.Items.Add(toolTipItem25);
            this.btnEnableJob.SuperTip = superToolTip25;
            this.btnEnableJob.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEnableJob_ItemClick);
            // 
            // btnDisableJob
            // 
            this.btnDisableJob.Caption = "Disable";
            this.btnDisableJob.Id = 68;
            this.btnDisableJob.Name = "btnDisableJob";
            this.btnDisableJob.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem26.Text = "Disable selected schedule";
            superToolTip26.Items.Add(toolTipItem26);
            this.btnDisableJob.SuperTip = superToolTip26;
            this.btnDisableJob.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDisableJob_ItemClick);
            // 
            // barButtonItem4
            // 
            this.barButtonItem4.Caption = "Restore files and filegroups";
            this.barButtonItem4.Id = 74;
            this.barButtonItem4.Name = "barButtonItem4";
            this.barButtonItem4.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem27.Text = "Restore database from file or filegroup backups";
            superToolTip27.Items.Add(toolTipItem27);
            this.barButtonItem4.SuperTip = superToolTip27;
            this.barButtonItem4.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRestoreFilegroupsHistory_ItemClick);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Caption = "Refresh";
            this.btnRefresh.Id = 77;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem28.Text = "Refresh the chart";
            superToolTip28.Items.Add(toolTipItem28);
            this.btnRefresh.SuperTip = superToolTip28;
            this.btnRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRefresh_ItemClick);
            // 
            // btnTools
            // 
            this.btnTools.Caption = "Options";
            this.btnTools.Id = 78;
            this.btnTools.Name = "btnTools";
            this.btnTools.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem29.Text = "Options";
            superToolTip29.Items.Add(toolTipItem29);
            this.btnTools.SuperTip = superToolTip29;
            this.btnTools.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnTools_ItemClick);
            // 
            // dtStatisticsStartDate
            // 
            this.dtStatisticsStartDate.AutoFillWidthInMenu = DevExpress.Utils.DefaultBoolean.False;
            this.dtStatisticsStartDate.Caption = "Start:";
            this.dtStatisticsStartDate.Edit = this.repositoryItemDateEdit1;
            this.dtStatisticsStartDate.EditWidth = 150;
            this.dtStatisticsStartDate.Id = 79;
            this.dtStatisticsStartDate.Name = "dtStatisticsStartDate";
            toolTipItem30.Text = "Set start date of statistics processing ";
            superToolTip30.Items.Add(toolTipItem30);
            this.dtStatisticsStartDate.SuperTip = superToolTip30;
            this.dtStatisticsStartDate.EditValueChanged += new System.EventHandler(this.dtStatisticsDateRange_EditValueChanged);
            // 
            // repositoryItemDateEdit1
            // 
            this.repositoryItemDateEdit1.AutoHeight = false;
            this.repositoryItemDateEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit1.CalendarTimeEditing = DevExpress.Utils.DefaultBoolean.True;
            this.repositoryItemDateEdit1.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit1.CalendarView = DevExpress.XtraEditors.Repository.CalendarView.Classic;
            this.repositoryItemDateEdit1.DisplayFormat.FormatString = "G";
            this.repositoryItemDateEdit1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.repositoryItemDateEdit1.EditFormat.FormatString = "G";
            this.repositoryItemDateEdit1.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.repositoryItemDateEdit1.Name = "repositoryItemDateEdit1";
            this.repositoryItemDateEdit1.SuppressMouseEventOnOuterMouseClick = true;
            this.repositoryItemDateEdit1.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.True;
            this.repositoryItemDateEdit1.DrawItem += new DevExpress.XtraEditors.Calendar.CustomDrawDayNumberCellEventHandler(this.repositoryItemDateEdit1_DrawItem);
            // 
           // dtStatisticsEndDate
            // 
            this.dtStatisticsEndDate.AutoFillWidthInMenu = DevExpress.Utils.DefaultBoolean.False;
            this.dtStatisticsEndDate.Caption = "End:";
            this.dtStatisticsEndDate.Edit = this.repositoryItemDateEdit2;
            this.dtStatisticsEndDate.EditWidth = 150;
            this.dtStatisticsEndDate.Id = 80;
            this.dtStatisticsEndDate.Name = "dtStatisticsEndDate";
            toolTipItem31.Text = "Set end date of statistics processing";
            superToolTip31.Items.Add(toolTipItem31);
            this.dtStatisticsEndDate.SuperTip = superToolTip31;
            this.dtStatisticsEndDate.EditValueChanged += new System.EventHandler(this.dtStatisticsDateRange_EditValueChanged);
            // 
            // repositoryItemDateEdit2
            // 
            this.repositoryItemDateEdit2.AutoHeight = false;
            this.repositoryItemDateEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit2.CalendarTimeEditing = DevExpress.Utils.DefaultBoolean.True;
            this.repositoryItemDateEdit2.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit2.CalendarView = DevExpress.XtraEditors.Repository.CalendarView.Classic;
            this.repositoryItemDateEdit2.DisplayFormat.FormatString = "G";
            this.repositoryItemDateEdit2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.repositoryItemDateEdit2.Name = "repositoryItemDateEdit2";
            this.repositoryItemDateEdit2.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.True;
            this.repositoryItemDateEdit2.DrawItem += new DevExpress.XtraEditors.Calendar.CustomDrawDayNumberCellEventHandler(this.repositoryItemDateEdit2_DrawItem);
            // 
            // btnDeleteSelectedActivities
            // 
            this.btnDeleteSelectedActivities.Caption = "Delete checked";
            this.btnDeleteSelectedActivities.Id = 81;
            this.btnDeleteSelectedActivities.Name = "btnDeleteSelectedActivities";
            this.btnDeleteSelectedActivities.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem32.Text = "Delete selected activity";
            superToolTip32.Items.Add(toolTipItem32);
            this.btnDeleteSelectedActivities.SuperTip = superToolTip32;
            this.btnDeleteSelectedActivities.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDeleteSelectedActivities_ItemClick);
            // 
            // btnConnectToCrd
            // 
            this.btnConnectToCrd.Caption = "Connect";
            this.btnConnectToCrd.Id = 82;
            this.btnConnectToCrd.Name = "btnConnectToCrd";
            this.btnConnectToCrd.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem33.Text = "Connect to CRD";
            superToolTip33.Items.Add(toolTipItem33);
            this.btnConnectToCrd.SuperTip = superToolTip33;
            this.btnConnectToCrd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnConnectCrd_ItemClick);
            // 
            // btnRefreshJob
            // 
            this.btnRefreshJob.Caption = "Refresh";
            this.btnRefreshJob.Id = 83;
            this.btnRefreshJob.Name = "btnRefreshJob";
            this.btnRefreshJob.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem34.Text = "Refresh jobs";
            superToolTip34.Items.Add(toolTipItem34);
            this.btnRefreshJob.SuperTip = superToolTip34;
            this.btnRefreshJob.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRefreshJob_ItemClick);
            // 
            // btnEditSchedule
            // 
            this.btnEditSchedule.Caption = "Edit";
            this.btnEditSchedule.Id = 84;
            this.btnEditSchedule.Name = "btnEditSchedule";
            this.btnEditSchedule.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem35.Text = "Edit selected schedule";
            superToolTip35.Items.Add(toolTipItem35);
            this.btnEditSchedule.SuperTip = superToolTip35;
            this.btnEditSchedule.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEditSchedule_ItemClick);
            // 
            // btnRestoreObject
            // 
            this.btnRestoreObject.Caption = "Restore object";
            this.btnRestoreObject.Id = 85;
            this.btnRestoreObject.Name = "btnRestoreObject";
            toolTipItem36.Text = "Restore object from database backup";
            superToolTip36.Items.Add(toolTipItem36);
            this.btnRestoreObject.SuperTip = superToolTip36;
            this.btnRestoreObject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRestoreObject_ItemClick);
            // 
            // chActivitiesSuccess
            // 
            this.chActivitiesSuccess.BindableChecked = true;
            this.chActivitiesSuccess.Caption = "Success";
            this.chActivitiesSuccess.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            this.chActivitiesSuccess.Checked = true;
            this.chActivitiesSuccess.Id = 86;
            this.chActivitiesSuccess.Name = "chActivitiesSuccess";
            toolTipItem37.Text = "Success filter";
            superToolTip37.Items.Add(toolTipItem37);
            this.chActivitiesSuccess.SuperTip = superToolTip37;
            this.chActivitiesSuccess.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.chActivitiesSuccess_CheckedChanged);
            // 
           // chActivitiesFailed
            // 
            this.chActivitiesFailed.BindableChecked = true;
            this.chActivitiesFailed.Caption = "Failure";
            this.chActivitiesFailed.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            this.chActivitiesFailed.Checked = true;
            this.chActivitiesFailed.Id = 87;
            this.chActivitiesFailed.Name = "chActivitiesFailed";
            toolTipItem38.Text = "Failure filter";
            superToolTip38.Items.Add(toolTipItem38);
            this.chActivitiesFailed.SuperTip = superToolTip38;
            this.chActivitiesFailed.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.chActivitiesFailed_CheckedChanged);
            // 
            // chActivitiesInfo
            // 
            this.chActivitiesInfo.BindableChecked = true;
            this.chActivitiesInfo.Caption = "Info";
            this.chActivitiesInfo.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            this.chActivitiesInfo.Checked = true;
            this.chActivitiesInfo.Id = 88;
            this.chActivitiesInfo.Name = "chActivitiesInfo";
            toolTipItem39.Text = "Info filter";
            superToolTip39.Items.Add(toolTipItem39);
            this.chActivitiesInfo.SuperTip = superToolTip39;
            this.chActivitiesInfo.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.chActivitiesInfo_CheckedChanged);
            // 
            // barButtonGroup1
            // 
            this.barButtonGroup1.Caption = "barButtonGroup1";
            this.barButtonGroup1.Id = 89;
            this.barButtonGroup1.Name = "barButtonGroup1";
            // 
            // barCheckItem4
            // 
            this.barCheckItem4.Caption = "barCheckItem4";
            this.barCheckItem4.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            this.barCheckItem4.Id = 90;
            this.barCheckItem4.Name = "barCheckItem4";
            // 
            // barCheckItem5
            // 
            this.barCheckItem5.Caption = "barCheckItem5";
            this.barCheckItem5.Id = 91;
            this.barCheckItem5.Name = "barCheckItem5";
            // 
            // barCheckItem6
            // 
            this.barCheckItem6.Caption = "barCheckItem6";
            this.barCheckItem6.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            this.barCheckItem6.Id = 92;
            this.barCheckItem6.Name = "barCheckItem6";
            // 
            // statusCanceled
            // 
            this.statusCanceled.Id = 102;
            this.statusCanceled.ImageOptions.ImageIndex = 0;
            this.statusCanceled.Name = "statusCanceled";
            this.statusCanceled.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // chkActivitiesCanceled
            // 
            this.chkActivitiesCanceled.BindableChecked = true;
            this.chkActivitiesCanceled.Caption = "Canceled";
            this.chkActivitiesCanceled.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            this.chkActivitiesCanceled.Checked = true;
            this.chkActivitiesCanceled.Id = 103;
            this.chkActivitiesCanceled.Name = "chkActivitiesCanceled";
            toolTipItem40.Text = "Canceled filter";
            superToolTip40.Items.Add(toolTipItem40);
            this.chkActivitiesCanceled.SuperTip = superToolTip40;
            this.chkActivitiesCanceled.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.chkActivitiesCanceled_CheckedChanged);
            // 
            // chActivitiesSkipped
            // 
            this.chActivitiesSkipped.BindableChecked = true;
            this.chActivitiesSkipped.Caption = "Skipped";
            this.chActivitiesSkipped.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            this.chActivitiesSkipped.Checked = true;
            this.chActivitiesSkipped.Id = 104;
            this.chActivitiesSkipped.ItemAppearance.Normal.Options.UseBackColor = true;
            this.chActivitiesSkipped.Name = "chActivitiesSkipped";
            toolTipItem41.Text = "Skipped filter";
            superToolTip41.Items.Add(toolTipItem41);
            this.chActivitiesSkipped.SuperTip = superToolTip41;
            this.chActivitiesSkipped.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.chActivitiesSkipped_CheckedChanged);
            // 
            // btnExportStatistics
            // 
            this.btnExportStatistics.ActAsDropDown = true;
            this.btnExportStatistics.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.btnExportStatistics.Caption = "Export";
            this.btnExportStatistics.DropDownControl = this.popupExportStatistics;
            this.btnExportStatistics.Id = 101;
            this.btnExportStatistics.Name = "btnExportStatistics";
            this.btnExportStatistics.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem42.Text = "Export reports";
            superToolTip42.Items.Add(toolTipItem42);
            this.btnExportStatistics.SuperTip = superToolTip42;
            // 
            // popupExportStatistics
            // 
            this.popupExportStatistics.ItemLinks.Add(this.btnExportStatisticsToHTML);
            this.popupExportStatistics.ItemLinks.Add(this.btnExportStatisticsToPDF);
            this.popupExportStatistics.Name = "popupExportStatistics";
            this.popupExportStatistics.Ribbon = this.ribbon;
            // 
            // btnExportStatisticsToHTML
            // 
            this.btnExportStatisticsToHTML.Caption = "HTML";
            this.btnExportStatisticsToHTML.Id = 112;
            this.btnExportStatisticsToHTML.Name = "btnExportStatisticsToHTML";
            this.btnExportStatisticsToHTML.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExportStatisticsToHTML_ItemClick);
            // 
            // btnExportStatisticsToPDF
            // 
            this.btnExportStatisticsToPDF.Caption = "PDF";
            this.btnExportStatisticsToPDF.Id = 113;
            this.btnExportStatisticsToPDF.Name = "btnExportStatisticsToPDF";
            this.btnExportStatisticsToPDF.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExportStatisticsToPDF_ItemClick);
            // 
            // btnNewSchedule
            // 
            this.btnNewSchedule.ActAsDropDown = true;
            this.btnNewSchedule.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.btnNewSchedule.Caption = "New";
            this.btnNewSchedule.DropDownControl = this.popupMenu1;
            this.btnNewSchedule.Id = 114;
            this.btnNewSchedule.Name = "btnNewSchedule";
            this.btnNewSchedule.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem43.Text = "New schedule";
            superToolTip43.Items.Add(toolTipItem43);
            this.btnNewSchedule.SuperTip = superToolTip43;
            this.btnNewSchedule.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNewSchedule_ItemClick);
            // 
            // popupMenu1
            // 
            this.popupMenu1.ItemLinks.Add(this.btnNewScheduleBackup);
            this.popupMenu1.ItemLinks.Add(this.btnNewScheduleRestore);
            this.popupMenu1.Name = "popupMenu1";
            this.popupMenu1.Ribbon = this.ribbon;
            // 
            // btnNewScheduleBackup
            // 
            this.btnNewScheduleBackup.Caption = "Backup";
            this.btnNewScheduleBackup.Id = 115;
            this.btnNewScheduleBackup.Name = "btnNewScheduleBackup";
            this.btnNewScheduleBackup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNewScheduleBackup_ItemClick);
            // 
            // btnNewScheduleRestore
            // 
            this.btnNewScheduleRestore.Caption = "Restore";
            this.btnNewScheduleRestore.Id = 116;
            this.btnNewScheduleRestore.Name = "btnNewScheduleRestore";
            this.btnNewScheduleRestore.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNewScheduleRestore_ItemClick);
            // 
            // statusServers
            // 
            this.statusServers.Caption = "Servers:0";
            this.statusServers.Id = 117;
            this.statusServers.Name = "statusServers";
            toolTipItem44.Text = "Total registered servers ";
            superToolTip44.Items.Add(toolTipItem44);
            this.statusServers.SuperTip = superToolTip44;
            // 
            // statusDatabases
            // 
            this.statusDatabases.Caption = "Databases: 0";
            this.statusDatabases.Id = 118;
            this.statusDatabases.Name = "statusDatabases";
            toolTipItem45.Text = "Total registered databases ";
            superToolTip45.Items.Add(toolTipItem45);
            this.statusDatabases.SuperTip = superToolTip45;
            // 
            // btnCredentials
            // 
            this.btnCredentials.Caption = "Credentials";
            this.btnCredentials.Id = 119;
            this.btnCredentials.Name = "btnCredentials";
            this.btnCredentials.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipItem46.Text = "Credentials";
            superToolTip46.Items.Add(toolTipItem46);
            this.btnCredentials.SuperTip = superToolTip46;
            this.btnCredentials.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCredentials_ItemClick);
            // 
            // btnExportOptions
            // 
            this.btnExportOptions.Caption = "Export options";
            this.btnExportOptions.Id = 120;
            this.btnExportOptions.Name = "btnExportOptions";
            this.btnExportOptions.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnExportOptions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExportOptions_ItemClick);
            // 
            // rpHome
            // 
            this.rpHome.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgServers,
            this.rpgTasks,
            this.ribbonPageGroup1});
            this.rpHome.Name = "rpHome";
            this.rpHome.Text = "Home";
            // 
            // rpgServers
            // 
            this.rpgServers.ItemLinks.Add(this.btnAddServer);
            this.rpgServers.ItemLinks.Add(this.btnEditServerConnection);
            this.rpgServers.ItemLinks.Add(this.btnRemoveServer);
            this.rpgServers.ItemLinks.Add(this.btnRefreshServers);
            this.rpgServers.Name = "rpgServers";
            this.rpgServers.ShowCaptionButton = false;
            this.rpgServers.Text = "Servers";
            // 
            // rpgTasks
            // 
            this.rpgTasks.ItemLinks.Add(this.btnBackup);
            this.rpgTasks.ItemLinks.Add(this.btnRestore);
            this.rpgTasks.ItemLinks.Add(this.btnLogShipping);
            this.rpgTasks.ItemLinks.Add(this.btnCleanup);
            this.rpgTasks.ItemLinks.Add(this.btnReorganizeIndex);
            this.rpgTasks.ItemLinks.Add(this.btnRebuildIndex);
            this.rpgTasks.ItemLinks.Add(this.btnShrinkDatabase);
            this.rpgTasks.ItemLinks.Add(this.btnExecuteTSQL);
            this.rpgTasks.ItemLinks.Add(this.btnRestoreObject);
            this.rpgTasks.Name = "rpgTasks";
            this.rpgTasks.ShowCaptionButton = false;
            this.rpgTasks.Text = "Tasks";
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.AllowTextClipping = false;
            this.ribbonPageGroup1.ItemLinks.Add(this.btnManageBackupTemplate);
            this.ribbonPageGroup1.ItemLinks.Add(this.btnDeployTemplate);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.ShowCaptionButton = false;
            this.ribbonPageGroup1.Text = "Backup templates";
            // 
            // rpConnect
            // 
            this.rpConnect.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgConnect});
            this.rpConnect.Name = "rpConnect";
            this.rpConnect.Text = "Home";
            // 
            // rpgConnect
            // 
            this.rpgConnect.AllowTextClipping = false;
            this.rpgConnect.ItemLinks.Add(this.btnConnectToCrd);
            this.rpgConnect.Name = "rpgConnect";
            this.rpgConnect.ShowCaptionButton = false;
            this.rpgConnect.Text = "Central repository";
            // 
            // rpActivities
            // 
            this.rpActivities.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgActivities,
            this.ribbonPageGroup3});
            this.rpActivities.Name = "rpActivities";
            this.rpActivities.Text = "Activities";
            // 
            // rpgActivities
            // 
            this.rpgActivities.ItemLinks.Add(this.btnDeleteActivities);
            this.rpgActivities.ItemLinks.Add(this.btnDeleteSelectedActivities);
            this.rpgActivities.ItemLinks.Add(this.btnExportActivitiesCSV);
            this.rpgActivities.Name = "rpgActivities";
            this.rpgActivities.ShowCaptionButton = false;
            this.rpgActivities.Text = "Activities";
            // 
            // ribbonPageGroup3
            // 
            this.ribbonPageGroup3.ItemLinks.Add(this.btnFilterActivities);
            this.ribbonPageGroup3.ItemLinks.Add(this.chActivitiesSuccess);
            this.ribbonPageGroup3.ItemLinks.Add(this.chActivitiesFailed);
            this.ribbonPageGroup3.ItemLinks.Add(this.chActivitiesInfo);
            this.ribbonPageGroup3.ItemLinks.Add(this.chActivitiesSkipped);
            this.ribbonPageGroup3.ItemLinks.Add(this.chkActivitiesCanceled);
            this.ribbonPageGroup3.Name = "ribbonPageGroup3";
            this.ribbonPageGroup3.ShowCaptionButton = false;
            this.ribbonPageGroup3.Text = "Filters";
            // 
            // rpSchedules
            // 
            this.rpSchedules.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgSchedules,
            this.ribbonPageGroup2});
            this.rpSchedules.Name = "rpSchedules";
            this.rpSchedules.Text = "Schedules";
            // 
            // rpgSchedules
            // 
            this.rpgSchedules.ItemLinks.Add(this.btnNewSchedule);
            this.rpgSchedules.ItemLinks.Add(this.btnRunSchedules);
            this.rpgSchedules.ItemLinks.Add(this.btnEditSchedule);
            this.rpgSchedules.ItemLinks.Add(this.btnDeleteSchedules);
            this.rpgSchedules.ItemLinks.Add(this.btnScheduleDetails);
            this.rpgSchedules.ItemLinks.Add(this.btnEnableJob);
            this.rpgSchedules.ItemLinks.Add(this.btnDisableJob);
            this.rpgSchedules.Name = "rpgSchedules";
            this.rpgSchedules.ShowCaptionButton = false;
            this.rpgSchedules.Text = "Schedule";
            // 
            // ribbonPageGroup2
            // 
            this.ribbonPageGroup2.AllowTextClipping = false;
            this.ribbonPageGroup2.ItemLinks.Add(this.btnRefreshJob);
            this.ribbonPageGroup2.Name = "ribbonPageGroup2";
            this.ribbonPageGroup2.ShowCaptionButton = false;
            this.ribbonPageGroup2.State = DevExpress.XtraBars.Ribbon.RibbonPageGroupState.Expanded;
            this.ribbonPageGroup2.Text = "View";
            // 
            // rpHistory
            // 
            this.rpHistory.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgHistory});
            this.rpHistory.Name = "rpHistory";
            this.rpHistory.Text = "History";
            // 
            // rpgHistory
            // 
            this.rpgHistory.ItemLinks.Add(this.btnRestoreHistory);
            this.rpgHistory.ItemLinks.Add(this.barButtonItem4);
            this.rpgHistory.Name = "rpgHistory";
            this.rpgHistory.ShowCaptionButton = false;
            this.rpgHistory.Text = "History";
            // 
            // rpStatistics
            // 
            this.rpStatistics.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgStatistics,
            this.rpgRange});
            this.rpStatistics.Name = "rpStatistics";
            this.rpStatistics.Text = "Statistics";
            // 
            // rpgStatistics
            // 
            this.rpgStatistics.AllowTextClipping = false;
            this.rpgStatistics.ItemLinks.Add(this.btnRefresh);
            this.rpgStatistics.ItemLinks.Add(this.btnExportStatistics);
            this.rpgStatistics.ItemLinks.Add(this.btnExportOptions);
            this.rpgStatistics.Name = "rpgStatistics";
            this.rpgStatistics.ShowCaptionButton = false;
            this.rpgStatistics.Text = "Statistics";
            // 
            // rpgRange
            // 
            this.rpgRange.ItemLinks.Add(this.dtStatisticsStartDate);
            this.rpgRange.ItemLinks.Add(this.dtStatisticsEndDate);
            this.rpgRange.Name = "rpgRange";
            this.rpgRange.ShowCaptionButton = false;
            this.rpgRange.Text = "Date range";
            // 
            // rpConfiguration
            // 
            this.rpConfiguration.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgConfigurations});
            this.rpConfiguration.Name = "rpConfiguration";
            this.rpConfiguration.Text = "Configuration";
            // 
            // rpgConfigurations
            // 
            this.rpgConfigurations.ItemLinks.Add(this.btnCentralRepository);
            this.rpgConfigurations.ItemLinks.Add(this.btnEmail);
            this.rpgConfigurations.ItemLinks.Add(this.btnTools);
            this.rpgConfigurations.ItemLinks.Add(this.btnCredentials);
            this.rpgConfigurations.Name = "rpgConfigurations";
            this.rpgConfigurations.ShowCaptionButton = false;
            this.rpgConfigurations.Text = "Options";
            // 
            // repositoryItemPictureEdit1
            // 
            this.repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
            // 
            // repositoryItemImageEdit1
            // 
            this.repositoryItemImageEdit1.AutoHeight = false;
            this.repositoryItemImageEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemImageEdit1.Name = "repositoryItemImageEdit1";
            // 
            // ribbonStatusBar1
            // 
            this.ribbonStatusBar1.ItemLinks.Add(this.barProgress);
            this.ribbonStatusBar1.ItemLinks.Add(this.lblStatus);
            this.ribbonStatusBar1.ItemLinks.Add(this.statusServers);
            this.ribbonStatusBar1.ItemLinks.Add(this.statusDatabases);
            this.ribbonStatusBar1.ItemLinks.Add(this.statusSchedules);
            this.ribbonStatusBar1.ItemLinks.Add(this.statusRunning);
            this.ribbonStatusBar1.ItemLinks.Add(this.statusSucceded);
            this.ribbonStatusBar1.ItemLinks.Add(this.statusFailed);
            this.ribbonStatusBar1.ItemLinks.Add(this.statusCanceled);
            this.ribbonStatusBar1.Location = new System.Drawing.Point(0, 668);
            this.ribbonStatusBar1.Name = "ribbonStatusBar1";
            this.ribbonStatusBar1.Ribbon = this.ribbon;
            this.ribbonStatusBar1.Size = new System.Drawing.Size(1182, 31);
            // 
            // mainLayout
            // 
            this.mainLayout.AllowCustomization = false;
            this.mainLayout.Controls.Add(this.splitContainerControl);
            this.mainLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainLayout.Location = new System.Drawing.Point(0, 143);
            this.mainLayout.Name = "mainLayout";
            this.mainLayout.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(904, 332, 250, 350);
            this.mainLayout.OptionsView.UseParentAutoScaleFactor = true;
            this.mainLayout.Root = this.layoutControlGroup1;
            this.mainLayout.Size = new System.Drawing.Size(1182, 525);
            this.mainLayout.TabIndex = 5;
            this.mainLayout.Text = "layoutControl1";
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem2});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 5, 5);
            this.layoutControlGroup1.Size = new System.Drawing.Size(1182, 525);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.splitContainerControl;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 2, 0);
            this.layoutControlItem2.Size = new System.Drawing.Size(1182, 515);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "Cleanup";
            this.barButtonItem1.Id = 5;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // TransitionManager.FrameInterval 
            // 
            this.transitionManager.FrameInterval = 1000;
            // 
            // transitionManager.Transitions 
            // 
            transition1.Control = null;
            transition1.LineWaitingIndicatorProperties.AnimationElementCount = 5;
            transition1.LineWaitingIndicatorProperties.Caption = "";
            transition1.LineWaitingIndicatorProperties.Description = "";
            transition1.RingWaitingIndicatorProperties.AnimationElementCount = 5;
            transition1.RingWaitingIndicatorProperties.Caption = "";
            transition1.RingWaitingIndicatorProperties.Description = "";
            transition1.TransitionType = slideFadeTransition1;
            transition1.WaitingIndicatorProperties.Caption = "";
            transition1.WaitingIndicatorProperties.Description = "";
            this.transitionManager.Transitions.Add(transition1);
            // 
            // MainForm
            // 
            this.AllowFormGlass = DevExpress.Utils.DefaultBoolean.False;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1182, 699);
            this.Controls.Add(this.mainLayout);
            this.Controls.Add(this.ribbonStatusBar1);
            this.Controls.Add(this.ribbon);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(1000, 600);
            this.Name = "MainForm";
            this.Ribbon = this.ribbon;
            this.RibbonVisibility = DevExpress.XtraBars.Ribbon.RibbonVisibility.Visible;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.StatusBar = this.ribbonStatusBar1;
            this.Text = "SelsaRen Backup";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).EndInit();
            this.splitContainerControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarIcons)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupExportTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMarqueeProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupExportStatistics)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainLayout)).EndInit();
            this.mainLayout.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
