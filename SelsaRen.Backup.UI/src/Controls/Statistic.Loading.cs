/*
 * Fills the statistics control's grids and bar charts with backup data for the selected node,
 * which is either a single database or a SQL Server instance. Selection and date-range changes
 * call LoadHistory(object). For a database, that path loads alerts and backup history off the UI
 * thread and then builds the database grids and charts. For a connected server, it first gathers
 * per-database statistics into m_databaseStatistics and then builds disk-usage, backup-count and
 * duration charts from that map. The wrappers it builds are also stored on
 * m_modelStatisticsDatabase and m_modelStatisticsServer, which the PDF and HTML exports hand to
 * report controllers. m_selectedNode, RangeStart and RangeEnd are state shared by every load, and
 * a version counter stops an overtaken server load from writing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using DevExpress.XtraGrid;
using SelsaRen.Backup.Shared.Info;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Reports.Controls;
using SelsaRen.Backup.UI.Reports.Controllers;
using DevExpress.XtraGrid.Views.Grid;
using System.Threading.Tasks;
using SelsaRen.Backup.UI.Properties;
using System.IO;

namespace SelsaRen.Backup.UI.Controls
{
    public partial class Statistic : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// gridview data load
        /// </summary>
        public void GridDataLoad()
        {
            //Master, model, msdb, tempdb first then sort databases A-Z or Z-A
            databaseNames.Sort();

            if (databaseNames != null)
            {
                databaseNames.Sort(delegate (string x, string y)
                {
                    if (x.Equals("master") && y.Equals("master") || x.Equals("model")
                    && y.Equals("model") || x.Equals("msdb") && y.Equals("msdb")
                    || x.Equals("tempdb") && y.Equals("tempdb"))
                        return 0;
                    else if (x.Equals("master") || x.Equals("model") ||
                        x.Equals("msdb") || x.Equals("tempdb"))
                        return -1;
                    else if (y.Equals("master") || y.Equals("model") ||
                       y.Equals("msdb") || y.Equals("tempdb"))
                        return 1;
                    else
                        return y.CompareTo(x);
                });

                // System names (master, model, msdb, tempdb) sort ahead of every other name. Other
                // names use string.CompareTo, ascending or descending per
                // Settings.Default.DatabaseNameAscending. The name tests use Equals, so they are
                // exact and case-sensitive: "Master" is sorted as a user database. For example,
                // with the setting false, "Sales" comes before "Archive".
                databaseNames.Sort(delegate (string x, string y)
                {
                    if (x.Equals("master") && y.Equals("master") || x.Equals("model")
                    && y.Equals("model") || x.Equals("msdb") && y.Equals("msdb") || x.Equals("tempdb") && y.Equals("tempdb"))
                    {
                        return 0;
                    }
                    else if (x.Equals("master") || x.Equals("model") || x.Equals("msdb") || x.Equals("tempdb"))
                        return -1;
                    else if (y.Equals("master") || y.Equals("model") || y.Equals("msdb") || y.Equals("tempdb"))
                        return 1;
                    else
                        return Settings.Default.DatabaseNameAscending ? x.CompareTo(y) : y.CompareTo(x);
                });
            }

            // Appends the row that GridLoad builds for each name, in the sorted order, so the
            // grids show rows in that order.
            foreach (string databaseName in databaseNames)
            {
                basicChart.Add(GridLoad(databaseName));
            }

            // Both grids and the database report model are given the same list instance, so what
            // is exported matches what is shown.
            gridBasicCharts.DataSource = basicChart;
            gridJobs.DataSource = basicChart;
            m_modelStatisticsDatabase.BasicCharts = basicChart;

            // Column widths are fitted only after the data is bound, so they match the new
            // content.
            gridViewBasicCharts.BestFitColumns();
            gridViewJobs.BestFitColumns();
        }

        /// <summary>
        /// Find Row Handler
        /// </summary>
        /// <param name="grid">gridview</param>
        /// <param name="name">name of databse</param>
        /// <returns>Row Index</returns>
        public int FindRowHandler(GridView grid, string name)
        {
            // Returns the index of the first row whose Database cell text equals the name exactly.
            // If no row matches, the result is 0, so the first row gets focus instead.
            int row = 0;
            for (int i = 0; i < grid.RowCount; i++)
            {
                if (grid.GetRowCellValue(i, grid.Columns["Database"])
                    .ToString().Equals(name))
                {
                    return i;
                }
            }
            return row;
        }

        /// <summary>
        /// Retrieve data from backup history
        /// </summary>
        public async Task LoadHistory(DatabaseInfo database)
        {
            try
            {
                // Resets the display before any data is fetched, so a failed load does not leave
                // the previous node's charts in place.
                Clear();
                // DBName must be set before Task.Run, because the background lambda reads it for
                // the history call.
                DBName = database.Name;

                List<AlertWrapper> alert = null;

                List<HistoryWrapper> history = null;
                List<HistoryWrapper> instanceHistory = null;

                // The three retrievals run off the UI thread. Their results go into the captured
                // locals and, after the await, back on the UI context, into the fields the charts read.
                await Task.Run(() =>
                {
                    alert = XController.Instance.RetriveAlert(RangeStart, RangeEnd);

                    history = XController.Instance.RetrieveBackupHistory(
                        DBName, RangeStart, RangeEnd, null);

                    // The instance-wide history uses the server's name as the name argument, over
                    // the same date range.
                    instanceHistory = XController.Instance.RetrieveBackupHistory(
                        database.SqlServerInfo.Name, RangeStart, RangeEnd, null);
                });
                a_alert = alert;
                // a_alert keeps every alert in the range, while a_history keeps only those whose
                // DatabaseName exactly equals the selected database.
                a_history = alert.Where(a => a.DatabaseName == DBName).ToList();
                // Only the Backup part of each history wrapper is kept for charting.
                m_history = history.Select(h => h.Backup).ToList();
                m_serverHistory = instanceHistory.Select(h => h.Backup).ToList();

                // These builders run only after the fields above are assigned, back on the UI
                // context. GridDataLoad must finish before FindRowHandler below, because it binds
                // the rows being searched.
                DiskToAzureRatio();
                CompareCompressedNormal();
                SuccessFailJobs();
                DatabaseLoad();
                GridDataLoad();
                JobsRatio();

                // Focuses the selected database's row in both grids. A name not found falls back
                // to row 0.
                GridHandlerBasic = FindRowHandler(gridViewBasicCharts, database.Name);
                GridHandlerJob = FindRowHandler(gridViewJobs, database.Name);

                gridViewBasicCharts.FocusedRowHandle = GridHandlerBasic;
                gridViewJobs.FocusedRowHandle = GridHandlerJob;
            }
            catch (Exception Exception)
            {
                // Any exception from the retrievals or chart building is shown as a warning and
                // logged, not rethrown, so an awaiting caller carries on.
                MetroMessage.Warning(this, Exception.Message);
                Logger.Exception(Exception);
            }
        }

        /// <summary>
        /// Extract backup database disk usage info
        /// </summary>
        private void ExtractBackupDatabaseDiskUsage(SqlServerInfo sqlServerInfo)
        {
            // Builds one grid row and one bar per series for each entry in m_databaseStatistics.
            // That map must already be filled by ExtractStatisticInfoAboutDatabases.
            List<DiskUsageWrapper> diskUsageWrappers = new List<DiskUsageWrapper>();

            // All five series use the database name as the argument, so each database gets a group
            // of five bars. The hex in each trailing comment is the same colour as the RGB values.
            Series series1 = new Series("Full", ViewType.Bar); //2B579A
            series1.View.Color = System.Drawing.Color.FromArgb(43, 87, 154);
            series1.CrosshairLabelPattern = "{S}: {V:n1} MB";

            Series series2 = new Series("Differential", ViewType.Bar); //9BBB59
            series2.View.Color = System.Drawing.Color.FromArgb(155, 187, 89);
            series2.CrosshairLabelPattern = "{S}: {V:n1} MB";

            Series series3 = new Series("Transaction log", ViewType.Bar); //F79646
            series3.View.Color = System.Drawing.Color.FromArgb(247, 150, 70);
            series3.CrosshairLabelPattern = "{S}: {V:n1} MB";

            Series series4 = new Series("Files or filegroups", ViewType.Bar); //C0504D
            series4.View.Color = System.Drawing.Color.FromArgb(192, 80, 77);
            series4.CrosshairLabelPattern = "{S}: {V:n1} MB";

            Series series5 = new Series("Differential files or filegroups", ViewType.Bar); //4BACC6
            series5.View.Color = System.Drawing.Color.FromArgb(75, 172, 198);
            series5.CrosshairLabelPattern = "{S}: {V:n1} MB";


            foreach (DatabaseInfo database in m_databaseStatistics.Keys)
            {
                ServerStatisticsInfo statisticsInfo = m_databaseStatistics[database];

                // Each size is divided by 1024 twice and rounded to one decimal to give the MB
                // figure that the crosshair shows. For example, 1,572,864 becomes 1536, then 1.5.
                // Math.Round on decimal rounds midpoints to even by default.
                decimal full = Math.Round((decimal)((statisticsInfo.FullDatabaseTotalSize / (long)1024) / (decimal)1024), 1);
                decimal differential = Math.Round((decimal)((statisticsInfo.DifferentialDatabaseTotalSize / (long)1024) / (decimal)1024), 1);
                decimal transactionLog = Math.Round((decimal)((statisticsInfo.TransactionLogTotalSize / (long)1024) / (decimal)1024), 1);
                decimal fullFilesOrFilegroups = Math.Round((decimal)((statisticsInfo.FullFilesOrFilegroupsTotalSize / (long)1024) / (decimal)1024), 1);
                decimal differentialFilesOrFilegroupsTotalSize = Math.Round((decimal)((statisticsInfo.DifferentialFilesOrFilegroupsTotalSize / (long)1024) / (decimal)1024), 1);

                // TotalUsage sums the already-rounded figures. For example, 1.5 + 0.3 + 0.0 + 0.0
                // + 0.0 gives 1.8.
                diskUsageWrappers.Add(new DiskUsageWrapper()
                {
                    DatabaseName = database.Name,
                    Full = full,
                    Differential = differential,
                    TransactionLog = transactionLog,
                    FullFilesOrFilegroups = fullFilesOrFilegroups,
                    DifferentialFiles = differentialFilesOrFilegroupsTotalSize,
                    TotalUsage = full + differential + transactionLog + fullFilesOrFilegroups + differentialFilesOrFilegroupsTotalSize
                });

                series1.Points.Add(new SeriesPoint((object)database.Name, new object[1] { full }));
                series2.Points.Add(new SeriesPoint((object)database.Name, new object[1] { differential }));
                series3.Points.Add(new SeriesPoint((object)database.Name, new object[1] { transactionLog }));
                series4.Points.Add(new SeriesPoint((object)database.Name, new object[1] { fullFilesOrFilegroups }));
                series5.Points.Add(new SeriesPoint((object)database.Name, new object[1] { differentialFilesOrFilegroupsTotalSize }));
            }

            // The grid and the server report model share this list.
            gridDiskUsage.DataSource = diskUsageWrappers;
            m_modelStatisticsServer.diskUsageWrapper = diskUsageWrappers;

            gridViewDiskUsage.BestFitColumns();

            // Clears the series from the previous load before adding the new five, so groups don't
            // pile up across reloads.
            chartBarDiskUsage.Series.Clear();
            chartBarDiskUsage.Series.Add(series1);
            chartBarDiskUsage.Series.Add(series2);
            chartBarDiskUsage.Series.Add(series3);
            chartBarDiskUsage.Series.Add(series4);
            chartBarDiskUsage.Series.Add(series5);

            // Bar labels show the argument and the point's percent value with no decimal places.
            series1.Label.TextPattern = "{A}: {VP:p0}";
            series2.Label.TextPattern = "{A}: {VP:p0}";
            series3.Label.TextPattern = "{A}: {VP:p0}";
            series4.Label.TextPattern = "{A}: {VP:p0}";
            series5.Label.TextPattern = "{A}: {VP:p0}";

            chartBarDiskUsage.CustomDrawSeriesPoint += chartBarDiskUsage_CustomDrawSeriesPoint;
            chartBarDiskUsage.CrosshairOptions.ShowArgumentLine = false;
            // Limits the visible X range when the server has more than eight databases.
            SetXScrollbars(chartBarDiskUsage, sqlServerInfo);
        }

        /// <summary>
        /// Extract database number of backups info
        /// </summary>
        private void ExtractDatabaseNumberOfBackups(SqlServerInfo sqlServerInfo)
        {
            List<NumberOfBackupsWrapper> numberOfBackupsWrappers = new List<NumberOfBackupsWrapper>();

            Series series1 = new Series("Full", ViewType.Bar); //2B579A
            series1.View.Color = System.Drawing.Color.FromArgb(43, 87, 154);
            series1.CrosshairLabelPattern = "{S}: {V} time(s)";

            Series series2 = new Series("Differential", ViewType.Bar); //9BBB59
            series2.View.Color = System.Drawing.Color.FromArgb(155, 187, 89);
            series2.CrosshairLabelPattern = "{S}: {V} time(s)";

            Series series3 = new Series("Transaction log", ViewType.Bar); //F79646
            series3.View.Color = System.Drawing.Color.FromArgb(247, 150, 70);
            series3.CrosshairLabelPattern = "{S}: {V} time(s)";

            Series series4 = new Series("Files or filegroups", ViewType.Bar); //C0504D
            series4.View.Color = System.Drawing.Color.FromArgb(192, 80, 77);
            series4.CrosshairLabelPattern = "{S}: {V} time(s)";

            Series series5 = new Series("Differential files or filegroups", ViewType.Bar); //4BACC6
            series5.View.Color = System.Drawing.Color.FromArgb(75, 172, 198);
            series5.CrosshairLabelPattern = "{S}: {V} time(s)";


            foreach (DatabaseInfo database in m_databaseStatistics.Keys)
            {
                ServerStatisticsInfo statisticsInfo = m_databaseStatistics[database];

                // Counts are held as decimal only for the chart points. TotalCount adds the raw
                // counts: for example, 3 full + 1 differential + 10 log + 0 + 0 gives 14.
                decimal full = statisticsInfo.FullDatabaseNumberOfBackups;
                decimal differential = statisticsInfo.DifferentialDatabaseNumberOfBackups;
                decimal transactionLog = statisticsInfo.TransactionLogNumberOfBackups;
                decimal fullFilesOrFilegroups = statisticsInfo.FullFilesOrFilegroupsNumberOfBackups;
                decimal differentialFilesOrFilegroupsTotalSize = statisticsInfo.DifferentialFilesOrFilegroupsNumberOfBackups;

                numberOfBackupsWrappers.Add(new NumberOfBackupsWrapper()
                {
                    DatabaseName = database.Name,
                    Full = statisticsInfo.FullDatabaseNumberOfBackups,
                    Differential = statisticsInfo.DifferentialDatabaseNumberOfBackups,
                    TransactionLog = statisticsInfo.TransactionLogNumberOfBackups,
                    FullFilesOrFilegroups = statisticsInfo.FullFilesOrFilegroupsNumberOfBackups,
                    DifferentialFiles = statisticsInfo.DifferentialFilesOrFilegroupsNumberOfBackups,
                    TotalCount = statisticsInfo.FullDatabaseNumberOfBackups + statisticsInfo.DifferentialDatabaseNumberOfBackups
                    + statisticsInfo.TransactionLogNumberOfBackups + statisticsInfo.FullFilesOrFilegroupsNumberOfBackups
                    + statisticsInfo.DifferentialFilesOrFilegroupsNumberOfBackups
                });

                series1.Points.Add(new SeriesPoint((object)database.Name, new object[1] { full }));
                series2.Points.Add(new SeriesPoint((object)database.Name, new object[1] { differential }));
                series3.Points.Add(new SeriesPoint((object)database.Name, new object[1] { transactionLog }));
                series4.Points.Add(new SeriesPoint((object)database.Name, new object[1] { fullFilesOrFilegroups }));
                series5.Points.Add(new SeriesPoint((object)database.Name, new object[1] { differentialFilesOrFilegroupsTotalSize }));
            }

            // The grid and the server report model share this list, as with disk usage.
            gridNumberOfBackups.DataSource = numberOfBackupsWrappers;
            m_modelStatisticsServer.numberOfBackupsWrapper = numberOfBackupsWrappers;

            gridViewNumberOfBackups.BestFitColumns();

            chartBarNumberOfBackups.Series.Clear();
            chartBarNumberOfBackups.Series.Add(series1);
            chartBarNumberOfBackups.Series.Add(series2);
            chartBarNumberOfBackups.Series.Add(series3);
            chartBarNumberOfBackups.Series.Add(series4);
            chartBarNumberOfBackups.Series.Add(series5);

            // The crosshair hides the argument line, so only the series value labels show on
            // hover.
            chartBarNumberOfBackups.CustomDrawSeriesPoint += chartBarNumberOfBackups_CustomDrawSeriesPoint;
            chartBarNumberOfBackups.CrosshairOptions.ShowArgumentLine = false;
            SetXScrollbars(chartBarNumberOfBackups, sqlServerInfo);
        }

        /// <summary>
        /// Extract database duration info
        /// </summary>
        private void ExtractDatabaseDuration(SqlServerInfo sqlServerInfo)
        {
            List<DurationWrapper> durationWrappers = new List<DurationWrapper>();

            Series series1 = new Series("Full", ViewType.Bar); //2B579A
            series1.View.Color = System.Drawing.Color.FromArgb(43, 87, 154);
            series1.CrosshairLabelPattern = "{S}: {V} second(s)";

            Series series2 = new Series("Differential", ViewType.Bar); //9BBB59
            series2.View.Color = System.Drawing.Color.FromArgb(155, 187, 89);
            series2.CrosshairLabelPattern = "{S}: {V} second(s)";

            Series series3 = new Series("Transaction log", ViewType.Bar); //F79646
            series3.View.Color = System.Drawing.Color.FromArgb(247, 150, 70);
            series3.CrosshairLabelPattern = "{S}: {V} second(s)";

            Series series4 = new Series("Files or filegroups", ViewType.Bar); //C0504D
            series4.View.Color = System.Drawing.Color.FromArgb(192, 80, 77);
            series4.CrosshairLabelPattern = "{S}: {V} second(s)";

            Series series5 = new Series("Differential files or filegroups", ViewType.Bar); //4BACC6
            series5.View.Color = System.Drawing.Color.FromArgb(75, 172, 198);
            series5.CrosshairLabelPattern = "{S}: {V} second(s)";


            foreach (DatabaseInfo database in m_databaseStatistics.Keys)
            {
                ServerStatisticsInfo statisticsInfo = m_databaseStatistics[database];

                // The grid row keeps the duration strings as received. TotalDuration is taken from
                // the statistics object, not recomputed from the five parts.
                durationWrappers.Add(new DurationWrapper()
                {
                    DatabaseName = database.Name,
                    Full = statisticsInfo.FullDatabaseDuration,
                    Differential = statisticsInfo.DifferentialDatabaseDuration,
                    DifferentialFiles = statisticsInfo.DifferentialFilesOrFilegroupsDuration,
                    FullFilesOrFilegroups = statisticsInfo.FullFilesOrFilegroupsDuration,
                    TransactionLog = statisticsInfo.TransactionLogDuration,
                    TotalDuration = statisticsInfo.TotalDuration,
                });

                // Each duration string is parsed with TimeSpan.Parse and cut to whole seconds for
                // the bar height. For example, "00:01:30.7" gives 90. TimeSpan.Parse throws on
                // text it can't read, so every duration must be in a TimeSpan format.
                int full = (int)TimeSpan.Parse(statisticsInfo.FullDatabaseDuration).TotalSeconds;
                int differential = (int)TimeSpan.Parse(statisticsInfo.DifferentialDatabaseDuration).TotalSeconds;
                int transactionLog = (int)TimeSpan.Parse(statisticsInfo.TransactionLogDuration).TotalSeconds;
                int fullFilesOrFilegroups = (int)TimeSpan.Parse(statisticsInfo.FullFilesOrFilegroupsDuration).TotalSeconds;
                int differentialFilesOrFilegroupsTotalSize = (int)TimeSpan.Parse(statisticsInfo.DifferentialFilesOrFilegroupsDuration).TotalSeconds;

                // Unlike the other two charts, the point value here is passed directly as an int
                // rather than wrapped in an object array.
                series1.Points.Add(new SeriesPoint(database.Name, full));
                series2.Points.Add(new SeriesPoint(database.Name, differential));
                series3.Points.Add(new SeriesPoint(database.Name, transactionLog));
                series4.Points.Add(new SeriesPoint(database.Name, fullFilesOrFilegroups));
                series5.Points.Add(new SeriesPoint(database.Name, differentialFilesOrFilegroupsTotalSize));
            }

            gridDurationPerDatabase.DataSource = durationWrappers;
            m_modelStatisticsServer.durationWrapper = durationWrappers;

            gridViewDurationPerDatabase.BestFitColumns();

            chartBarDurationPerDatabase.Series.Clear();
            chartBarDurationPerDatabase.Series.Add(series1);
            chartBarDurationPerDatabase.Series.Add(series2);
            chartBarDurationPerDatabase.Series.Add(series3);
            chartBarDurationPerDatabase.Series.Add(series4);
            chartBarDurationPerDatabase.Series.Add(series5);

            chartBarDurationPerDatabase.CustomDrawSeriesPoint += chartBarDurationPerDatabase_CustomDrawSeriesPoint;
            chartBarDurationPerDatabase.CrosshairOptions.ShowArgumentLine = false;

            SetXScrollbars(chartBarDurationPerDatabase, sqlServerInfo);
        }

        /// <summary>
        /// Select node changes
        /// </summary>
        /// <param name="node"></param>
        public async void ServerManager_SelectionChanged(object node)
        {
            // Stores the node before reloading, so later date-range changes and exports act on
            // this selection.
            m_selectedNode = node;
            await LoadHistory();
        }

        /// <summary>
        /// Change date range
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        internal async void DateRangeChanged(DateTime? start, DateTime? end)
        {
            // The range is stored before the reload, because every retrieval reads RangeStart and
            // RangeEnd.
            RangeStart = start;
            RangeEnd = end;

            await LoadHistory();
        }

        /// <summary>
        /// Load history
        /// </summary>
        /// <param name="node"></param>
        internal async Task LoadHistory(object node = null)
        {
            // Clear runs even when nothing is selected, so the control empties instead of keeping
            // stale data.
            Clear();

            // A null argument keeps the current selection. DateRangeChanged relies on this to
            // reload the same node.
            if (node != null)
            {
                m_selectedNode = node;
            }

            if (m_selectedNode == null)
            {
                return;
            }

            if (m_selectedNode is DatabaseInfo)
            {
                DatabaseInfo database = m_selectedNode as DatabaseInfo;

                await LoadHistory(database);

                // After a database load, the server layout is sent behind, leaving the database
                // view visible.
                lcServerView.SendToBack();
            }
            else if (m_selectedNode is SqlServerInfo)
            {
                SqlServerInfo sqlServerInfo = m_selectedNode as SqlServerInfo;

                // Data is gathered only when the agent state is WcfConnected. In any other state
                // the server layout is still brought forward, showing the emptied content.
                if (sqlServerInfo.ConnectionState == AgentConnectionState.WcfConnected)
                {
                    await ExtractStatisticInfoAboutDatabases(sqlServerInfo);
                    // A load overtaken by another selection leaves the newer one's data alone.
                    if (!ReferenceEquals(m_selectedNode, sqlServerInfo))
                    {
                        return;
                    }

                    // These three builders read m_databaseStatistics, so they must run after the
                    // awaited gathering above.
                    ExtractBackupDatabaseDiskUsage(sqlServerInfo);
                    ExtractDatabaseNumberOfBackups(sqlServerInfo);
                    ExtractDatabaseDuration(sqlServerInfo);

                    // The instance name goes into the server report model for export.
                    m_modelStatisticsServer.ServerName = sqlServerInfo.Address.InstanceName;
                }

                lcServerView.BringToFront();
            }
        }
        /// <summary>
        /// Export charts to PDF
        /// </summary>
        public void ExportToPdf()
        {
            // The dialog is disposed when the export, or a cancel, finishes.
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.CheckFileExists = false;
                sfd.CheckPathExists = true;
                sfd.AddExtension = true;

                // The default folder is a subfolder of the user's Personal (Documents) folder.
                // Directory.CreateDirectory also creates any missing parent folder.
                string destinationPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SelsaRen\\SelsaRen Backup");

                if (!Directory.Exists(destinationPath))
                {
                    Directory.CreateDirectory(destinationPath);
                }

                // The selected node's type picks the database report or the server report. A node
                // of any other type matches neither case.
                switch (m_selectedNode)
                {
                    case DatabaseInfo _:
                        {
                            StatisticsExportInfo.ExportFormat = StatisticsExportFormat.Pdf;

                            ReportDatabaseStatistics reportDatabase = ReportStatistics.ReportDatabaseStatisticsController(m_modelStatisticsDatabase, m_selectedNode);

                            // The suggested name is built from the date as yyyyMMdd and the time
                            // as hhmmtt, which is a 12-hour clock followed by the AM/PM
                            // designator.
                            sfd.FileName = "Backup_Database_Statistics_" + DateTime.Now.Date.ToString("yyyyMMdd") + "_" + DateTime.Now.ToString("hhmmtt") + ".pdf";
                            sfd.InitialDirectory = destinationPath;
                            sfd.Filter = Strings.PdfFileDialogFilter + Strings.OrAllFiles;

                            // Cancelling returns before anything is written and before the open
                            // prompt.
                            if (sfd.ShowDialog() != DialogResult.OK)
                            {
                                return;
                            }

                            reportDatabase.ExportToPdf(sfd.FileName);
                            break;
                        }
                    case SqlServerInfo _:
                        {
                            StatisticsExportInfo.ExportFormat = StatisticsExportFormat.Pdf;

                            ReportServerStatistics reportServer = ReportStatistics.ReportServerStatisticsController(m_modelStatisticsServer);

                            sfd.FileName = "Backup_Server_Statistics_" + DateTime.Now.Date.ToString("yyyyMMdd") + "_" + DateTime.Now.ToString("hhmmtt") + ".pdf";
                            sfd.InitialDirectory = destinationPath;
                            sfd.Filter = Strings.PdfFileDialogFilter + Strings.OrAllFiles;

                            if (sfd.ShowDialog() != DialogResult.OK)
                            {
                                return;
                            }

                            reportServer.ExportToPdf(sfd.FileName);
                            break;
                        }
                }

                // After a successful export, the user is asked whether to open the file.
                // Process.Start hands the path to the system to open.
                if (MetroMessage.Question(Parent, string.Format(Strings.OpenFile, "PDF", sfd.FileName), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    System.Diagnostics.Process.Start(sfd.FileName);
                }
            }
        }

        /// <summary>
        ///  Export to HTML
        /// </summary>
        public void ExportToHtml()
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.CheckFileExists = false;
                sfd.CheckPathExists = true;
                sfd.AddExtension = true;

                string destinationPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SelsaRen\\SelsaRen Backup");

                if (!Directory.Exists(destinationPath))
                {
                    Directory.CreateDirectory(destinationPath);
                }

                // Unlike the PDF export, the initial folder is set once here, before either case.
                sfd.InitialDirectory = destinationPath;

                switch (m_selectedNode)
                {
                    case DatabaseInfo _:
                        {
                            StatisticsExportInfo.ExportFormat = StatisticsExportFormat.Html;

                            // Despite its name, this variable holds the database report, built
                            // from the database model and the selected node.
                            ReportDatabaseStatistics reportServer = ReportStatistics.ReportDatabaseStatisticsController(m_modelStatisticsDatabase, m_selectedNode);

                            sfd.FileName = "Backup_Database_Statistics_" + DateTime.Now.Date.ToString("yyyyMMdd") + "_" + DateTime.Now.ToString("hhmmtt") + ".html";
                            sfd.Filter = Strings.HtmlFileDialogFilter + Strings.OrAllFiles;

                            if (sfd.ShowDialog() != DialogResult.OK)
                            {
                                return;
                            }

                            reportServer.ExportToHtml(sfd.FileName);
                            break;
                        }
                    case SqlServerInfo _:
                        {
                            StatisticsExportInfo.ExportFormat = StatisticsExportFormat.Html;

                            ReportServerStatistics reportServer = ReportStatistics.ReportServerStatisticsController(m_modelStatisticsServer);

                            sfd.FileName = "Backup_Server_Statistics_" + DateTime.Now.Date.ToString("yyyyMMdd") + "_" + DateTime.Now.ToString("hhmmtt") + ".html";
                            sfd.Filter = Strings.HtmlFileDialogFilter + Strings.OrAllFiles;

                            if (sfd.ShowDialog() != DialogResult.OK)
                            {
                                return;
                            }

                            reportServer.ExportToHtml(sfd.FileName);
                            break;
                        }
                }

                // Same open prompt as the PDF export, with "HTML" as the format name.
                if (MetroMessage.Question(Parent, string.Format(Strings.OpenFile, "HTML", sfd.FileName), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    System.Diagnostics.Process.Start(sfd.FileName);
                }
            }
        }

        /// <summary>
        /// Extract statistic info about databases
        /// </summary>
        private async Task ExtractStatisticInfoAboutDatabases(SqlServerInfo sqlServerInfo)
        {
            // Only the most recently started load may add entries to the map.
            int loadVersion = ++m_statisticsLoadVersion;

            // Empties the shared map before gathering, so charts never mix two servers' or two
            // ranges' data.
            m_databaseStatistics.Clear();

            // Databases are queried one at a time. Each call runs off the UI thread, and the loop
            // resumes on the UI context after each await.
            foreach (DatabaseInfo database in sqlServerInfo.Databases)
            {
                ServerStatisticsInfo serverStatisticsInfo = null;

                // A failing call is swallowed and leaves serverStatisticsInfo null. That database
                // is then skipped, and the loop moves on to the rest.
                try
                {
                    await Task.Run(() =>
                    {
                        serverStatisticsInfo = XController.Instance.ExtractDatabaseBackupDiskUsageInfo(sqlServerInfo.Address, database.Name, RangeStart, RangeEnd);
                    });
                }
                catch {}

                // Example: load A takes version 1, then load B takes version 2 and clears the map.
                // When A's await returns, 1 differs from 2, so A stops without adding anything.
                if (loadVersion != m_statisticsLoadVersion)
                {
                    return;
                }

                // Null results and databases already in the map are not added, so each key holds
                // the first result from the current load.
                if (serverStatisticsInfo != null && !m_databaseStatistics.ContainsKey(database))
                {
                    m_databaseStatistics.Add(database, serverStatisticsInfo);
                }
            }
        }

        /// <summary>
        /// Counter bumped at the start of each gathering. Only the load holding the latest value
        /// may write to m_databaseStatistics.
        /// </summary>
        private int m_statisticsLoadVersion;

        /// <summary>
        /// Turns on X-axis scrolling when the server lists more than eight databases. The axis
        /// range is set by database names taken from serverInfo.Databases in list order.
        /// </summary>
        private void SetXScrollbars(ChartControl chartControl, SqlServerInfo serverInfo)
        {
            int databaseCount = serverInfo.Databases.Count;

            // With eight or fewer databases, the axis ranges keep their automatic settings and no
            // scrollbar is set up.
            if (databaseCount > 8)
            {
                string firstDatabaseName = serverInfo.Databases[0].Name;
                string lastDatabaseName = serverInfo.Databases[databaseCount - 1].Name;
                // With 20 databases, the whole range runs from the first to the twentieth name.
                // The visible range covers indexes 0 to 8, so nine groups show at once and the
                // rest are reached by scrolling.
                string ninthDatabaseName = serverInfo.Databases[8].Name;

                XYDiagram diagram = (XYDiagram)chartControl.Diagram;

                diagram.DefaultPane.ScrollBarOptions.BarThickness = 15;

                //set whole range
                diagram.AxisX.WholeRange.Auto = false;
                diagram.AxisX.WholeRange.SetMinMaxValues(firstDatabaseName, lastDatabaseName);

                //set visual range
                diagram.AxisX.VisualRange.Auto = false;
                diagram.AxisX.VisualRange.SetMinMaxValues(firstDatabaseName, ninthDatabaseName);

                //enable x-scrolling
                diagram.EnableAxisXScrolling = true;
            }
        }
    }
}
