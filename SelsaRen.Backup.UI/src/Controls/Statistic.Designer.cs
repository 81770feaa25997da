using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;

namespace SelsaRen.Backup.UI.Controls
{
  
    public partial class Statistic : XtraUserControl
    {
        private void InitializeComponent()
        {
            Series series9 = new Series();
            PieSeriesView pieSeriesView4 = new PieSeriesView();
            ChartTitle chartTitle1 = new ChartTitle();
            XYDiagram xyDiagram1 = new XYDiagram();
            Series series3 = new Series();
            ChartTitle chartTitle2 = new ChartTitle();
            ChartTitle chartTitle3 = new ChartTitle();
            XYDiagram xyDiagram3 = new XYDiagram();
            Series fullSeries1 = new Series();
            StackedBarSeriesLabel stackedBarSeriesLabel1 = new StackedBarSeriesLabel();
            XYDiagram xyDiagram4 = new XYDiagram();
            Series full = new Series();
            StackedBarSeriesView stackedBarSeriesView6 = new StackedBarSeriesView();
            XYDiagram xyDiagram2 = new XYDiagram();
            Series fullSeries = new Series();
            StackedBarSeriesView stackedBarSeriesView11 = new StackedBarSeriesView();

            chartURL = new DevExpress.XtraCharts.ChartControl();
            chartJobs = new DevExpress.XtraCharts.ChartControl();
            lcDatabaseView = new DevExpress.XtraLayout.LayoutControl();
            tabPane2 = new DevExpress.XtraBars.Navigation.TabPane();
            tabBasicCharts = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            layoutControl4 = new DevExpress.XtraLayout.LayoutControl();
            splitContainerControlBasicCharts = new DevExpress.XtraEditors.SplitContainerControl();
            gridBasicCharts = new DevExpress.XtraGrid.GridControl();
            gridViewBasicCharts = new DevExpress.XtraGrid.Views.Grid.GridView();
            columnName = new DevExpress.XtraGrid.Columns.GridColumn();
            repositoryItemTextEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            columnDisk = new DevExpress.XtraGrid.Columns.GridColumn();
            columnAzure = new DevExpress.XtraGrid.Columns.GridColumn();
            columnMax = new DevExpress.XtraGrid.Columns.GridColumn();
            columnMin = new DevExpress.XtraGrid.Columns.GridColumn();
            columnMaxCompressed = new DevExpress.XtraGrid.Columns.GridColumn();
            columnMinCompressed = new DevExpress.XtraGrid.Columns.GridColumn();
            chartCompareSize = new DevExpress.XtraCharts.ChartControl();
            layoutControlGroup6 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            tabPendingJobs = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            layoutControl18 = new DevExpress.XtraLayout.LayoutControl();
            splitContainerControlJobHistory = new DevExpress.XtraEditors.SplitContainerControl();
            gridJobs = new DevExpress.XtraGrid.GridControl();
            chartJobSuccess = new ChartControl();
            gridViewJobs = new DevExpress.XtraGrid.Views.Grid.GridView();
            columnDatabaseName = new DevExpress.XtraGrid.Columns.GridColumn();
            repositoryItemTextEdit5 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            columnSuccessJob = new DevExpress.XtraGrid.Columns.GridColumn();
            columnFailedJobs = new DevExpress.XtraGrid.Columns.GridColumn();
            columnSumJobs = new DevExpress.XtraGrid.Columns.GridColumn();
            columnSuccessPercent = new DevExpress.XtraGrid.Columns.GridColumn();
            columnFailPercent = new DevExpress.XtraGrid.Columns.GridColumn();
            layoutControlGroup19 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem12 = new DevExpress.XtraLayout.LayoutControlItem();
            tabServerLoad = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            layoutControl17 = new DevExpress.XtraLayout.LayoutControl();
            chartServerDatabaseLoad = new DevExpress.XtraCharts.ChartControl();
            layoutControlGroup18 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem18 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            lcServerView = new DevExpress.XtraLayout.LayoutControl();
            tabPane1 = new DevExpress.XtraBars.Navigation.TabPane();
            tabNPBackupDiskUsageInMB = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            layoutControl5 = new DevExpress.XtraLayout.LayoutControl();
            splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            gridDiskUsage = new DevExpress.XtraGrid.GridControl();
            gridViewDiskUsage = new DevExpress.XtraGrid.Views.Grid.GridView();
            Database = new DevExpress.XtraGrid.Columns.GridColumn();
            repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            Full = new DevExpress.XtraGrid.Columns.GridColumn();
            Differential = new DevExpress.XtraGrid.Columns.GridColumn();
            TransactionLog = new DevExpress.XtraGrid.Columns.GridColumn();
            FullFilesOrFilegroups = new DevExpress.XtraGrid.Columns.GridColumn();
            DifferentialFiles = new DevExpress.XtraGrid.Columns.GridColumn();
            TotalUsage = new DevExpress.XtraGrid.Columns.GridColumn();
            chartBarDiskUsage = new DevExpress.XtraCharts.ChartControl();
            layoutControlGroup7 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            tabNPNumberOfBackupsPerDatabase = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            splitContainerControl2 = new DevExpress.XtraEditors.SplitContainerControl();
            gridNumberOfBackups = new DevExpress.XtraGrid.GridControl();
            gridViewNumberOfBackups = new DevExpress.XtraGrid.Views.Grid.GridView();
            DatabaseName = new DevExpress.XtraGrid.Columns.GridColumn();
            repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            FullNumberOfBackups = new DevExpress.XtraGrid.Columns.GridColumn();
            DifferentialNumberOfBackups = new DevExpress.XtraGrid.Columns.GridColumn();
            TransactionLogNumberOfBackups = new DevExpress.XtraGrid.Columns.GridColumn();
            FullFilesOrFilegroupsNumberOfBackups = new DevExpress.XtraGrid.Columns.GridColumn();
            DifferentialFilesNumberOfBackups = new DevExpress.XtraGrid.Columns.GridColumn();
            TotalCountNumberOfBackups = new DevExpress.XtraGrid.Columns.GridColumn();
            chartBarNumberOfBackups = new DevExpress.XtraCharts.ChartControl();
            layoutControlGroup3 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.tabNPDurationPerDatabase = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.layoutControl2 = new DevExpress.XtraLayout.LayoutControl();
            this.splitContainerControl3 = new DevExpress.XtraEditors.SplitContainerControl();
            this.gridDurationPerDatabase = new DevExpress.XtraGrid.GridControl();
            this.gridViewDurationPerDatabase = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.DatabaseNameDurationPerDatabase = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.FullDurationPerDatabase = new DevExpress.XtraGrid.Columns.GridColumn();
            this.DifferentialDurationPerDatabase = new DevExpress.XtraGrid.Columns.GridColumn();
            this.TransactionLogDurationPerDatabase = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FullFilesOrFilegroupsDurationPerDatabase = new DevExpress.XtraGrid.Columns.GridColumn();
            this.DifferentialFilesDurationPerDatabase = new DevExpress.XtraGrid.Columns.GridColumn();
            this.TotalDurationPerDatabase = new DevExpress.XtraGrid.Columns.GridColumn();
            this.chartBarDurationPerDatabase = new DevExpress.XtraCharts.ChartControl();
            this.layoutControlGroup4 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem15 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.chartURL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pieSeriesView4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartJobs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcDatabaseView)).BeginInit();
            this.lcDatabaseView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabPane2)).BeginInit();
            this.tabPane2.SuspendLayout();
            this.tabBasicCharts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl4)).BeginInit();
            this.layoutControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlBasicCharts)).BeginInit();
            this.splitContainerControlBasicCharts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridBasicCharts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewBasicCharts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartCompareSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            this.tabPendingJobs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl18)).BeginInit();
            this.layoutControl18.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlJobHistory)).BeginInit();
            this.splitContainerControlJobHistory.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartJobSuccess)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridJobs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewJobs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup19)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).BeginInit();
            this.tabServerLoad.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl17)).BeginInit();
            this.layoutControl17.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartServerDatabaseLoad)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcServerView)).BeginInit();
            this.lcServerView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabPane1)).BeginInit();
            this.tabPane1.SuspendLayout();
            this.tabNPBackupDiskUsageInMB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl5)).BeginInit();
            this.layoutControl5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridDiskUsage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDiskUsage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartBarDiskUsage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(fullSeries1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            this.tabNPNumberOfBackupsPerDatabase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2)).BeginInit();
            this.splitContainerControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridNumberOfBackups)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewNumberOfBackups)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartBarNumberOfBackups)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(full)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesView6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            this.tabNPDurationPerDatabase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl2)).BeginInit();
            this.layoutControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl3)).BeginInit();
            this.splitContainerControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridDurationPerDatabase)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDurationPerDatabase)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartBarDurationPerDatabase)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(fullSeries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesView11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem15)).BeginInit();
            base.SuspendLayout();
            // 
            // chartURL
            // 
            this.chartURL.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right)));
            this.chartURL.BorderOptions.Visibility = DevExpress.Utils.DefaultBoolean.False;
            this.chartURL.Legend.AlignmentHorizontal = DevExpress.XtraCharts.LegendAlignmentHorizontal.Center;
            this.chartURL.Legend.AlignmentVertical = DevExpress.XtraCharts.LegendAlignmentVertical.BottomOutside;
            this.chartURL.Legend.Border.Visibility = DevExpress.Utils.DefaultBoolean.False;
            this.chartURL.Legend.Direction = DevExpress.XtraCharts.LegendDirection.LeftToRight;
            this.chartURL.Legend.Margins.Bottom = 0;
            this.chartURL.Legend.Margins.Left = 0;
            this.chartURL.Legend.Margins.Right = 0;
            this.chartURL.Legend.Margins.Top = 0;
            this.chartURL.Legend.Name = "Default Legend";
            this.chartURL.Location = new Point(687, 0);
            this.chartURL.Name = "chartURL";
            this.chartURL.Padding.Bottom = 0;
            this.chartURL.Padding.Left = 0;
            this.chartURL.Padding.Right = 0;
            this.chartURL.Padding.Top = 0;
            this.chartURL.PaletteName = "SelsaRen";
            this.chartURL.PaletteRepository.Add("SelsaRen", new Palette("SelsaRen", PaletteScaleMode.Repeat, new PaletteEntry[] {
            new PaletteEntry(Color.FromArgb(((System.Int32)(((System.Byte)(43)))), ((System.Int32)(((System.Byte)(87)))), ((System.Int32)(((System.Byte)(154))))), Color.FromArgb(((System.Int32)(((System.Byte)(43)))), ((System.Int32)(((System.Byte)(87)))), ((System.Int32)(((System.Byte)(154)))))),
            new PaletteEntry(Color.FromArgb(((System.Int32)(((System.Byte)(75)))), ((System.Int32)(((System.Byte)(172)))), ((System.Int32)(((System.Byte)(198))))), Color.FromArgb(((System.Int32)(((System.Byte)(75)))), ((System.Int32)(((System.Byte)(172)))), ((System.Int32)(((System.Byte)(198))))))}));
            series9.Name = "Series 1";
            series9.View = pieSeriesView4;
            this.chartURL.SeriesSerializable = new Series[] {
        series9};
            this.chartURL.Size = new Size(286, 360);
            this.chartURL.TabIndex = 0;
            chartTitle1.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            chartTitle1.Text = "Disk/Azure ratio";
            this.chartURL.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] {
            chartTitle1});
            this.chartURL.CustomDrawSeriesPoint += new CustomDrawSeriesPointEventHandler(this.chartURL_CustomDrawSeriesPoint);
            // 
            // chartJobs
            // 
            this.chartJobs.BorderOptions.Visibility = DevExpress.Utils.DefaultBoolean.False;
            xyDiagram1.AxisX.ScaleBreakOptions.Style = ScaleBreakStyle.Straight;
            xyDiagram1.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram1.AxisY.AutoScaleBreaks.MaxCount = 4;
            xyDiagram1.AxisY.GridLines.Visible = false;
            xyDiagram1.AxisY.VisibleInPanesSerializable = "-1";
            xyDiagram1.Margins.Bottom = 0;
            xyDiagram1.Margins.Left = 0;
            xyDiagram1.Margins.Right = 0;
            xyDiagram1.Margins.Top = 0;
            this.chartJobs.Diagram = xyDiagram1;
            this.chartJobs.Dock = DockStyle.Fill;
            this.chartJobs.EmptyChartText.Text = "No jobs";
            this.chartJobs.Legend.AlignmentHorizontal = DevExpress.XtraCharts.LegendAlignmentHorizontal.Center;
            this.chartJobs.Legend.AlignmentVertical = DevExpress.XtraCharts.LegendAlignmentVertical.BottomOutside;
            this.chartJobs.Legend.Border.Visibility = DevExpress.Utils.DefaultBoolean.False;
            this.chartJobs.Legend.Direction = DevExpress.XtraCharts.LegendDirection.LeftToRight;
            this.chartJobs.Legend.Margins.Bottom = 0;
            this.chartJobs.Legend.Margins.Left = 0;
            this.chartJobs.Legend.Margins.Right = 0;
            this.chartJobs.Legend.Margins.Top = 0;
            this.chartJobs.Legend.Name = "Default Legend";
            this.chartJobs.Location = new Point(0, 0);
            this.chartJobs.Name = "chartJobs";
            this.chartJobs.Padding.Bottom = 0;
            this.chartJobs.Padding.Left = 0;
            this.chartJobs.Padding.Right = 0;
            this.chartJobs.Padding.Top = 0;
            series3.Name = "Series 1";
            this.chartJobs.SeriesSerializable = new Series[] {
        series3};
            this.chartJobs.Size = new Size(974, 363);
            this.chartJobs.TabIndex = 3;
            // 
            // lcDatabaseView
            // 
            this.lcDatabaseView.AllowCustomization = false;
            this.lcDatabaseView.Controls.Add(this.tabPane2);
            this.lcDatabaseView.Dock = DockStyle.Fill;
            this.lcDatabaseView.Location = new Point(0, 0);
            this.lcDatabaseView.Name = "lcDatabaseView";
            this.lcDatabaseView.OptionsView.UseParentAutoScaleFactor = true;
            this.lcDatabaseView.Root = layoutControlGroup1;
            this.lcDatabaseView.Size = new Size(1020, 591);
            this.lcDatabaseView.TabIndex = 4;
            this.lcDatabaseView.Text = "lcDatabaseView";
            // 
            // tabPane2
            // 
            this.tabPane2.Controls.Add(this.tabBasicCharts);
            this.tabPane2.Controls.Add(this.tabPendingJobs);
            this.tabPane2.Controls.Add(this.tabServerLoad);
            this.tabPane2.Location = new Point(12, 12);
            this.tabPane2.Name = "tabPane2";
            this.tabPane2.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
            this.tabBasicCharts,
            this.tabPendingJobs,
            this.tabServerLoad});
            this.tabPane2.RegularSize = new Size(996, 567);
            this.tabPane2.SelectedPage = this.tabBasicCharts;
            this.tabPane2.Size = new Size(996, 567);
            this.tabPane2.TabIndex = 5;
            this.tabPane2.Text = "tabPane2";
            // 
            // tabBasicCharts
            // 
            this.tabBasicCharts.Caption = "Charts";
            this.tabBasicCharts.Controls.Add(this.layoutControl4);
            this.tabBasicCharts.Name = "tabBasicCharts";
            this.tabBasicCharts.Size = new Size(978, 522);
            // 
            // layoutControl4
            // 
            this.layoutControl4.AllowCustomization = false;
            this.layoutControl4.Controls.Add(this.splitContainerControlBasicCharts);
            this.layoutControl4.Dock = DockStyle.Fill;
            this.layoutControl4.Location = new Point(0, 0);
            this.layoutControl4.Name = "layoutControl4";
            this.layoutControl4.OptionsView.UseParentAutoScaleFactor = true;
            this.layoutControl4.Root = this.layoutControlGroup6;
            this.layoutControl4.Size = new Size(978, 522);
            this.layoutControl4.TabIndex = 8;
            this.layoutControl4.Text = "layoutControl4";
            // 
            // splitContainerControlBasicCharts
            // 
            this.splitContainerControlBasicCharts.Horizontal = false;
            this.splitContainerControlBasicCharts.Location = new Point(2, 2);
            this.splitContainerControlBasicCharts.Name = "splitContainerControlBasicCharts";
            // 
            // splitContainerControlBasicCharts.Panel1
            // 
            this.splitContainerControlBasicCharts.Panel1.Controls.Add(this.gridBasicCharts);
            this.splitContainerControlBasicCharts.Panel1.MinSize = 100;
            this.splitContainerControlBasicCharts.Panel1.Text = "Panel1";
            this.splitContainerControlBasicCharts.Panel2.Controls.Add(chartCompareSize);
            this.splitContainerControlBasicCharts.Panel2.Controls.Add(this.chartURL);
            this.splitContainerControlBasicCharts.Panel2.MinSize = 250;
            this.splitContainerControlBasicCharts.Panel2.Text = "Panel2";
            this.splitContainerControlBasicCharts.Size = new Size(974, 518);
            this.splitContainerControlBasicCharts.SplitterPosition = 150;
            this.splitContainerControlBasicCharts.TabIndex = 0;
            this.splitContainerControlBasicCharts.Text = "splitContainerControlBasicCharts";
            // 
            // gridBasicCharts
            // 
            this.gridBasicCharts.Dock = DockStyle.Fill;
            this.gridBasicCharts.Location = new Point(0, 0);
            this.gridBasicCharts.MainView = this.gridViewBasicCharts;
            this.gridBasicCharts.Name = "gridBasicCharts";
            this.gridBasicCharts.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit4});
            this.gridBasicCharts.Size = new Size(974, 150);
            this.gridBasicCharts.TabIndex = 5;
            this.gridBasicCharts.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewBasicCharts});
            // 
            // gridViewBasicCharts
            // 
            this.gridViewBasicCharts.Appearance.FocusedRow.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            this.gridViewBasicCharts.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.columnName,
            this.columnDisk,
            this.columnAzure,
            this.columnMax,
            this.columnMin,
            this.columnMaxCompressed,
            this.columnMinCompressed});
            this.gridViewBasicCharts.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewBasicCharts.GridControl = this.gridBasicCharts;
            this.gridViewBasicCharts.Name = "gridViewBasicCharts";
            this.gridViewBasicCharts.OptionsBehavior.Editable = false;
            this.gridViewBasicCharts.OptionsLayout.Columns.AddNewColumns = false;
            this.gridViewBasicCharts.OptionsLayout.Columns.RemoveOldColumns = false;
            this.gridViewBasicCharts.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewBasicCharts.OptionsView.ColumnAutoWidth = false;
            this.gridViewBasicCharts.OptionsView.ShowGroupPanel = false;
            this.gridViewBasicCharts.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewBasicCharts.OptionsView.ShowIndicator = false;
            this.gridViewBasicCharts.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewBasicCharts_CustomDrawCell);
            this.gridViewBasicCharts.EndSorting += new System.EventHandler(this.gridViewBasicCharts_EndSorting);
            this.gridViewBasicCharts.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewBasicCharts_FocusedRowChanged);
            this.gridViewBasicCharts.KeyDown += new KeyEventHandler(this.gridViewBasicCharts_KeyDown);
            this.gridViewBasicCharts.MouseDown += new MouseEventHandler(this.gridViewBasicCharts_MouseDown);
            // 
            // columnName
            // 
            this.columnName.Caption = "Database";
            this.columnName.ColumnEdit = this.repositoryItemTextEdit4;
            this.columnName.FieldName = "Database";
            this.columnName.MinWidth = 60;
            this.columnName.Name = "columnName";
            this.columnName.OptionsColumn.AllowEdit = false;
            this.columnName.OptionsColumn.AllowShowHide = false;
            this.columnName.OptionsFilter.AllowAutoFilter = false;
            this.columnName.OptionsFilter.AllowFilter = false;
            this.columnName.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.columnName.Visible = true;
            this.columnName.VisibleIndex = 0;
            // 
            // repositoryItemTextEdit4
            // 
            this.repositoryItemTextEdit4.AutoHeight = false;
            this.repositoryItemTextEdit4.Name = "repositoryItemTextEdit4";
            // 
            // columnDisk
            // 
            this.columnDisk.Caption = "Disk backups";
            this.columnDisk.FieldName = "Disk";
            this.columnDisk.MinWidth = 75;
            this.columnDisk.Name = "columnDisk";
            this.columnDisk.OptionsColumn.AllowEdit = false;
            this.columnDisk.OptionsColumn.AllowShowHide = false;
            this.columnDisk.OptionsFilter.AllowAutoFilter = false;
            this.columnDisk.OptionsFilter.AllowFilter = false;
            this.columnDisk.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.columnDisk.Visible = true;
            this.columnDisk.VisibleIndex = 1;
            // 
            // columnAzure
            // 
            this.columnAzure.Caption = "Azure backups";
            this.columnAzure.FieldName = "Azure";
            this.columnAzure.MinWidth = 80;
            this.columnAzure.Name = "columnAzure";
            this.columnAzure.OptionsColumn.AllowEdit = false;
            this.columnAzure.OptionsColumn.AllowShowHide = false;
            this.columnAzure.OptionsFilter.AllowAutoFilter = false;
            this.columnAzure.OptionsFilter.AllowFilter = false;
            this.columnAzure.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.columnAzure.Visible = true;
            this.columnAzure.VisibleIndex = 2;
            this.columnAzure.Width = 80;
            // 
            // columnMax
            // 
            this.columnMax.Caption = "Max size (MB)";
            this.columnMax.FieldName = "Max";
            this.columnMax.MinWidth = 75;
            this.columnMax.Name = "columnMax";
            this.columnMax.OptionsColumn.AllowEdit = false;
            this.columnMax.OptionsColumn.AllowShowHide = false;
            this.columnMax.OptionsFilter.AllowAutoFilter = false;
            this.columnMax.OptionsFilter.AllowFilter = false;
            this.columnMax.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.columnMax.Visible = true;
            this.columnMax.VisibleIndex = 3;
            // 
            // columnMin
            // 
            this.columnMin.Caption = "Min size (MB)";
            this.columnMin.FieldName = "Min";
            this.columnMin.MinWidth = 75;
            this.columnMin.Name = "columnMin";
            this.columnMin.OptionsColumn.AllowEdit = false;
            this.columnMin.OptionsColumn.AllowShowHide = false;
            this.columnMin.OptionsFilter.AllowAutoFilter = false;
            this.columnMin.OptionsFilter.AllowFilter = false;
            this.columnMin.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.columnMin.Visible = true;
            this.columnMin.VisibleIndex = 4;
            // 
            // columnMaxCompressed
            // 
            this.columnMaxCompressed.Caption = "Max compressed size (MB)";
            this.columnMaxCompressed.FieldName = "MaxCompressed";
            this.columnMaxCompressed.MinWidth = 140;
            this.columnMaxCompressed.Name = "columnMaxCompressed";
            this.columnMaxCompressed.OptionsColumn.AllowEdit = false;
            this.columnMaxCompressed.OptionsColumn.AllowShowHide = false;
            this.columnMaxCompressed.OptionsFilter.AllowAutoFilter = false;
            this.columnMaxCompressed.OptionsFilter.AllowFilter = false;
            this.columnMaxCompressed.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.columnMaxCompressed.Visible = true;
            this.columnMaxCompressed.VisibleIndex = 5;
            this.columnMaxCompressed.Width = 140;
            // 
            // columnMinCompressed
            // 
            this.columnMinCompressed.Caption = "Min compressed size (MB)";
            this.columnMinCompressed.FieldName = "MinCompressed";
            this.columnMinCompressed.MinWidth = 140;
            this.columnMinCompressed.Name = "columnMinCompressed";
            this.columnMinCompressed.OptionsColumn.AllowEdit = false;
            this.columnMinCompressed.OptionsColumn.AllowShowHide = false;
            this.columnMinCompressed.OptionsFilter.AllowAutoFilter = false;
            this.columnMinCompressed.OptionsFilter.AllowFilter = false;
            this.columnMinCompressed.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.columnMinCompressed.Visible = true;
            this.columnMinCompressed.VisibleIndex = 6;
            this.columnMinCompressed.Width = 140;
            // 
            // chartCompareSize
            // 
            this.chartCompareSize.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.chartCompareSize.Legend.AlignmentHorizontal = DevExpress.XtraCharts.LegendAlignmentHorizontal.Center;
            this.chartCompareSize.Legend.AlignmentVertical = DevExpress.XtraCharts.LegendAlignmentVertical.BottomOutside;
            this.chartCompareSize.Legend.Border.Visibility = DevExpress.Utils.DefaultBoolean.False;
            this.chartCompareSize.Legend.Direction = DevExpress.XtraCharts.LegendDirection.LeftToRight;
            this.chartCompareSize.Legend.Name = "Default Legend";
            this.chartCompareSize.Legend.Visibility = DevExpress.Utils.DefaultBoolean.True;
            this.chartCompareSize.Location = new Point(-1, 0);
            this.chartCompareSize.Name = "chartCompareSize";
            this.chartCompareSize.SeriesSerializable = new Series[0];
            this.chartCompareSize.Size = new Size(682, 363);
            this.chartCompareSize.TabIndex = 4;

            chartTitle3.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));
            chartTitle3.Text = "Compression history";
            chartTitle3.TextColor = Color.FromArgb(((System.Int32)(((System.Byte)(43)))), ((System.Int32)(((System.Byte)(87)))), ((System.Int32)(((System.Byte)(154)))));
            chartTitle3.Visibility = DefaultBoolean.True;
            this.chartCompareSize.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] {
            chartTitle3});
            // 
            // layoutControlGroup6
            // 
            this.layoutControlGroup6.AllowCustomizeChildren = false;
            this.layoutControlGroup6.EnableIndentsWithoutBorders = DefaultBoolean.True;
            this.layoutControlGroup6.GroupBordersVisible = false;
            this.layoutControlGroup6.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem2});
            this.layoutControlGroup6.Name = "layoutControlGroup6";
            this.layoutControlGroup6.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup6.Size = new Size(978, 522);
            this.layoutControlGroup6.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.splitContainerControlBasicCharts;
            this.layoutControlItem2.Location = new Point(0, 0);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new Size(978, 522);
            this.layoutControlItem2.TextSize = new Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // tabPendingJobs
            // 
            this.tabPendingJobs.Caption = "Activities";
            this.tabPendingJobs.Controls.Add(this.layoutControl18);
            this.tabPendingJobs.Name = "tabPendingJobs";
            this.tabPendingJobs.Size = new Size(978, 522);
            // 
            // layoutControl18
            // 
            this.layoutControl18.AllowCustomization = false;
            this.layoutControl18.Controls.Add(this.splitContainerControlJobHistory);
            this.layoutControl18.Dock = DockStyle.Fill;
            this.layoutControl18.Location = new Point(0, 0);
            this.layoutControl18.Name = "layoutControl18";
            this.layoutControl18.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(1087, 187, 250, 350);
            this.layoutControl18.OptionsView.UseParentAutoScaleFactor = true;
            this.layoutControl18.Root = this.layoutControlGroup19;
            this.layoutControl18.Size = new Size(978, 522);
            this.layoutControl18.TabIndex = 7;
            this.layoutControl18.Text = "layoutControl18";
            // 
            // splitContainerControlJobHistory
            // 
            this.splitContainerControlJobHistory.Horizontal = false;
            this.splitContainerControlJobHistory.Location = new Point(2, 2);
            this.splitContainerControlJobHistory.Name = "splitContainerControlJobHistory";
            // 
            // splitContainerControlJobHistory.Panel1
            // 
            this.splitContainerControlJobHistory.Panel1.Controls.Add(this.chartJobSuccess);
            this.splitContainerControlJobHistory.Panel1.Controls.Add(this.gridJobs);
            this.splitContainerControlJobHistory.Panel1.MinSize = 100;
            this.splitContainerControlJobHistory.Panel1.Text = "Panel1";
            this.splitContainerControlJobHistory.Panel2.Controls.Add(this.chartJobs);
            this.splitContainerControlJobHistory.Panel2.MinSize = 250;
            this.splitContainerControlJobHistory.Panel2.Text = "Panel2";
            this.splitContainerControlJobHistory.Size = new Size(974, 518);
            this.splitContainerControlJobHistory.SplitterPosition = 150;
            this.splitContainerControlJobHistory.TabIndex = 0;
            this.splitContainerControlJobHistory.Text = "splitContainerControlJobHistory";
            // 
            // gridJobs
            // 
            this.gridJobs.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.gridJobs.Location = new Point(0, 0);
            this.gridJobs.MainView = this.gridViewJobs;
            this.gridJobs.Name = "gridJobs";
            this.gridJobs.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit5});
            this.gridJobs.Size = new Size(710, 150);
            this.gridJobs.TabIndex = 4;
            this.gridJobs.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewJobs});
            // 
            // chartJobSuccess
            // 
            this.chartJobSuccess.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Right)));
            this.chartJobSuccess.BorderOptions.Visibility = DevExpress.Utils.DefaultBoolean.False;
            this.chartJobSuccess.Legend.AlignmentHorizontal = DevExpress.XtraCharts.LegendAlignmentHorizontal.Center;
            this.chartJobSuccess.Legend.AlignmentVertical = DevExpress.XtraCharts.LegendAlignmentVertical.BottomOutside;
            this.chartJobSuccess.Legend.Border.Visibility = DevExpress.Utils.DefaultBoolean.False;
            this.chartJobSuccess.Legend.Direction = DevExpress.XtraCharts.LegendDirection.LeftToRight;
            this.chartJobSuccess.Legend.Name = "Default Legend";
            this.chartJobSuccess.Legend.Visibility = DevExpress.Utils.DefaultBoolean.True;
            this.chartJobSuccess.Location = new Point(716, 0);
            this.chartJobSuccess.Name = "chartJobSuccess";
            this.chartJobSuccess.SeriesSerializable = new Series[0];
            this.chartJobSuccess.Size = new Size(258, 150);
            this.chartJobSuccess.TabIndex = 5;

            chartTitle2.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));
            chartTitle2.Text = "Succeeded / Failed";
            chartTitle2.TextColor = Color.FromArgb(((System.Int32)(((System.Byte)(43)))), ((System.Int32)(((System.Byte)(87)))), ((System.Int32)(((System.Byte)(154)))));
            chartTitle2.Visibility = DefaultBoolean.True;
            this.chartJobSuccess.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] {
            chartTitle2});
            this.chartJobSuccess.CustomDrawSeriesPoint += new CustomDrawSeriesPointEventHandler(this.chartJobSuccess_CustomDrawSeriesPoint);
            // 
            // gridViewJobs
            // 
            this.gridViewJobs.Appearance.FocusedRow.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            this.gridViewJobs.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.columnDatabaseName,
            this.columnSuccessJob,
            this.columnFailedJobs,
            this.columnSumJobs,
            this.columnSuccessPercent,
            this.columnFailPercent});
            this.gridViewJobs.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewJobs.GridControl = this.gridJobs;
            this.gridViewJobs.Name = "gridViewJobs";
            this.gridViewJobs.OptionsBehavior.Editable = false;
            this.gridViewJobs.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewJobs.OptionsView.ColumnAutoWidth = false;
            this.gridViewJobs.OptionsView.ShowGroupPanel = false;
            this.gridViewJobs.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewJobs.OptionsView.ShowIndicator = false;
            this.gridViewJobs.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewJobs_CustomDrawCell);
            this.gridViewJobs.EndSorting += new System.EventHandler(this.gridViewJobs_EndSorting);
            this.gridViewJobs.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewJobs_FocusedRowChanged);
            this.gridViewJobs.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridViewJobs_CustomUnboundColumnData);
            this.gridViewJobs.KeyDown += new KeyEventHandler(this.gridViewJobs_KeyDown);
            this.gridViewJobs.MouseDown += new MouseEventHandler(this.gridViewJobs_MouseDown);
            // 
            // columnDatabaseName
            // 
            this.columnDatabaseName.Caption = "Name";
            this.columnDatabaseName.ColumnEdit = this.repositoryItemTextEdit5;
            this.columnDatabaseName.FieldName = "Database";
            this.columnDatabaseName.MinWidth = 60;
            this.columnDatabaseName.Name = "columnDatabaseName";
            this.columnDatabaseName.OptionsColumn.AllowShowHide = false;
            this.columnDatabaseName.OptionsFilter.AllowAutoFilter = false;
            this.columnDatabaseName.OptionsFilter.AllowFilter = false;
            this.columnDatabaseName.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.columnDatabaseName.Visible = true;
            this.columnDatabaseName.VisibleIndex = 0;
            // 
            // repositoryItemTextEdit5
            // 
            this.repositoryItemTextEdit5.AutoHeight = false;
            this.repositoryItemTextEdit5.Name = "repositoryItemTextEdit5";
            // 
            // columnSuccessJob
            // 
            this.columnSuccessJob.Caption = "Succeeded";
            this.columnSuccessJob.FieldName = "Success";
            this.columnSuccessJob.MinWidth = 75;
            this.columnSuccessJob.Name = "columnSuccessJob";
            this.columnSuccessJob.OptionsColumn.AllowShowHide = false;
            this.columnSuccessJob.OptionsFilter.AllowAutoFilter = false;
            this.columnSuccessJob.OptionsFilter.AllowFilter = false;
            this.columnSuccessJob.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.columnSuccessJob.Visible = true;
            this.columnSuccessJob.VisibleIndex = 1;
            // 
            // columnFailedJobs
            // 
            this.columnFailedJobs.Caption = "Failed";
            this.columnFailedJobs.FieldName = "Failed";
            this.columnFailedJobs.MinWidth = 75;
            this.columnFailedJobs.Name = "columnFailedJobs";
            this.columnFailedJobs.OptionsColumn.AllowShowHide = false;
            this.columnFailedJobs.OptionsFilter.AllowAutoFilter = false;
            this.columnFailedJobs.OptionsFilter.AllowFilter = false;
            this.columnFailedJobs.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.columnFailedJobs.Visible = true;
            this.columnFailedJobs.VisibleIndex = 2;
            // 
            // columnSumJobs
            // 
            this.columnSumJobs.Caption = "Sum";
            this.columnSumJobs.FieldName = "columnSumJobs";
            this.columnSumJobs.MinWidth = 75;
            this.columnSumJobs.Name = "columnSumJobs";
            this.columnSumJobs.OptionsColumn.AllowShowHide = false;
            this.columnSumJobs.OptionsFilter.AllowAutoFilter = false;
            this.columnSumJobs.OptionsFilter.AllowFilter = false;
            this.columnSumJobs.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.columnSumJobs.UnboundExpression = "[Failed] + [Success]";
            this.columnSumJobs.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            this.columnSumJobs.Visible = true;
            this.columnSumJobs.VisibleIndex = 3;
            // 
            // columnSuccessPercent
            // 
            this.columnSuccessPercent.Caption = "Succeeded (%)";
            this.columnSuccessPercent.FieldName = "columnSuccessPercent";
            this.columnSuccessPercent.MinWidth = 75;
            this.columnSuccessPercent.Name = "columnSuccessPercent";
            this.columnSuccessPercent.OptionsColumn.AllowShowHide = false;
            this.columnSuccessPercent.OptionsFilter.AllowAutoFilter = false;
            this.columnSuccessPercent.OptionsFilter.AllowFilter = false;
            this.columnSuccessPercent.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.columnSuccessPercent.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            this.columnSuccessPercent.Visible = true;
            this.columnSuccessPercent.VisibleIndex = 4;
            // 
            // columnFailPercent
            // 
            this.columnFailPercent.Caption = "Failed (%)";
            this.columnFailPercent.FieldName = "columnFailPercent";
            this.columnFailPercent.MinWidth = 75;
            this.columnFailPercent.Name = "columnFailPercent";
            this.columnFailPercent.OptionsColumn.AllowShowHide = false;
            this.columnFailPercent.OptionsFilter.AllowAutoFilter = false;
            this.columnFailPercent.OptionsFilter.AllowFilter = false;
            this.columnFailPercent.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.columnFailPercent.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            this.columnFailPercent.Visible = true;
            this.columnFailPercent.VisibleIndex = 5;
            // 
            // layoutControlGroup19
            // 
            this.layoutControlGroup19.AllowCustomizeChildren = false;
            this.layoutControlGroup19.EnableIndentsWithoutBorders = DefaultBoolean.True;
            this.layoutControlGroup19.GroupBordersVisible = false;
            this.layoutControlGroup19.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem12});
            this.layoutControlGroup19.Name = "Root";
            this.layoutControlGroup19.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup19.Size = new Size(978, 522);
            this.layoutControlGroup19.TextVisible = false;
            // 
            // layoutControlItem12
            // 
            this.layoutControlItem12.Control = this.splitContainerControlJobHistory;
            this.layoutControlItem12.Location = new Point(0, 0);
            this.layoutControlItem12.Name = "layoutControlItem12";
            this.layoutControlItem12.Size = new Size(978, 522);
            this.layoutControlItem12.TextSize = new Size(0, 0);
            this.layoutControlItem12.TextVisible = false;
            // 
            // tabServerLoad
            // 
            this.tabServerLoad.Caption = "Backup history";
            this.tabServerLoad.Controls.Add(this.layoutControl17);
            this.tabServerLoad.Name = "tabServerLoad";
            this.tabServerLoad.Size = new Size(978, 522);
            // 
            // layoutControl17
            // 
            this.layoutControl17.AllowCustomization = false;
            this.layoutControl17.Controls.Add(this.chartServerDatabaseLoad);
            this.layoutControl17.Dock = DockStyle.Fill;
            this.layoutControl17.Location = new Point(0, 0);
            this.layoutControl17.Name = "layoutControl17";
            this.layoutControl17.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(702, 310, 342, 447);
            this.layoutControl17.OptionsView.UseParentAutoScaleFactor = true;
            this.layoutControl17.Root = this.layoutControlGroup18;
            this.layoutControl17.Size = new Size(978, 522);
            this.layoutControl17.TabIndex = 8;
            this.layoutControl17.Text = "layoutControl17";
            // 
            // chartServerDatabaseLoad
            // 
            this.chartServerDatabaseLoad.BorderOptions.Visibility = DevExpress.Utils.DefaultBoolean.False;
            this.chartServerDatabaseLoad.Legend.AlignmentHorizontal = DevExpress.XtraCharts.LegendAlignmentHorizontal.Center;
            this.chartServerDatabaseLoad.Legend.AlignmentVertical = DevExpress.XtraCharts.LegendAlignmentVertical.BottomOutside;
            this.chartServerDatabaseLoad.Legend.Border.Visibility = DevExpress.Utils.DefaultBoolean.False;
            this.chartServerDatabaseLoad.Legend.Direction = DevExpress.XtraCharts.LegendDirection.LeftToRight;
            this.chartServerDatabaseLoad.Legend.Name = "Default Legend";
            this.chartServerDatabaseLoad.Location = new Point(2, 2);
            this.chartServerDatabaseLoad.Name = "chartServerDatabaseLoad";
            this.chartServerDatabaseLoad.SeriesSerializable = new Series[0];
            this.chartServerDatabaseLoad.Size = new Size(974, 518);
            this.chartServerDatabaseLoad.TabIndex = 0;
            // 
            // layoutControlGroup18
            // 
            this.layoutControlGroup18.EnableIndentsWithoutBorders = DefaultBoolean.True;
            this.layoutControlGroup18.GroupBordersVisible = false;
            this.layoutControlGroup18.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem18});
            this.layoutControlGroup18.Name = "Root";
            this.layoutControlGroup18.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup18.Size = new Size(978, 522);
            this.layoutControlGroup18.TextVisible = false;
            // 
            // layoutControlItem18
            // 
            this.layoutControlItem18.Control = this.chartServerDatabaseLoad;
            this.layoutControlItem18.Location = new Point(0, 0);
            this.layoutControlItem18.Name = "layoutControlItem18";
            this.layoutControlItem18.Size = new Size(978, 522);
            this.layoutControlItem18.TextSize = new Size(0, 0);
            this.layoutControlItem18.TextVisible = false;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1});
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Size = new Size(1020, 591);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.tabPane2;
            this.layoutControlItem1.Location = new Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new Size(1000, 571);
            this.layoutControlItem1.TextSize = new Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // lcServerView
            // 
            this.lcServerView.AllowCustomization = false;
            this.lcServerView.Controls.Add(this.tabPane1);
            this.lcServerView.Dock = DockStyle.Fill;
            this.lcServerView.Location = new Point(0, 0);
            this.lcServerView.Name = "lcServerView";
            this.lcServerView.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(1026, 464, 426, 359);
            this.lcServerView.OptionsView.UseParentAutoScaleFactor = true;
            this.lcServerView.Root = this.layoutControlGroup2;
            this.lcServerView.Size = new Size(1020, 591);
            this.lcServerView.TabIndex = 5;
            this.lcServerView.Text = "lcServerView";
            // 
            // tabPane1
            // 
            this.tabPane1.Controls.Add(this.tabNPBackupDiskUsageInMB);
            this.tabPane1.Controls.Add(this.tabNPNumberOfBackupsPerDatabase);
            this.tabPane1.Controls.Add(this.tabNPDurationPerDatabase);
            this.tabPane1.Location = new Point(2, 2);
            this.tabPane1.Name = "tabPane1";
            this.tabPane1.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
            this.tabNPBackupDiskUsageInMB,
            this.tabNPNumberOfBackupsPerDatabase,
            this.tabNPDurationPerDatabase});
            this.tabPane1.RegularSize = new Size(1016, 587);
            this.tabPane1.SelectedPage = this.tabNPBackupDiskUsageInMB;
            this.tabPane1.Size = new Size(1016, 587);
            this.tabPane1.TabIndex = 15;
            this.tabPane1.Text = "tabPaneCharts";
            // 
            // tabNPBackupDiskUsageInMB
            // 
            this.tabNPBackupDiskUsageInMB.Caption = "Backup disk usage (MB)";
            this.tabNPBackupDiskUsageInMB.Controls.Add(this.layoutControl5);
            this.tabNPBackupDiskUsageInMB.Name = "tabNPBackupDiskUsageInMB";
            this.tabNPBackupDiskUsageInMB.Size = new Size(998, 542);
            // 
            // layoutControl5
            // 
            this.layoutControl5.AllowCustomization = false;
            this.layoutControl5.Controls.Add(this.splitContainerControl1);
            this.layoutControl5.Dock = DockStyle.Fill;
            this.layoutControl5.Location = new Point(0, 0);
            this.layoutControl5.Name = "layoutControl5";
            this.layoutControl5.OptionsView.UseParentAutoScaleFactor = true;
            this.layoutControl5.Root = this.layoutControlGroup7;
            this.layoutControl5.Size = new Size(998, 542);
            this.layoutControl5.TabIndex = 15;
            this.layoutControl5.Text = "layoutControl5";
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Horizontal = false;
            this.splitContainerControl1.Location = new Point(2, 2);
            this.splitContainerControl1.Name = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            this.splitContainerControl1.Panel1.Controls.Add(this.gridDiskUsage);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            // 
            // splitContainerControl1.Panel2
            // 
            this.splitContainerControl1.Panel2.Controls.Add(this.chartBarDiskUsage);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new Size(994, 538);
            this.splitContainerControl1.SplitterPosition = 116;
            this.splitContainerControl1.TabIndex = 1;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // gridDiskUsage
            // 
            this.gridDiskUsage.Dock = DockStyle.Fill;
            this.gridDiskUsage.Location = new Point(0, 0);
            this.gridDiskUsage.MainView = this.gridViewDiskUsage;
            this.gridDiskUsage.Name = "gridDiskUsage";
            this.gridDiskUsage.RepositoryItems.AddRange(new RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.gridDiskUsage.Size = new Size(994, 116);
            this.gridDiskUsage.TabIndex = 14;
            this.gridDiskUsage.ViewCollection.AddRange(new BaseView[] {
            this.gridViewDiskUsage});
            // 
            // gridViewDiskUsage
            // 
            this.gridViewDiskUsage.Columns.AddRange(new GridColumn[] {
            this.Database,
            this.Full,
            this.Differential,
            this.TransactionLog,
            this.FullFilesOrFilegroups,
            this.DifferentialFiles,
            this.TotalUsage});
            this.gridViewDiskUsage.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewDiskUsage.GridControl = this.gridDiskUsage;
            this.gridViewDiskUsage.Name = "gridViewDiskUsage";
            this.gridViewDiskUsage.OptionsBehavior.Editable = false;
            this.gridViewDiskUsage.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewDiskUsage.OptionsView.ColumnAutoWidth = false;
            this.gridViewDiskUsage.OptionsView.ShowGroupPanel = false;
            this.gridViewDiskUsage.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewDiskUsage.OptionsView.ShowIndicator = false;
            this.gridViewDiskUsage.CustomDrawCell += new RowCellCustomDrawEventHandler(this.gridViewDiskUsage_CustomDrawCell);
            // 
            // Database
            // 
            this.Database.Caption = "Database";
            this.Database.ColumnEdit = this.repositoryItemTextEdit1;
            this.Database.FieldName = "DatabaseName";
            this.Database.MinWidth = 60;
            this.Database.Name = "Database";
            this.Database.OptionsColumn.AllowShowHide = false;
            this.Database.OptionsFilter.AllowAutoFilter = false;
            this.Database.OptionsFilter.AllowFilter = false;
            this.Database.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.Database.Visible = true;
            this.Database.VisibleIndex = 0;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // Full
            // 
            this.Full.Caption = "Full";
            this.Full.FieldName = "Full";
            this.Full.MinWidth = 75;
            this.Full.Name = "Full";
            this.Full.OptionsColumn.AllowShowHide = false;
            this.Full.OptionsFilter.AllowAutoFilter = false;
            this.Full.OptionsFilter.AllowFilter = false;
            this.Full.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.Full.Visible = true;
            this.Full.VisibleIndex = 1;
            // 
            // Differential
            // 
            this.Differential.Caption = "Differential";
            this.Differential.FieldName = "Differential";
            this.Differential.MinWidth = 75;
            this.Differential.Name = "Differential";
            this.Differential.OptionsColumn.AllowShowHide = false;
            this.Differential.OptionsFilter.AllowAutoFilter = false;
            this.Differential.OptionsFilter.AllowFilter = false;
            this.Differential.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.Differential.Visible = true;
            this.Differential.VisibleIndex = 2;
            // 
            // TransactionLog
            // 
            this.TransactionLog.Caption = "Transaction log";
            this.TransactionLog.FieldName = "TransactionLog";
            this.TransactionLog.MinWidth = 75;
            this.TransactionLog.Name = "TransactionLog";
            this.TransactionLog.OptionsColumn.AllowShowHide = false;
            this.TransactionLog.OptionsFilter.AllowAutoFilter = false;
            this.TransactionLog.OptionsFilter.AllowFilter = false;
            this.TransactionLog.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.TransactionLog.Visible = true;
            this.TransactionLog.VisibleIndex = 3;
            // 
            // FullFilesOrFilegroups
            // 
            this.FullFilesOrFilegroups.Caption = "Files/groups";
            this.FullFilesOrFilegroups.FieldName = "FullFilesOrFilegroups";
            this.FullFilesOrFilegroups.MinWidth = 75;
            this.FullFilesOrFilegroups.Name = "FullFilesOrFilegroups";
            this.FullFilesOrFilegroups.OptionsColumn.AllowShowHide = false;
            this.FullFilesOrFilegroups.OptionsFilter.AllowAutoFilter = false;
            this.FullFilesOrFilegroups.OptionsFilter.AllowFilter = false;
            this.FullFilesOrFilegroups.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.FullFilesOrFilegroups.Visible = true;
            this.FullFilesOrFilegroups.VisibleIndex = 4;
            // 
            // DifferentialFiles
            // 
            this.DifferentialFiles.Caption = "Differential files/groups";
            this.DifferentialFiles.FieldName = "DifferentialFiles";
            this.DifferentialFiles.MinWidth = 75;
            this.DifferentialFiles.Name = "DifferentialFiles";
            this.DifferentialFiles.OptionsColumn.AllowShowHide = false;
            this.DifferentialFiles.OptionsFilter.AllowAutoFilter = false;
            this.DifferentialFiles.OptionsFilter.AllowFilter = false;
            this.DifferentialFiles.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.DifferentialFiles.Visible = true;
            this.DifferentialFiles.VisibleIndex = 5;
            // 
            // TotalUsage
            // 
            this.TotalUsage.Caption = "Total usage";
            this.TotalUsage.FieldName = "TotalUsage";
            this.TotalUsage.MinWidth = 75;
            this.TotalUsage.Name = "TotalUsage";
            this.TotalUsage.OptionsColumn.AllowShowHide = false;
            this.TotalUsage.OptionsFilter.AllowAutoFilter = false;
            this.TotalUsage.OptionsFilter.AllowFilter = false;
            this.TotalUsage.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.TotalUsage.Visible = true;
            this.TotalUsage.VisibleIndex = 6;
            // 
            // chartBarDiskUsage
            // 
            this.chartBarDiskUsage.BorderOptions.Visibility = DevExpress.Utils.DefaultBoolean.False;
            xyDiagram3.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram3.AxisY.GridLines.Visible = false;
            xyDiagram3.AxisY.VisibleInPanesSerializable = "-1";
            xyDiagram3.Margins.Bottom = 0;
            xyDiagram3.Margins.Left = 0;
            xyDiagram3.Margins.Right = 0;
            xyDiagram3.Margins.Top = 0;
            this.chartBarDiskUsage.Diagram = xyDiagram3;
            this.chartBarDiskUsage.Dock = DockStyle.Fill;
            this.chartBarDiskUsage.Legend.AlignmentHorizontal = DevExpress.XtraCharts.LegendAlignmentHorizontal.Center;
            this.chartBarDiskUsage.Legend.AlignmentVertical = DevExpress.XtraCharts.LegendAlignmentVertical.BottomOutside;
            this.chartBarDiskUsage.Legend.Border.Visibility = DevExpress.Utils.DefaultBoolean.False;
            this.chartBarDiskUsage.Legend.Direction = DevExpress.XtraCharts.LegendDirection.LeftToRight;
            this.chartBarDiskUsage.Legend.Name = "Default Legend";
            this.chartBarDiskUsage.Legend.Visibility = DevExpress.Utils.DefaultBoolean.True;
            this.chartBarDiskUsage.Location = new Point(0, 0);
            this.chartBarDiskUsage.Name = "chartBarDiskUsage";
            this.chartBarDiskUsage.Padding.Bottom = 0;
            this.chartBarDiskUsage.Padding.Left = 0;
            this.chartBarDiskUsage.Padding.Right = 0;
            this.chartBarDiskUsage.Padding.Top = 0;
            stackedBarSeriesLabel1.ResolveOverlappingMode = DevExpress.XtraCharts.ResolveOverlappingMode.Default;
            fullSeries1.Label = stackedBarSeriesLabel1;
            fullSeries1.Name = "Series 1";
            this.chartBarDiskUsage.SeriesSerializable = new Series[] {
        fullSeries1};
            this.chartBarDiskUsage.Size = new Size(994, 417);
            this.chartBarDiskUsage.TabIndex = 0;
            // 
            // layoutControlGroup7
            // 
            this.layoutControlGroup7.AllowCustomizeChildren = false;
            this.layoutControlGroup7.EnableIndentsWithoutBorders = DefaultBoolean.True;
            this.layoutControlGroup7.GroupBordersVisible = false;
            this.layoutControlGroup7.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem3});
            this.layoutControlGroup7.Name = "layoutControlGroup7";
            this.layoutControlGroup7.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup7.Size = new Size(998, 542);
            this.layoutControlGroup7.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.splitContainerControl1;
            this.layoutControlItem3.Location = new Point(0, 0);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new Size(998, 542);
            this.layoutControlItem3.TextSize = new Size(0, 0);
            this.layoutControlItem3.TextVisible = false;
            // 
            // tabNPNumberOfBackupsPerDatabase
            // 
            this.tabNPNumberOfBackupsPerDatabase.Caption = "Backups per database";
            this.tabNPNumberOfBackupsPerDatabase.Controls.Add(this.layoutControl1);
            this.tabNPNumberOfBackupsPerDatabase.Name = "tabNPNumberOfBackupsPerDatabase";
            this.tabNPNumberOfBackupsPerDatabase.Size = new Size(998, 543);
            // 
            // layoutControl1
            // 
            this.layoutControl1.AllowCustomization = false;
            this.layoutControl1.Controls.Add(this.splitContainerControl2);
            this.layoutControl1.Dock = DockStyle.Fill;
            this.layoutControl1.Location = new Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsView.UseParentAutoScaleFactor = true;
            this.layoutControl1.Root = this.layoutControlGroup3;
            this.layoutControl1.Size = new Size(998, 543);
            this.layoutControl1.TabIndex = 15;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // splitContainerControl2
            // 
            this.splitContainerControl2.Horizontal = false;
            this.splitContainerControl2.Location = new Point(2, 2);
            this.splitContainerControl2.Name = "splitContainerControl2";
            // 
            // splitContainerControl2.Panel1
            // 
            this.splitContainerControl2.Panel1.Controls.Add(this.gridNumberOfBackups);
            this.splitContainerControl2.Panel1.Text = "Panel1";
            // 
            // splitContainerControl2.Panel2
            // 
            this.splitContainerControl2.Panel2.Controls.Add(this.chartBarNumberOfBackups);
            this.splitContainerControl2.Panel2.Text = "Panel2";
            this.splitContainerControl2.Size = new Size(994, 539);
            this.splitContainerControl2.SplitterPosition = 150;
            this.splitContainerControl2.TabIndex = 1;
            this.splitContainerControl2.Text = "splitContainerControl2";
            // 
            // gridNumberOfBackups
            // 
            this.gridNumberOfBackups.Dock = DockStyle.Fill;
            this.gridNumberOfBackups.Location = new Point(0, 0);
            this.gridNumberOfBackups.MainView = this.gridViewNumberOfBackups;
            this.gridNumberOfBackups.Name = "gridNumberOfBackups";
            this.gridNumberOfBackups.RepositoryItems.AddRange(new RepositoryItem[] {
            this.repositoryItemTextEdit2});
            this.gridNumberOfBackups.Size = new Size(994, 150);
            this.gridNumberOfBackups.TabIndex = 14;
            this.gridNumberOfBackups.ViewCollection.AddRange(new BaseView[] {
            this.gridViewNumberOfBackups});
            // 
            // gridViewNumberOfBackups
            // 
            this.gridViewNumberOfBackups.Columns.AddRange(new GridColumn[] {
            this.DatabaseName,
            this.FullNumberOfBackups,
            this.DifferentialNumberOfBackups,
            this.TransactionLogNumberOfBackups,
            this.FullFilesOrFilegroupsNumberOfBackups,
            this.DifferentialFilesNumberOfBackups,
            this.TotalCountNumberOfBackups});
            this.gridViewNumberOfBackups.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewNumberOfBackups.GridControl = this.gridNumberOfBackups;
            this.gridViewNumberOfBackups.Name = "gridViewNumberOfBackups";
            this.gridViewNumberOfBackups.OptionsBehavior.Editable = false;
            this.gridViewNumberOfBackups.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewNumberOfBackups.OptionsView.ColumnAutoWidth = false;
            this.gridViewNumberOfBackups.OptionsView.ShowGroupPanel = false;
            this.gridViewNumberOfBackups.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewNumberOfBackups.OptionsView.ShowIndicator = false;
            this.gridViewNumberOfBackups.CustomDrawCell += new RowCellCustomDrawEventHandler(this.gridViewNumberOfBackups_CustomDrawCell);
            // 
            // DatabaseName
            // 
            this.DatabaseName.Caption = "Database";
            this.DatabaseName.ColumnEdit = this.repositoryItemTextEdit2;
            this.DatabaseName.FieldName = "DatabaseName";
            this.DatabaseName.MinWidth = 60;
            this.DatabaseName.Name = "DatabaseName";
            this.DatabaseName.OptionsColumn.AllowShowHide = false;
            this.DatabaseName.OptionsFilter.AllowAutoFilter = false;
            this.DatabaseName.OptionsFilter.AllowFilter = false;
            this.DatabaseName.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.DatabaseName.Visible = true;
            this.DatabaseName.VisibleIndex = 0;
            // 
            // repositoryItemTextEdit2
            // 
            this.repositoryItemTextEdit2.AutoHeight = false;
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // FullNumberOfBackups
            // 
            this.FullNumberOfBackups.Caption = "Full";
            this.FullNumberOfBackups.FieldName = "Full";
            this.FullNumberOfBackups.MinWidth = 75;
            this.FullNumberOfBackups.Name = "FullNumberOfBackups";
            this.FullNumberOfBackups.OptionsColumn.AllowShowHide = false;
            this.FullNumberOfBackups.OptionsFilter.AllowAutoFilter = false;
            this.FullNumberOfBackups.OptionsFilter.AllowFilter = false;
            this.FullNumberOfBackups.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.FullNumberOfBackups.Visible = true;
            this.FullNumberOfBackups.VisibleIndex = 1;
            // 
            // DifferentialNumberOfBackups
            // 
            this.DifferentialNumberOfBackups.Caption = "Differential";
            this.DifferentialNumberOfBackups.FieldName = "Differential";
            this.DifferentialNumberOfBackups.MinWidth = 75;
            this.DifferentialNumberOfBackups.Name = "DifferentialNumberOfBackups";
            this.DifferentialNumberOfBackups.OptionsColumn.AllowShowHide = false;
            this.DifferentialNumberOfBackups.OptionsFilter.AllowAutoFilter = false;
            this.DifferentialNumberOfBackups.OptionsFilter.AllowFilter = false;
            this.DifferentialNumberOfBackups.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.DifferentialNumberOfBackups.Visible = true;
            this.DifferentialNumberOfBackups.VisibleIndex = 2;
            // 
            // TransactionLogNumberOfBackups
            // 
            this.TransactionLogNumberOfBackups.Caption = "Transaction log";
            this.TransactionLogNumberOfBackups.FieldName = "TransactionLog";
            this.TransactionLogNumberOfBackups.MinWidth = 75;
            this.TransactionLogNumberOfBackups.Name = "TransactionLogNumberOfBackups";
            this.TransactionLogNumberOfBackups.OptionsColumn.AllowShowHide = false;
            this.TransactionLogNumberOfBackups.OptionsFilter.AllowAutoFilter = false;
            this.TransactionLogNumberOfBackups.OptionsFilter.AllowFilter = false;
            this.TransactionLogNumberOfBackups.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.TransactionLogNumberOfBackups.Visible = true;
            this.TransactionLogNumberOfBackups.VisibleIndex = 3;
            // 
            // FullFilesOrFilegroupsNumberOfBackups
            // 
            this.FullFilesOrFilegroupsNumberOfBackups.Caption = "Files/groups";
            this.FullFilesOrFilegroupsNumberOfBackups.FieldName = "FullFilesOrFilegroups";
            this.FullFilesOrFilegroupsNumberOfBackups.MinWidth = 75;
            this.FullFilesOrFilegroupsNumberOfBackups.Name = "FullFilesOrFilegroupsNumberOfBackups";
            this.FullFilesOrFilegroupsNumberOfBackups.OptionsColumn.AllowShowHide = false;
            this.FullFilesOrFilegroupsNumberOfBackups.OptionsFilter.AllowAutoFilter = false;
            this.FullFilesOrFilegroupsNumberOfBackups.OptionsFilter.AllowFilter = false;
            this.FullFilesOrFilegroupsNumberOfBackups.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.FullFilesOrFilegroupsNumberOfBackups.Visible = true;
            this.FullFilesOrFilegroupsNumberOfBackups.VisibleIndex = 4;
            // 
            // DifferentialFilesNumberOfBackups
            // 
            this.DifferentialFilesNumberOfBackups.Caption = "Differential files/groups";
            this.DifferentialFilesNumberOfBackups.FieldName = "DifferentialFiles";
            this.DifferentialFilesNumberOfBackups.MinWidth = 75;
            this.DifferentialFilesNumberOfBackups.Name = "DifferentialFilesNumberOfBackups";
            this.DifferentialFilesNumberOfBackups.OptionsColumn.AllowShowHide = false;
            this.DifferentialFilesNumberOfBackups.OptionsFilter.AllowAutoFilter = false;
            this.DifferentialFilesNumberOfBackups.OptionsFilter.AllowFilter = false;
            this.DifferentialFilesNumberOfBackups.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.DifferentialFilesNumberOfBackups.Visible = true;
            this.DifferentialFilesNumberOfBackups.VisibleIndex = 5;
            // 
            // TotalCountNumberOfBackups
            // 
            this.TotalCountNumberOfBackups.Caption = "Total count";
            this.TotalCountNumberOfBackups.FieldName = "TotalCount";
            this.TotalCountNumberOfBackups.MinWidth = 75;
            this.TotalCountNumberOfBackups.Name = "TotalCountNumberOfBackups";
            this.TotalCountNumberOfBackups.OptionsColumn.AllowShowHide = false;
            this.TotalCountNumberOfBackups.OptionsFilter.AllowAutoFilter = false;
            this.TotalCountNumberOfBackups.OptionsFilter.AllowFilter = false;
            this.TotalCountNumberOfBackups.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.TotalCountNumberOfBackups.Visible = true;
            this.TotalCountNumberOfBackups.VisibleIndex = 6;
            // 
            // chartBarNumberOfBackups
            // 
            this.chartBarNumberOfBackups.BorderOptions.Visibility = DevExpress.Utils.DefaultBoolean.False;
            xyDiagram4.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram4.AxisY.GridLines.Visible = false;
            xyDiagram4.AxisY.VisibleInPanesSerializable = "-1";
            xyDiagram4.Margins.Bottom = 0;
            xyDiagram4.Margins.Left = 0;
            xyDiagram4.Margins.Right = 0;
            xyDiagram4.Margins.Top = 0;
            this.chartBarNumberOfBackups.Diagram = xyDiagram4;
            this.chartBarNumberOfBackups.Dock = DockStyle.Fill;
            this.chartBarNumberOfBackups.Legend.AlignmentHorizontal = DevExpress.XtraCharts.LegendAlignmentHorizontal.Center;
            this.chartBarNumberOfBackups.Legend.AlignmentVertical = DevExpress.XtraCharts.LegendAlignmentVertical.BottomOutside;
            this.chartBarNumberOfBackups.Legend.Border.Visibility = DevExpress.Utils.DefaultBoolean.False;
            this.chartBarNumberOfBackups.Legend.Direction = DevExpress.XtraCharts.LegendDirection.LeftToRight;
            this.chartBarNumberOfBackups.Legend.Name = "Default Legend";
            this.chartBarNumberOfBackups.Legend.Padding.Bottom = 0;
            this.chartBarNumberOfBackups.Legend.Padding.Left = 0;
            this.chartBarNumberOfBackups.Legend.Padding.Right = 0;
            this.chartBarNumberOfBackups.Legend.Padding.Top = 0;
            this.chartBarNumberOfBackups.Legend.Visibility = DevExpress.Utils.DefaultBoolean.True;
            this.chartBarNumberOfBackups.Location = new Point(0, 0);
            this.chartBarNumberOfBackups.Name = "chartBarNumberOfBackups";
            this.chartBarNumberOfBackups.Padding.Bottom = 0;
            this.chartBarNumberOfBackups.Padding.Left = 0;
            this.chartBarNumberOfBackups.Padding.Right = 0;
            this.chartBarNumberOfBackups.Padding.Top = 0;
            full.Name = "Series 1";
            full.View = stackedBarSeriesView6;
            this.chartBarNumberOfBackups.SeriesSerializable = new Series[] {
        full};
            this.chartBarNumberOfBackups.Size = new Size(994, 384);
            this.chartBarNumberOfBackups.TabIndex = 7;
            // 
            // layoutControlGroup3
            // 
            this.layoutControlGroup3.AllowCustomizeChildren = false;
            this.layoutControlGroup3.EnableIndentsWithoutBorders = DefaultBoolean.True;
            this.layoutControlGroup3.GroupBordersVisible = false;
            this.layoutControlGroup3.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem4});
            this.layoutControlGroup3.Name = "layoutControlGroup3";
            this.layoutControlGroup3.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup3.Size = new Size(998, 543);
            this.layoutControlGroup3.TextVisible = false;
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.splitContainerControl2;
            this.layoutControlItem4.Location = new Point(0, 0);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new Size(998, 543);
            this.layoutControlItem4.TextSize = new Size(0, 0);
            this.layoutControlItem4.TextVisible = false;
            // 
            // tabNPDurationPerDatabase
            // 
            this.tabNPDurationPerDatabase.Caption = "Duration per database";
            this.tabNPDurationPerDatabase.Controls.Add(this.layoutControl2);
            this.tabNPDurationPerDatabase.Name = "tabNPDurationPerDatabase";
            this.tabNPDurationPerDatabase.Size = new Size(998, 542);
            // 
            // layoutControl2
            // 
            this.layoutControl2.AllowCustomization = false;
            this.layoutControl2.Controls.Add(this.splitContainerControl3);
            this.layoutControl2.Dock = DockStyle.Fill;
            this.layoutControl2.Location = new Point(0, 0);
            this.layoutControl2.Name = "layoutControl2";
            this.layoutControl2.OptionsView.UseParentAutoScaleFactor = true;
            this.layoutControl2.Root = this.layoutControlGroup4;
            this.layoutControl2.Size = new Size(998, 542);
            this.layoutControl2.TabIndex = 16;
            this.layoutControl2.Text = "layoutControl2";
            // 
            // splitContainerControl3
            // 
            this.splitContainerControl3.Horizontal = false;
            this.splitContainerControl3.Location = new Point(2, 2);
            this.splitContainerControl3.Name = "splitContainerControl3";
            // 
            // splitContainerControl3.Panel1
            // 
            this.splitContainerControl3.Panel1.Controls.Add(this.gridDurationPerDatabase);
            this.splitContainerControl3.Panel1.Text = "Panel1";
            // 
            // splitContainerControl3.Panel2
            // 
            this.splitContainerControl3.Panel2.Controls.Add(this.chartBarDurationPerDatabase);
            this.splitContainerControl3.Panel2.Text = "Panel2";
            this.splitContainerControl3.Size = new Size(994, 538);
            this.splitContainerControl3.SplitterPosition = 150;
            this.splitContainerControl3.TabIndex = 1;
            this.splitContainerControl3.Text = "splitContainerControl3";
            // 
            // gridDurationPerDatabase
            // 
            this.gridDurationPerDatabase.Dock = DockStyle.Fill;
            this.gridDurationPerDatabase.Location = new Point(0, 0);
            this.gridDurationPerDatabase.MainView = this.gridViewDurationPerDatabase;
            this.gridDurationPerDatabase.Name = "gridDurationPerDatabase";
            this.gridDurationPerDatabase.RepositoryItems.AddRange(new RepositoryItem[] {
            this.repositoryItemTextEdit3});
            this.gridDurationPerDatabase.Size = new Size(994, 150);
            this.gridDurationPerDatabase.TabIndex = 14;
            this.gridDurationPerDatabase.ViewCollection.AddRange(new BaseView[] {
            this.gridViewDurationPerDatabase});
            // 
            // gridViewDurationPerDatabase
            // 
            this.gridViewDurationPerDatabase.Columns.AddRange(new GridColumn[] {
            this.DatabaseNameDurationPerDatabase,
            this.FullDurationPerDatabase,
            this.DifferentialDurationPerDatabase,
            this.TransactionLogDurationPerDatabase,
            this.FullFilesOrFilegroupsDurationPerDatabase,
            this.DifferentialFilesDurationPerDatabase,
            this.TotalDurationPerDatabase});
            this.gridViewDurationPerDatabase.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewDurationPerDatabase.GridControl = this.gridDurationPerDatabase;
            this.gridViewDurationPerDatabase.Name = "gridViewDurationPerDatabase";
            this.gridViewDurationPerDatabase.OptionsBehavior.Editable = false;
            this.gridViewDurationPerDatabase.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewDurationPerDatabase.OptionsView.ColumnAutoWidth = false;
            this.gridViewDurationPerDatabase.OptionsView.ShowGroupPanel = false;
            this.gridViewDurationPerDatabase.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewDurationPerDatabase.OptionsView.ShowIndicator = false;
            this.gridViewDurationPerDatabase.CustomDrawCell += new RowCellCustomDrawEventHandler(this.gridViewDurationPerDatabase_CustomDrawCell);
            // 
            // DatabaseNameDurationPerDatabase
            // 
            this.DatabaseNameDurationPerDatabase.Caption = "Database";
            this.DatabaseNameDurationPerDatabase.ColumnEdit = this.repositoryItemTextEdit3;
            this.DatabaseNameDurationPerDatabase.FieldName = "DatabaseName";
            this.DatabaseNameDurationPerDatabase.MinWidth = 60;
            this.DatabaseNameDurationPerDatabase.Name = "DatabaseNameDurationPerDatabase";
            this.DatabaseNameDurationPerDatabase.OptionsColumn.AllowShowHide = false;
            this.DatabaseNameDurationPerDatabase.OptionsFilter.AllowAutoFilter = false;
            this.DatabaseNameDurationPerDatabase.OptionsFilter.AllowFilter = false;
            this.DatabaseNameDurationPerDatabase.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.DatabaseNameDurationPerDatabase.Visible = true;
            this.DatabaseNameDurationPerDatabase.VisibleIndex = 0;
            // 
            // repositoryItemTextEdit3
            // 
            this.repositoryItemTextEdit3.AutoHeight = false;
            this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
            // 
            // FullDurationPerDatabase
            // 
            this.FullDurationPerDatabase.Caption = "Full";
            this.FullDurationPerDatabase.FieldName = "Full";
            this.FullDurationPerDatabase.MinWidth = 75;
            this.FullDurationPerDatabase.Name = "FullDurationPerDatabase";
            this.FullDurationPerDatabase.OptionsColumn.AllowShowHide = false;
            this.FullDurationPerDatabase.OptionsFilter.AllowAutoFilter = false;
            this.FullDurationPerDatabase.OptionsFilter.AllowFilter = false;
            this.FullDurationPerDatabase.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.FullDurationPerDatabase.Visible = true;
            this.FullDurationPerDatabase.VisibleIndex = 1;
            // 
            // DifferentialDurationPerDatabase
            // 
            this.DifferentialDurationPerDatabase.Caption = "Differential";
            this.DifferentialDurationPerDatabase.FieldName = "Differential";
            this.DifferentialDurationPerDatabase.MinWidth = 75;
            this.DifferentialDurationPerDatabase.Name = "DifferentialDurationPerDatabase";
            this.DifferentialDurationPerDatabase.OptionsColumn.AllowShowHide = false;
            this.DifferentialDurationPerDatabase.OptionsFilter.AllowAutoFilter = false;
            this.DifferentialDurationPerDatabase.OptionsFilter.AllowFilter = false;
            this.DifferentialDurationPerDatabase.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.DifferentialDurationPerDatabase.Visible = true;
            this.DifferentialDurationPerDatabase.VisibleIndex = 2;
            // 
            // TransactionLogDurationPerDatabase
            // 
            this.TransactionLogDurationPerDatabase.Caption = "Transaction log";
            this.TransactionLogDurationPerDatabase.FieldName = "TransactionLog";
            this.TransactionLogDurationPerDatabase.MinWidth = 75;
            this.TransactionLogDurationPerDatabase.Name = "TransactionLogDurationPerDatabase";
            this.TransactionLogDurationPerDatabase.OptionsColumn.AllowShowHide = false;
            this.TransactionLogDurationPerDatabase.OptionsFilter.AllowAutoFilter = false;
            this.TransactionLogDurationPerDatabase.OptionsFilter.AllowFilter = false;
            this.TransactionLogDurationPerDatabase.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.TransactionLogDurationPerDatabase.Visible = true;
            this.TransactionLogDurationPerDatabase.VisibleIndex = 3;
            // 
            // FullFilesOrFilegroupsDurationPerDatabase
            // 
            this.FullFilesOrFilegroupsDurationPerDatabase.Caption = "Files/groups";
            this.FullFilesOrFilegroupsDurationPerDatabase.FieldName = "FullFilesOrFilegroups";
            this.FullFilesOrFilegroupsDurationPerDatabase.MinWidth = 75;
            this.FullFilesOrFilegroupsDurationPerDatabase.Name = "FullFilesOrFilegroupsDurationPerDatabase";
            this.FullFilesOrFilegroupsDurationPerDatabase.OptionsColumn.AllowShowHide = false;
            this.FullFilesOrFilegroupsDurationPerDatabase.OptionsFilter.AllowAutoFilter = false;
            this.FullFilesOrFilegroupsDurationPerDatabase.OptionsFilter.AllowFilter = false;
            this.FullFilesOrFilegroupsDurationPerDatabase.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.FullFilesOrFilegroupsDurationPerDatabase.Visible = true;
            this.FullFilesOrFilegroupsDurationPerDatabase.VisibleIndex = 4;
            // 
            // DifferentialFilesDurationPerDatabase
            // 
            this.DifferentialFilesDurationPerDatabase.Caption = "Differential files/groups";
            this.DifferentialFilesDurationPerDatabase.FieldName = "DifferentialFiles";
            this.DifferentialFilesDurationPerDatabase.MinWidth = 75;
            this.DifferentialFilesDurationPerDatabase.Name = "DifferentialFilesDurationPerDatabase";
            this.DifferentialFilesDurationPerDatabase.OptionsColumn.AllowShowHide = false;
            this.DifferentialFilesDurationPerDatabase.OptionsFilter.AllowAutoFilter = false;
            this.DifferentialFilesDurationPerDatabase.OptionsFilter.AllowFilter = false;
            this.DifferentialFilesDurationPerDatabase.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.DifferentialFilesDurationPerDatabase.Visible = true;
            this.DifferentialFilesDurationPerDatabase.VisibleIndex = 5;
            // 
            // TotalDurationPerDatabase
            // 
            this.TotalDurationPerDatabase.Caption = "Total duration";
            this.TotalDurationPerDatabase.FieldName = "TotalDuration";
            this.TotalDurationPerDatabase.MinWidth = 75;
            this.TotalDurationPerDatabase.Name = "TotalDurationPerDatabase";
            this.TotalDurationPerDatabase.OptionsColumn.AllowShowHide = false;
            this.TotalDurationPerDatabase.OptionsFilter.AllowAutoFilter = false;
            this.TotalDurationPerDatabase.OptionsFilter.AllowFilter = false;
            this.TotalDurationPerDatabase.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.TotalDurationPerDatabase.Visible = true;
            this.TotalDurationPerDatabase.VisibleIndex = 6;
            // 
            // chartBarDurationPerDatabase
            // 
            this.chartBarDurationPerDatabase.BorderOptions.Visibility = DevExpress.Utils.DefaultBoolean.False;
            xyDiagram2.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram2.AxisY.GridLines.Visible = false;
            xyDiagram2.AxisY.VisibleInPanesSerializable = "-1";
            xyDiagram2.Margins.Bottom = 0;
            xyDiagram2.Margins.Left = 0;
            xyDiagram2.Margins.Right = 0;
            xyDiagram2.Margins.Top = 0;
            this.chartBarDurationPerDatabase.Diagram = xyDiagram2;
            this.chartBarDurationPerDatabase.Dock = DockStyle.Fill;
            this.chartBarDurationPerDatabase.Legend.AlignmentHorizontal = DevExpress.XtraCharts.LegendAlignmentHorizontal.Center;
            this.chartBarDurationPerDatabase.Legend.AlignmentVertical = DevExpress.XtraCharts.LegendAlignmentVertical.BottomOutside;
            this.chartBarDurationPerDatabase.Legend.Border.Visibility = DevExpress.Utils.DefaultBoolean.False;
            this.chartBarDurationPerDatabase.Legend.Direction = DevExpress.XtraCharts.LegendDirection.LeftToRight;
            this.chartBarDurationPerDatabase.Legend.Name = "Default Legend";
            this.chartBarDurationPerDatabase.Legend.Padding.Bottom = 0;
            this.chartBarDurationPerDatabase.Legend.Padding.Left = 0;
            this.chartBarDurationPerDatabase.Legend.Padding.Right = 0;
            this.chartBarDurationPerDatabase.Legend.Padding.Top = 0;
            this.chartBarDurationPerDatabase.Location = new Point(0, 0);
            this.chartBarDurationPerDatabase.Name = "chartBarDurationPerDatabase";
            this.chartBarDurationPerDatabase.Padding.Bottom = 0;
            this.chartBarDurationPerDatabase.Padding.Left = 0;
            this.chartBarDurationPerDatabase.Padding.Right = 0;
            this.chartBarDurationPerDatabase.Padding.Top = 0;
            fullSeries.Name = "Series 1";
            fullSeries.View = stackedBarSeriesView11;
            this.chartBarDurationPerDatabase.SeriesSerializable = new Series[] {
        fullSeries};
            this.chartBarDurationPerDatabase.Size = new Size(994, 383);
            this.chartBarDurationPerDatabase.TabIndex = 15;
            // 
            // layoutControlGroup4
            // 
            this.layoutControlGroup4.AllowCustomizeChildren = false;
            this.layoutControlGroup4.EnableIndentsWithoutBorders = DefaultBoolean.True;
            this.layoutControlGroup4.GroupBordersVisible = false;
            this.layoutControlGroup4.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem5});
            this.layoutControlGroup4.Name = "layoutControlGroup4";
            this.layoutControlGroup4.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup4.Size = new Size(998, 542);
            this.layoutControlGroup4.TextVisible = false;
            // 
            // layoutControlItem5
            // 
            this.layoutControlItem5.Control = this.splitContainerControl3;
            this.layoutControlItem5.Location = new Point(0, 0);
            this.layoutControlItem5.Name = "layoutControlItem5";
            this.layoutControlItem5.Size = new Size(998, 542);
            this.layoutControlItem5.TextSize = new Size(0, 0);
            this.layoutControlItem5.TextVisible = false;
            // 
            // layoutControlGroup2
            // 
            this.layoutControlGroup2.AllowCustomizeChildren = false;
            this.layoutControlGroup2.EnableIndentsWithoutBorders = DefaultBoolean.True;
            this.layoutControlGroup2.GroupBordersVisible = false;
            this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem9});
            this.layoutControlGroup2.Name = "Root";
            this.layoutControlGroup2.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup2.Size = new Size(1020, 591);
            this.layoutControlGroup2.TextVisible = false;
            // 
            // layoutControlItem9
            // 
            this.layoutControlItem9.Control = this.tabPane1;
            this.layoutControlItem9.Location = new Point(0, 0);
            this.layoutControlItem9.Name = "layoutControlItem9";
            this.layoutControlItem9.Size = new Size(1020, 591);
            this.layoutControlItem9.TextSize = new Size(0, 0);
            this.layoutControlItem9.TextVisible = false;
            // 
            // layoutControlItem15
            // 
            this.layoutControlItem15.Location = new Point(0, 0);
            this.layoutControlItem15.Name = "layoutControlItem15";
            this.layoutControlItem15.Size = new Size(0, 0);
            this.layoutControlItem15.TextSize = new Size(50, 20);
            // 
            // Statistic
            // 
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lcDatabaseView);
            this.Controls.Add(this.lcServerView);
            this.Name = "Statistic";
            this.Size = new Size(1020, 591);

            ((ISupportInitialize)pieSeriesView4).EndInit();
            ((ISupportInitialize)series9).EndInit();
            ((ISupportInitialize)this.chartURL).EndInit();
            ((ISupportInitialize)xyDiagram1).EndInit();
            ((ISupportInitialize)series3).EndInit();
            ((ISupportInitialize)this.chartJobs).EndInit();
            ((ISupportInitialize)this.lcDatabaseView).EndInit();
            this.lcDatabaseView.ResumeLayout(false);
            ((ISupportInitialize)this.tabPane2).EndInit();
            this.tabPane2.ResumeLayout(false);
            this.tabBasicCharts.ResumeLayout(false);
            ((ISupportInitialize)this.layoutControl4).EndInit();
            this.layoutControl4.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainerControlBasicCharts).EndInit();
            this.splitContainerControlBasicCharts.ResumeLayout(false);
            ((ISupportInitialize)this.gridBasicCharts).EndInit();
            ((ISupportInitialize)this.gridViewBasicCharts).EndInit();
            ((ISupportInitialize)this.repositoryItemTextEdit4).EndInit();
            ((ISupportInitialize)this.chartCompareSize).EndInit();
            ((ISupportInitialize)this.layoutControlGroup6).EndInit();
            ((ISupportInitialize)this.layoutControlItem2).EndInit();
            this.tabPendingJobs.ResumeLayout(false);
            ((ISupportInitialize)this.layoutControl18).EndInit();
            this.layoutControl18.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainerControlJobHistory).EndInit();
            this.splitContainerControlJobHistory.ResumeLayout(false);
            ((ISupportInitialize)this.chartJobSuccess).EndInit();
            ((ISupportInitialize)this.gridJobs).EndInit();
            ((ISupportInitialize)this.gridViewJobs).EndInit();
            ((ISupportInitialize)this.repositoryItemTextEdit5).EndInit();
            ((ISupportInitialize)this.layoutControlGroup19).EndInit();
            ((ISupportInitialize)this.layoutControlItem12).EndInit();
            this.tabServerLoad.ResumeLayout(false);
            ((ISupportInitialize)this.layoutControl17).EndInit();
            this.layoutControl17.ResumeLayout(false);
            ((ISupportInitialize)this.chartServerDatabaseLoad).EndInit();
            ((ISupportInitialize)this.layoutControlGroup18).EndInit();
            ((ISupportInitialize)this.layoutControlItem18).EndInit();
            ((ISupportInitialize)this.layoutControlGroup1).EndInit();
            ((ISupportInitialize)this.layoutControlItem1).EndInit();
            ((ISupportInitialize)this.lcServerView).EndInit();
            this.lcServerView.ResumeLayout(false);
            ((ISupportInitialize)this.tabPane1).EndInit();
            this.tabPane1.ResumeLayout(false);
            this.tabNPBackupDiskUsageInMB.ResumeLayout(false);
            ((ISupportInitialize)this.layoutControl5).EndInit();
            this.layoutControl5.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainerControl1).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((ISupportInitialize)this.gridDiskUsage).EndInit();
            ((ISupportInitialize)this.gridViewDiskUsage).EndInit();
            ((ISupportInitialize)this.repositoryItemTextEdit1).EndInit();
            ((ISupportInitialize)xyDiagram3).EndInit();
            ((ISupportInitialize)stackedBarSeriesLabel1).EndInit();
            ((ISupportInitialize)fullSeries1).EndInit();
            ((ISupportInitialize)this.chartBarDiskUsage).EndInit();
            ((ISupportInitialize)this.layoutControlGroup7).EndInit();
            ((ISupportInitialize)this.layoutControlItem3).EndInit();
            this.tabNPNumberOfBackupsPerDatabase.ResumeLayout(false);
            ((ISupportInitialize)this.layoutControl1).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainerControl2).EndInit();
            this.splitContainerControl2.ResumeLayout(false);
            ((ISupportInitialize)this.gridNumberOfBackups).EndInit();
            ((ISupportInitialize)this.gridViewNumberOfBackups).EndInit();
            ((ISupportInitialize)this.repositoryItemTextEdit2).EndInit();
            ((ISupportInitialize)xyDiagram4).EndInit();
            ((ISupportInitialize)stackedBarSeriesView6).EndInit();
            ((ISupportInitialize)full).EndInit();
            ((ISupportInitialize)this.chartBarNumberOfBackups).EndInit();
            ((ISupportInitialize)this.layoutControlGroup3).EndInit();
            ((ISupportInitialize)this.layoutControlItem4).EndInit();
            this.tabNPDurationPerDatabase.ResumeLayout(false);
            ((ISupportInitialize)this.layoutControl2).EndInit();
            this.layoutControl2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainerControl3).EndInit();
            this.splitContainerControl3.ResumeLayout(false);
            ((ISupportInitialize)this.gridDurationPerDatabase).EndInit();
            ((ISupportInitialize)this.gridViewDurationPerDatabase).EndInit();
            ((ISupportInitialize)this.repositoryItemTextEdit3).EndInit();
            ((ISupportInitialize)xyDiagram2).EndInit();
            ((ISupportInitialize)stackedBarSeriesView11).EndInit();
            ((ISupportInitialize)fullSeries).EndInit();
            ((ISupportInitialize)this.chartBarDurationPerDatabase).EndInit();
            ((ISupportInitialize)this.layoutControlGroup4).EndInit();
            ((ISupportInitialize)this.layoutControlItem5).EndInit();
            ((ISupportInitialize)this.layoutControlGroup2).EndInit();
            ((ISupportInitialize)this.layoutControlItem9).EndInit();
            ((ISupportInitialize)this.layoutControlItem15).EndInit();
            base.ResumeLayout(false);
        }
    }
}
