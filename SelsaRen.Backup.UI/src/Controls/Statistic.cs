/*
 * Shows backup statistics for a selected database in DevExpress charts and grids. It draws pie
 * charts, bar charts and message-only placeholder charts from in-memory lists of backup records
 * and alert records. Those lists, mainly m_history and a_history, are read by DiskToAzureRatio,
 * JobsRatio and CompareCompressedNormal, which bind them to chart series. Clear empties most of
 * them and refreshes the charts, so bound views redraw from the emptied lists. PieChartLook and
 * EmptyChart hold the shared drawing rules and switch to a message-only chart when a list is
 * empty. Title and legend colors follow the Dark skin setting, and titles are recolored whenever
 * the global look-and-feel style changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared.Info;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Reports;
using SelsaRen.Common.UI;
using SelsaRen.Backup.UI.Reports.Models;

namespace SelsaRen.Backup.UI.Controls
{
	public partial class Statistic : XtraUserControl
	{
		private object m_selectedNode;
		// Used to collect the names of the databases
		private List<string> databaseNames = new List<string>();
		string DBName = "";
		System.DateTime? RangeStart;
		System.DateTime? RangeEnd;
		int GridHandlerBasic;
		int GridHandlerJob;
		int firstLoadBasic, firstLoadJob;
		bool activeBasic = false;
		bool activeJob = false;
	
		ModelStatisticsDatabase m_modelStatisticsDatabase = new ModelStatisticsDatabase();
		ModelStatisticsServer m_modelStatisticsServer = new ModelStatisticsServer();
		/// <summary>
		/// Backup records for the server view; Clear empties this list along with m_history.
		/// </summary>
		List<BackupInfo> m_serverHistory = new List<BackupInfo>();
		/// <summary>
		/// Backup records of the selected database. The same list object is bound to chartURL by
		/// DiskToAzureRatio and to chartCompareSize by CompareCompressedNormal, so emptying it and
		/// calling RefreshData redraws both charts without rebinding.
		/// </summary>
		List<BackupInfo> m_history = new List<BackupInfo>();
		/// <summary>
		/// Alert records that JobsRatio groups by JobResultWrap; Clear does not empty this list.
		/// </summary>
		List<AlertWrapper> a_history = new List<AlertWrapper>();
		List<AlertWrapper> a_alert = new List<AlertWrapper>();
		/// <summary>
		/// Rows behind gridBasicCharts; Clear empties it and detaches the grid's data source.
		/// </summary>
		List<BasicChart> basicChart = new List<BasicChart>();

		Dictionary<DatabaseInfo, ServerStatisticsInfo> m_databaseStatistics = new Dictionary<DatabaseInfo, ServerStatisticsInfo>();

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraCharts.ChartControl chartURL;
		private DevExpress.XtraCharts.ChartControl chartJobs;
		private DevExpress.XtraLayout.LayoutControl lcDatabaseView;
		private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
		private DevExpress.XtraLayout.LayoutControl lcServerView;
		private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
		private DevExpress.XtraCharts.ChartControl chartBarNumberOfBackups;
		private DevExpress.XtraGrid.GridControl gridDiskUsage;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewDiskUsage;
		private DevExpress.XtraGrid.Columns.GridColumn Database;
		private DevExpress.XtraGrid.Columns.GridColumn Full;
		private DevExpress.XtraBars.Navigation.TabPane tabPane1;
		private DevExpress.XtraBars.Navigation.TabNavigationPage tabNPBackupDiskUsageInMB;
		private DevExpress.XtraBars.Navigation.TabNavigationPage tabNPNumberOfBackupsPerDatabase;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
		private DevExpress.XtraGrid.GridControl gridNumberOfBackups;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewNumberOfBackups;
		private DevExpress.XtraGrid.Columns.GridColumn Differential;
		private DevExpress.XtraGrid.Columns.GridColumn TransactionLog;
		private DevExpress.XtraGrid.Columns.GridColumn FullFilesOrFilegroups;
		private DevExpress.XtraGrid.Columns.GridColumn DifferentialFiles;
		private DevExpress.XtraGrid.Columns.GridColumn TotalUsage;
		private DevExpress.XtraGrid.Columns.GridColumn DatabaseName;
		private DevExpress.XtraGrid.Columns.GridColumn FullNumberOfBackups;
		private DevExpress.XtraGrid.Columns.GridColumn DifferentialNumberOfBackups;
		private DevExpress.XtraGrid.Columns.GridColumn TransactionLogNumberOfBackups;
		private DevExpress.XtraGrid.Columns.GridColumn FullFilesOrFilegroupsNumberOfBackups;
		private DevExpress.XtraGrid.Columns.GridColumn DifferentialFilesNumberOfBackups;
		private DevExpress.XtraGrid.Columns.GridColumn TotalCountNumberOfBackups;
		private DevExpress.XtraBars.Navigation.TabNavigationPage tabNPDurationPerDatabase;
		private DevExpress.XtraGrid.GridControl gridDurationPerDatabase;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewDurationPerDatabase;
		private DevExpress.XtraGrid.Columns.GridColumn DatabaseNameDurationPerDatabase;
		private DevExpress.XtraGrid.Columns.GridColumn FullDurationPerDatabase;
		private DevExpress.XtraGrid.Columns.GridColumn TransactionLogDurationPerDatabase;
		private DevExpress.XtraGrid.Columns.GridColumn DifferentialDurationPerDatabase;
		private DevExpress.XtraGrid.Columns.GridColumn FullFilesOrFilegroupsDurationPerDatabase;
		private DevExpress.XtraGrid.Columns.GridColumn DifferentialFilesDurationPerDatabase;
		private DevExpress.XtraGrid.Columns.GridColumn TotalDurationPerDatabase;
		private DevExpress.XtraCharts.ChartControl chartBarDurationPerDatabase;
		private DevExpress.XtraBars.Navigation.TabPane tabPane2;
		private DevExpress.XtraBars.Navigation.TabNavigationPage tabBasicCharts;
		private DevExpress.XtraBars.Navigation.TabNavigationPage tabPendingJobs;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
		private DevExpress.XtraBars.Navigation.TabNavigationPage tabServerLoad;
		private DevExpress.XtraCharts.ChartControl chartServerDatabaseLoad;
		private DevExpress.XtraGrid.GridControl gridBasicCharts;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewBasicCharts;
		private DevExpress.XtraGrid.Columns.GridColumn columnName;
		private DevExpress.XtraGrid.Columns.GridColumn columnDisk;
		private DevExpress.XtraGrid.Columns.GridColumn columnAzure;
		private DevExpress.XtraGrid.GridControl gridJobs;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewJobs;
		private DevExpress.XtraGrid.Columns.GridColumn columnDatabaseName;
		private DevExpress.XtraGrid.Columns.GridColumn columnSuccessJob;
		private DevExpress.XtraGrid.Columns.GridColumn columnFailedJobs;
		private DevExpress.XtraGrid.Columns.GridColumn columnMax;
		private DevExpress.XtraGrid.Columns.GridColumn columnMin;
		private DevExpress.XtraGrid.Columns.GridColumn columnMaxCompressed;
		private DevExpress.XtraGrid.Columns.GridColumn columnMinCompressed;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
		private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
		private DevExpress.XtraEditors.SplitContainerControl splitContainerControl2;
		private DevExpress.XtraEditors.SplitContainerControl splitContainerControl3;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit4;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit5;
		private DevExpress.XtraEditors.SplitContainerControl splitContainerControlBasicCharts;
		private DevExpress.XtraEditors.SplitContainerControl splitContainerControlJobHistory;
		private DevExpress.XtraGrid.Columns.GridColumn columnSumJobs;
		private DevExpress.XtraGrid.Columns.GridColumn columnSuccessPercent;
		private DevExpress.XtraGrid.Columns.GridColumn columnFailPercent;
		private DevExpress.XtraCharts.ChartControl chartCompareSize;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem15;
		private DevExpress.XtraLayout.LayoutControl layoutControl17;
		private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup18;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem18;
		private DevExpress.XtraLayout.LayoutControl layoutControl18;
		private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup19;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
		private DevExpress.XtraLayout.LayoutControl layoutControl4;
		private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup6;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
		private DevExpress.XtraLayout.LayoutControl layoutControl5;
		private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup7;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
		private DevExpress.XtraLayout.LayoutControl layoutControl1;
		private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup3;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
		private DevExpress.XtraLayout.LayoutControl layoutControl2;
		private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup4;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
		private DevExpress.XtraCharts.ChartControl chartJobSuccess;
		private DevExpress.XtraCharts.ChartControl chartBarDiskUsage;
		
		public Statistic()
		{
			// Switches DevExpress image comparison to its FIPS provider before InitializeComponent
			// creates any controls.
			DevExpress.XtraEditors.Controls.ImagesComparer.CryptoServiceProvider = DevExpress.XtraEditors.Controls.CryptoServiceProvider.Fips;

			InitializeComponent();
			// SetIcons runs after InitializeComponent because the repository text editors it
			// touches are created there.
			SetIcons();
			
			// Subscribe to each Default_StyleChanged event to upgrade the label color.
			DevExpress.LookAndFeel.UserLookAndFeel.Default.StyleChanged += Default_StyleChanged;
		}

		/// <summary>
		/// Sets icons to controls
		/// </summary>
		private void SetIcons()
		{
			// Each of the five repository text editors gets the same small error image as its
			// context image.
			repositoryItemTextEdit4.ContextImage = Icons.Error16x16.Small();
			repositoryItemTextEdit5.ContextImage = Icons.Error16x16.Small();
			repositoryItemTextEdit1.ContextImage = Icons.Error16x16.Small();
			repositoryItemTextEdit2.ContextImage = Icons.Error16x16.Small();
			repositoryItemTextEdit3.ContextImage = Icons.Error16x16.Small();
		}

		/// <summary>
		/// Only these four charts have their titles recolored when the global skin style changes.
		/// Legend colors of other charts are set when EmptyChart draws them.
		/// </summary>
		void Default_StyleChanged(object sender, EventArgs e)
		{
			ChangeTitle(chartJobs);
			ChangeTitle(chartJobSuccess);
			ChangeTitle(chartCompareSize);
			ChangeTitle(chartURL);
		}

		void ChangeTitle(ChartControl control)
		{
			foreach (Title t in control.Titles)
			{
				// The Dark skin gets white titles; every other skin gets the blue RGB(43, 87,
				// 154), which CompareCompressedNormal also uses for the uncompressed bars.
				if (Settings.Default.Skin == Theme.Dark)
				{
					t.TextColor = System.Drawing.Color.White;
				}
				else
				{
					t.TextColor = System.Drawing.Color.FromArgb(43, 87, 154);
				}
			}
		}

		/// <summary>
		/// Resets all data
		/// </summary>
		public void Clear()
		{
			// Lists are emptied before RefreshData so that charts still bound to these same list
			// objects redraw with no data.
			m_serverHistory.Clear();
			m_history.Clear();
			databaseNames.Clear();
			chartJobs.RefreshData();
			chartURL.RefreshData();
			chartCompareSize.RefreshData();
			basicChart.Clear();
			gridBasicCharts.DataSource = null;
		}

		/// <summary>
		/// Draws the disk to cloud ratio chart when the database is selected
		/// </summary>
		public void DiskToAzureRatio()
		{
			// Each backup becomes one count in the slice for its DeviceType. For example, three
			// Disk backups and one other device type give two slices labelled 75.0% and 25.0%.
			PieChartLook<BackupInfo>(chartURL, "No backups found for the selected database", m_history, "DeviceType");
		}

		/// <summary>
		/// Draws the job success ratio chart when the database is selected
		/// </summary>
		public void JobsRatio()
		{
			PieChartLook<AlertWrapper>(chartJobSuccess, "No activities found for the selected database", a_history, "JobResultWrap");
		}

		/// <summary>
		/// Pie chart customizer
		/// </summary>
		/// <param name="control">the control</param>
		/// <param name="message">message displayed when no data source</param>
		/// <param name="list">the datasource</param>
		public void PieChartLook<T>(ChartControl control, string message, List<T> list, string argumentDataMember)
		{
			// If there is a data source draw chart based on it.
			if (list.Count > 0)
			{
				// Builds a fresh pie series on every call. Any earlier series and chart-level data
				// source are removed first, so repeated calls never stack series.
				Series s = new Series("Ratio", ViewType.Pie);
				control.DataSource = null;
				control.Series.Clear();
				control.Series.Add(s);
				s.DataSource = list;
				s.ArgumentDataMember = argumentDataMember;
				// COUNT() makes the pie count the items per distinct argumentDataMember value, so
				// no value member is needed.
				s.NumericSummaryOptions.SummaryFunction = "COUNT()";
				s.CrosshairLabelVisibility = DevExpress.Utils.DefaultBoolean.False;
				(s.Label as PieSeriesLabel).Position = PieSeriesLabelPosition.Outside;
				(s.Label as PieSeriesLabel).TextPattern = "{VP:0.0%}";
				s.LegendTextPattern = "{A}";
				control.Legend.Visibility = DevExpress.Utils.DefaultBoolean.True;
			}
			// If there is no data source draw chart based on a message
			else if (list.Count == 0)
			{
				Series s = new Series("Ratio", ViewType.Pie);
				control.DataSource = null;
				control.Series.Clear();
				control.Series.Add(s);
				// With no items, a single slice worth 100 fills the pie. The message is its
				// argument, and the label inside shows that text; the legend is hidden because it
				// would repeat the message.
				s.Points.Add(new SeriesPoint(message, new double[] { 100 }));
				s.CrosshairLabelVisibility = DevExpress.Utils.DefaultBoolean.False;
				(s.Label as PieSeriesLabel).Position = PieSeriesLabelPosition.Inside;
				s.Label.TextPattern = "{A}";
				control.Legend.Visibility = DevExpress.Utils.DefaultBoolean.False;
			}
			// RefreshData runs in both branches so the chart redraws right after its series are
			// replaced.
			control.RefreshData();
		}

		/// <summary>
		/// Chart customizer for empty charts
		/// </summary>
		/// <param name="control">the control</param>
		/// <param name="message">message displayed when no data source</param>
		/// <param name="type">the viewtype</param>
		/// <param name="time">the range time</param>
		/// <param name="seriesValue">the value displayed on the series when there is no data</param>
		/// <param name="empty">boolin that knowns if there is a data source or not</param>
		public void EmptyChart(ChartControl control, string message, ViewType type, DateTime? time, int seriesValue, bool empty)
		{
			// If there is no data source
			if (empty == true)
			{
				// When empty, the chart shows only its message. The series is named after the
				// message, and its single point is painted transparent, so the centered legend
				// entry carries the text.
				control.Series.Clear();
				DateTime? time2;
				if (time == null)
					time2 = time;
				else
					time2 = new DateTime().Add(time.Value.TimeOfDay);
				var tempTime = time2;
				var s = new Series(message, type);
				control.Series.Clear();
				control.DataSource = null;
				control.Series.Add(s);
				// This check is used when there is no data source and there is no desired DateTime item to draw the chart, for chartBarNumberOfBackups and chartBarDiskUsage
				if (tempTime == null)
				{
					// With no time, the placeholder point has a blank argument and the numeric
					// seriesValue.
					s.Points.Add(new SeriesPoint(" ", seriesValue));
				}
				// This is used when there is no data source and there is desired DateTime item, for chartBarDurationPerDatabase and chartCompareSize
				else if (tempTime != null)
				{
					s.ValueScaleType = ScaleType.DateTime;
					// With a time, the value axis switches to DateTime so the placeholder point
					// can carry the time-of-day value.
					s.Points.Add(new SeriesPoint(" ", (object)tempTime));
				}
				s.CrosshairLabelVisibility = DevExpress.Utils.DefaultBoolean.False;
				control.CrosshairOptions.ShowArgumentLine = false;
				control.BorderOptions.Visibility = DevExpress.Utils.DefaultBoolean.False;
				// The bar or point is transparent, so only the legend text with the message stays
				// visible.
				s.View.Color = Color.Transparent;
				control.Legend.AlignmentHorizontal = LegendAlignmentHorizontal.Center;
				control.Legend.AlignmentVertical = LegendAlignmentVertical.Center;
				
				if (Settings.Default.Skin == Theme.Dark)
				{
					control.Legend.TextColor = System.Drawing.Color.White;
				}
				else
				{
					control.Legend.TextColor = System.Drawing.Color.FromArgb(43, 87, 154);
				}
				control.Legend.Font = new Font("Tahoma", 10, FontStyle.Bold);
				control.Legend.MarkerVisible = false;
				control.CrosshairOptions.ShowArgumentLine = false;
				(((XYDiagram)control.Diagram)).AxisY.GridLines.Visible = false;
			}
			// If there is one data source inside the list
			else
			{
								
				// Chart with data: this branch only restyles the legend and border and leaves the
				// series alone. The legend goes below the plot in a normal-weight font with
				// markers visible.
				control.Legend.AlignmentHorizontal = LegendAlignmentHorizontal.Center;
				control.Legend.AlignmentVertical = LegendAlignmentVertical.BottomOutside;
				if (Settings.Default.Skin == Theme.Dark)
				{
					control.Legend.TextColor = System.Drawing.Color.White;
				}
				else
				{
					control.Legend.TextColor = System.Drawing.Color.FromArgb(43, 87, 154);
				}
				control.Legend.Font = new Font("Tahoma", 10);
				control.Legend.MarkerVisible = true;
				control.BorderOptions.Visibility = DevExpress.Utils.DefaultBoolean.False;
				control.CrosshairOptions.ShowArgumentLine = false;
			}
		}

		/// <summary>
		/// Draws the compressed and uncompressed backup sizes of the selected database
		/// </summary>
		public void CompareCompressedNormal()
		{
			// With backups present, two bar series are built over the same list, using StartDate
			// as a DateTime argument and megabytes as the value.
			if (m_history.Count > 0)
			{
				DateTime MAX = DateTime.Now;
				DateTime MIN = DateTime.Now;
				// This filter keeps only records whose Compressed is true, so the Compressed
				// series has bars only for compressed backups. The Uncompressed series shows
				// SizeMB for every record.
				DataFilter df = new DataFilter("Compressed", "System.Boolean", DataFilterCondition.Equal, true);
				Series s1 = new Series("Uncompressed", ViewType.Bar);
				s1.ArgumentScaleType = ScaleType.DateTime;
				s1.ValueScaleType = ScaleType.Numerical;
				s1.ArgumentDataMember = "StartDate";
				s1.ValueDataMembers.AddRange(new string[] { "SizeMB" });
				// The crosshair shows the start date as month, day and hour, followed by the size
				// with one decimal, for example "March 5 14:30 PM 120.4 MB".
				s1.CrosshairLabelPattern = "{A:MMMM d H:mm tt} {V:n1} MB";
				s1.View.Color = System.Drawing.Color.FromArgb(43, 87, 154);
				Series s2 = new Series("Compressed", ViewType.Bar);
				s2.ArgumentScaleType = ScaleType.DateTime;
				s2.ValueScaleType = ScaleType.Numerical;
				s2.ArgumentDataMember = "StartDate";
				s2.ValueDataMembers.AddRange(new string[] { "CompressedSizeMB" });
				s2.CrosshairLabelPattern = "{A:MMMM d H:mm tt} {V:n1} MB";
				s2.View.Color = System.Drawing.Color.FromArgb(247, 150, 70);
				s2.DataFilters.Add(df);

				chartCompareSize.Series.Clear();
				// The series have no data source of their own, so both read from the chart's
				// DataSource set just below.
				chartCompareSize.Series.Add(s2);
				chartCompareSize.Series.Add(s1);
				chartCompareSize.DataSource = m_history;
				// The report model gets the same list object, so the model sees the same records
				// the chart shows.
				m_modelStatisticsDatabase.MHistory = m_history;
				XYDiagram d = (XYDiagram)chartCompareSize.Diagram;
				chartCompareSize.Legend.Visibility = DevExpress.Utils.DefaultBoolean.True;
				d.AxisY.GridLines.Visible = false;

				// Uses the first and last backup end time to plot the visible time
				if (m_history.Count > 3)
				{
					// The fixed range uses EndDate of the first and last records, while the bars
					// are placed by StartDate. If first EndDate is day 1 and last is day 4, the
					// span of 3 days is under 7, so the range becomes day 1 to day 8. A 10-day
					// span is kept as day 1 to day 4 plus 6 more, that is, first to last.
					MAX = m_history.First().EndDate;
					MIN = m_history.Last().EndDate;
					if ((m_history.Last().EndDate - m_history.First().EndDate).TotalDays < 7)
					{
						// The range is widened to seven days from the first record's EndDate when
						// the records span less than a week, or when the last EndDate comes before
						// the first.
						MIN = MAX.AddDays(7);
					}
					d.AxisX.WholeRange.Auto = false;
					// SetMinMaxValues takes the minimum first, so MAX here is the lower bound and
					// MIN the upper bound, despite the names.
					d.AxisX.WholeRange.SetMinMaxValues(MAX, MIN);
					d.AxisX.VisualRange.Auto = false;
					d.AxisX.VisualRange.SetMinMaxValues(MAX, MIN);
					d.EnableAxisYScrolling = true;
					d.ScrollingOptions.UseMouse = true;
					d.ScrollingOptions.UseKeyboard = true;
				}
				else
				{
					// With one to three records, DevExpress picks the axis range automatically.
					d.AxisX.WholeRange.Auto = true;
					d.AxisX.VisualRange.Auto = true;
				}
				// Passing empty as false only applies the legend style for a populated chart; the
				// message, time and value are ignored.
				EmptyChart(chartCompareSize, "", ViewType.Bar, null, 0, false);
			}
			else if (m_history.Count == 0)
			{
				// An empty history replaces the series with the transparent placeholder that shows
				// the message. The time is null, so a numeric point of 0 is used.
				EmptyChart(chartCompareSize, "No backups found for the selected database", ViewType.Bar, null, 0, true);
			}
		}
	}
}
