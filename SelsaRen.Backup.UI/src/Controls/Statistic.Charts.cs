/*
 * Builds the job and backup charts for the Statistic control and a per-database summary, using
 * three collections shared across the class: a_history, a_alert and m_serverHistory.
 * SuccessFailJobs plots each history entry as a point, with its date along X and its time of day
 * on a Y axis that covers one day, and splits the points into succeeded and failed series with
 * data filters. DatabaseLoad plots backups on a rotated diagram, one point per backup placed by
 * database name and start date, with one series per backup type. GridLoad draws nothing; it counts
 * alerts and backups for one database and returns counts, size bounds and percentages in a
 * BasicChart. Each chart method gives its list to m_modelStatisticsDatabase and calls EmptyChart,
 * with an empty message and false when there is data, or with a message and true when the list is
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Reports.Models;
using DevExpress.XtraCharts;

namespace SelsaRen.Backup.UI.Controls
{
    /// <summary>
    /// Displays user statistics related to jobs
    /// </summary>
    public partial class Statistic : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Rebuilds chartJobs from a_history. A null history leaves the chart untouched. A
        /// non-empty one gets two point series and a scrollable date axis. An empty one gets a
        /// message and the same one-day Y axis.
        /// </summary>
        public void SuccessFailJobs()
        {
            if (a_history == null)
            {
                return;
            }
            if (a_history.Count > 0)
            {
                // ch holds each distinct short date string once, in the order first seen in
                // a_history. Its first, last and ninth-from-last entries set the X ranges later,
                // so those ranges follow that order, not a sort.
                List<string> ch = new List<string>();
                string first = "";
                string last = "";
                foreach (AlertWrapper al in a_history)
                {
                    DateTime s = al.Time;
                    string val = s.ToShortDateString();
                    if (!ch.Contains(val))
                    {
                        ch.Add(val);
                    }
                }

                // Both filters test the JobResultWrap property of each bound item. The first
                // passes only JobResult.Succeeded rows and feeds the Succeeded series; the second
                // passes only JobResult.Failed rows and feeds the Failed series.
                DataFilter filterJobRunning = new DataFilter("JobResultWrap", "System.Enum", DataFilterCondition.Equal, JobResult.Succeeded);
                DataFilter filterJobSuccess = new DataFilter("JobResultWrap", "System.Enum", DataFilterCondition.Equal, JobResult.Failed);
                // Each point takes its argument from JobTime and its value from TimeOfDay. The
                // DateTime value scale measures that value against the one-day Y range set below.
                Series rSucces = new Series
                {
                    ArgumentScaleType = ScaleType.Auto,
                    ValueScaleType = ScaleType.DateTime,
                    ArgumentDataMember = "JobTime",
                    Name = "Succeeded",
                    View = new PointSeriesView()
                };
                rSucces.ValueDataMembers.AddRange(new string[] { "TimeOfDay" });
                rSucces.DataFilters.Add(filterJobRunning);
                // The crosshair shows the argument, then the value as 12-hour clock time with an
                // AM/PM marker.
                rSucces.CrosshairLabelPattern = "{A} {V:hh:mm tt}";
                rSucces.View.Color = Color.FromArgb(43, 87, 154);
                Series rFailed = new Series
                {
                    ArgumentScaleType = ScaleType.Auto,
                    ValueScaleType = ScaleType.DateTime,
                    ArgumentDataMember = "JobTime",
                    Name = "Failed",
                    View = new PointSeriesView()
                };
                rFailed.ValueDataMembers.AddRange(new string[] { "TimeOfDay" });
                rFailed.DataFilters.Add(filterJobSuccess);
                rFailed.CrosshairLabelPattern = "{A} {V:hh:mm tt}";
                rFailed.View.Color = Color.FromArgb(192, 80, 77);

                // Clearing first means a repeated call replaces the two series rather than adding
                // duplicates beside them.
                chartJobs.Series.Clear();
                chartJobs.Series.Add(rSucces);
                chartJobs.Series.Add(rFailed);
                chartJobs.DataSource = a_history;

                // The model gets the same a_history list the chart is bound to.
                m_modelStatisticsDatabase.AHistory = a_history;



                XYDiagram diagramObject = chartJobs.Diagram as XYDiagram;


                chartJobs.Legend.Visibility = DevExpress.Utils.DefaultBoolean.True;
                // Zooming on Y is off for every input, so the one-day Y scale cannot be changed,
                // while scrolling by mouse and keyboard stays on.
                diagramObject.EnableAxisYZooming = false;
                diagramObject.ZoomingOptions.UseKeyboard = false;
                diagramObject.ZoomingOptions.UseKeyboardWithMouse = false;
                diagramObject.ZoomingOptions.UseMouseWheel = false;
                diagramObject.EnableAxisYScrolling = true;
                diagramObject.ScrollingOptions.UseMouse = true;
                diagramObject.ScrollingOptions.UseKeyboard = true;
            
                   if (ch.Count > 0)
                    {
                        first = ch.First();
                        last = ch.Last();
                    }
                    // With 12 distinct dates, start is ch[3], so the visible X range runs from
                    // ch[3] to ch[11], nine dates. The whole range keeps all twelve reachable by
                    // scrolling. With ten or fewer dates, the X ranges are not touched here.
                    if (ch.Count > 10)
                    {
                        string start = ch.ElementAt(ch.Count - 9);
                        diagramObject.AxisX.WholeRange.Auto = false;
                        diagramObject.AxisX.WholeRange.SetMinMaxValues(first, last);

                        diagramObject.AxisX.VisualRange.Auto = false;
                        diagramObject.AxisX.VisualRange.SetMinMaxValues(start, last);
                        // Enable axis X scrolling.
                        diagramObject.EnableAxisXScrolling = true;
                        diagramObject.EnableAxisYScrolling = true;
                        diagramObject.ScrollingOptions.UseMouse = true;
                        diagramObject.ScrollingOptions.UseKeyboard = true;
 
                    }
                


                // диаграмма начинается с начала дня и до конца дня
                DateTime d = new DateTime();
                // new DateTime() is DateTime.MinValue at midnight. Adding the times of day
                // 00:00:00 and 23:59:59 makes start1 and end the first and last second of that
                // day; the year, month and day of the literal are discarded.
                DateTime start1 = d.Add(new DateTime(2008, 12, 26, 0, 0, 0).TimeOfDay);
                d = new DateTime();
                DateTime end = d.Add(new DateTime(2008, 12, 26, 23, 59, 59).TimeOfDay);



                // Hour alignment, a fixed grid spacing of 4 and AutoGrid off place grid lines and
                // HH:mm labels every four hours: 00:00, 04:00, up to 20:00.
                diagramObject.AxisY.DateTimeScaleOptions.GridAlignment = DateTimeGridAlignment.Hour;
                diagramObject.AxisY.WholeRange.Auto = false;
                // The whole and visual ranges get the same bounds, so the Y axis shows the full
                // day with nothing beyond it to scroll to.
                diagramObject.AxisY.WholeRange.SetMinMaxValues(start1, end);

                diagramObject.AxisY.VisualRange.Auto = false;
                diagramObject.AxisY.VisualRange.SetMinMaxValues(start1, end);
                diagramObject.AxisY.Label.TextPattern = "{V:HH:mm}";
                diagramObject.AxisY.WholeRange.AlwaysShowZeroLevel = true;

                diagramObject.AxisY.DateTimeScaleOptions.GridSpacing = 4;
                diagramObject.AxisY.DateTimeScaleOptions.AutoGrid = false;

                diagramObject.EnableAxisYScrolling = true;
                chartJobs.CrosshairOptions.ShowArgumentLine = false;
                // The crosshair snaps to the nearest value and labels only the nearest series,
                // without an argument line.
                chartJobs.CrosshairOptions.SnapMode = CrosshairSnapMode.NearestValue;
                chartJobs.CrosshairOptions.CrosshairLabelMode = CrosshairLabelMode.ShowForNearestSeries;
                chartJobs.CrosshairOptions.ShowArgumentLine = false; 
                // Here EmptyChart gets an empty message and false; the empty branch below passes a
                // message, a date and true.
                EmptyChart(chartJobs, "", ViewType.Point, null, 0, false);

            }

            // Runs only for a non-null, empty list. It builds the same one-day Y axis as the
            // branch above, so the empty chart shows the same 00:00 to 23:59 time grid.
            if (a_history.Count == 0)
            {
                
                EmptyChart(chartJobs, "No activities found for the selected database", ViewType.Point,
                    new DateTime(2008, 12, 26, 0, 0, 0), 0, true);
                XYDiagram diagramObject = chartJobs.Diagram as XYDiagram;
                DateTime d = new DateTime();
                DateTime start1 = d.Add(new DateTime(2008, 12, 26, 0, 0, 0).TimeOfDay);
                d = new DateTime();
                DateTime end = d.Add(new DateTime(2008, 12, 26, 23, 59, 59).TimeOfDay);



                diagramObject.AxisY.DateTimeScaleOptions.GridAlignment = DateTimeGridAlignment.Hour;
                diagramObject.AxisY.WholeRange.Auto = false;
                diagramObject.AxisY.WholeRange.SetMinMaxValues(start1, end);

                diagramObject.AxisY.VisualRange.Auto = false;
                diagramObject.AxisY.VisualRange.SetMinMaxValues(start1, end);
                diagramObject.AxisY.Label.TextPattern = "{V:HH:mm}";
                diagramObject.AxisY.WholeRange.AlwaysShowZeroLevel = true;

                diagramObject.AxisY.DateTimeScaleOptions.GridSpacing = 4;
                diagramObject.AxisY.DateTimeScaleOptions.AutoGrid = false;

                diagramObject.EnableAxisYScrolling = true;
                diagramObject.ScrollingOptions.UseMouse = true;
                diagramObject.ScrollingOptions.UseKeyboard = true;

            }
        }
        /// <summary>
        /// Rebuilds chartServerDatabaseLoad from m_serverHistory, one point per backup, coloured by
        /// backup type. m_serverHistory is read for Count before any null test, so it must be
        /// non-null when this is called.
        /// </summary>
        public void DatabaseLoad()
        {
            if (m_serverHistory.Count > 0)
            {
                // clear before refresh
                chartServerDatabaseLoad.Series.Clear();

                // firstDateTime and lastDateTime start at the current time and are replaced below.
                // l collects database names, and first and last hold its two ends.
                DateTime firstDateTime = DateTime.Now, lastDateTime = DateTime.Now;
                List<string> l = new List<string>();
                string first = "";
                string last = "";

                // The filter names do not match the series names: filterBackupSetDiff matches
                // BackupType.File and feeds the File series, and filterBackupSetDiffFull matches
                // BackupType.DifferentialDatabase and feeds the Differential series.
                DataFilter filterBackupSetFull = new DataFilter("BackupType", "System.Enum", DataFilterCondition.Equal, BackupType.Full);
                DataFilter filterBackupSetDiff = new DataFilter("BackupType", "System.Enum", DataFilterCondition.Equal, BackupType.File);
                DataFilter filterBackupSetTransactionLog = new DataFilter("BackupType", "System.Enum", DataFilterCondition.Equal, BackupType.TransactionLog);
                DataFilter filterBackupSetDiffFull = new DataFilter("BackupType", "System.Enum", DataFilterCondition.Equal, BackupType.DifferentialDatabase);
                DataFilter filterBackupSetDiffFile = new DataFilter("BackupType", "System.Enum", DataFilterCondition.Equal, BackupType.DifferentialFile);
                DataFilter filterUnknown = new DataFilter("BackupType", "System.Enum", DataFilterCondition.Equal, BackupType.Unknown);
                // Each series uses DatabaseName as the argument and StartDate as a DateTime value.
                // Its crosshair shows the value as month name and day, then the time.
                Series rSeriesBackupSetFull = new Series
                {
                    ArgumentScaleType = ScaleType.Auto,
                    ValueScaleType = ScaleType.DateTime,
                    ArgumentDataMember = "DatabaseName",
                    Name = "Full",
                    View = new PointSeriesView()
                };
                rSeriesBackupSetFull.ValueDataMembers.AddRange(new string[] { "StartDate" });
                rSeriesBackupSetFull.DataFilters.Add(filterBackupSetFull);
                rSeriesBackupSetFull.CrosshairLabelPattern = " {V:MMMM d} {V:H:mm tt}";
                rSeriesBackupSetFull.View.Color = Color.FromArgb(43, 87, 154);

                Series rSeriesBackupSetDiff = new Series
                {
                    ArgumentScaleType = ScaleType.Auto,
                    ValueScaleType = ScaleType.DateTime,
                    ArgumentDataMember = "DatabaseName",
                    Name = "File",
                    View = new PointSeriesView()
                };
                rSeriesBackupSetDiff.ValueDataMembers.AddRange(new string[] { "StartDate" });
                rSeriesBackupSetDiff.DataFilters.Add(filterBackupSetDiff);
                rSeriesBackupSetDiff.CrosshairLabelPattern = " {V:MMMM d} {V:H:mm tt}";
                rSeriesBackupSetDiff.View.Color = Color.FromArgb(155, 187, 89);

                Series rSeriesBackupSetLog = new Series
                {
                    ArgumentScaleType = ScaleType.Auto,
                    ValueScaleType = ScaleType.DateTime,
                    ArgumentDataMember = "DatabaseName",
                    Name = "Transaction log",
                    View = new PointSeriesView()
                };
                rSeriesBackupSetLog.ValueDataMembers.AddRange(new string[] { "StartDate" });
                rSeriesBackupSetLog.DataFilters.Add(filterBackupSetTransactionLog);
                rSeriesBackupSetLog.CrosshairLabelPattern = " {V:MMMM d} {V:H:mm tt}";
                rSeriesBackupSetLog.View.Color = Color.FromArgb(247, 150, 70);

                Series rSeriesBackupSetDiffFull = new Series
                {
                    ArgumentScaleType = ScaleType.Auto,
                    ValueScaleType = ScaleType.DateTime,
                    ArgumentDataMember = "DatabaseName",
                    Name = "Differential",
                    View = new PointSeriesView()
                };
                rSeriesBackupSetDiffFull.ValueDataMembers.AddRange(new string[] { "StartDate" });
                rSeriesBackupSetDiffFull.DataFilters.Add(filterBackupSetDiffFull);
                rSeriesBackupSetDiffFull.CrosshairLabelPattern = " {V:MMMM d} {V:H:mm tt}";
                rSeriesBackupSetDiffFull.View.Color = Color.FromArgb(192, 80, 77);

                Series rSeriesBackupSetDiffFile = new Series
                {
                    ArgumentScaleType = ScaleType.Auto,
                    ValueScaleType = ScaleType.DateTime,
                    ArgumentDataMember = "DatabaseName",
                    Name = "Differential file",
                    View = new PointSeriesView()
                };
                rSeriesBackupSetDiffFile.ValueDataMembers.AddRange(new string[] { "StartDate" });
                rSeriesBackupSetDiffFile.DataFilters.Add(filterBackupSetDiffFile);
                rSeriesBackupSetDiffFile.CrosshairLabelPattern = " {V:MMMM d} {V:H:mm tt}";
                rSeriesBackupSetDiffFile.View.Color = Color.FromArgb(75, 172, 198);

                Series rSeriesBackupSetUnknown = new Series
                {
                    ArgumentScaleType = ScaleType.Auto,
                    ValueScaleType = ScaleType.DateTime,
                    ArgumentDataMember = "DatabaseName",
                    Name = "Unknown",
                    View = new PointSeriesView()
                };
                rSeriesBackupSetUnknown.ValueDataMembers.AddRange(new string[] { "StartDate" });
                rSeriesBackupSetUnknown.DataFilters.Add(filterUnknown);
                rSeriesBackupSetUnknown.CrosshairLabelPattern = " {V:MMMM d} {V:H:mm tt}";
                rSeriesBackupSetUnknown.View.Color = Color.FromArgb(195, 214, 155);

                // Clearing again just before adding leaves exactly these six series, in the order
                // the legend lists them.
                chartServerDatabaseLoad.Series.Clear();
                chartServerDatabaseLoad.Series.Add(rSeriesBackupSetFull);
                chartServerDatabaseLoad.Series.Add(rSeriesBackupSetDiff);
                chartServerDatabaseLoad.Series.Add(rSeriesBackupSetLog);
                chartServerDatabaseLoad.Series.Add(rSeriesBackupSetDiffFull);
                chartServerDatabaseLoad.Series.Add(rSeriesBackupSetDiffFile);
                chartServerDatabaseLoad.Series.Add(rSeriesBackupSetUnknown);
                // Sorts rows by DatabaseName, descending. The key is read by reflection from each
                // item's runtime type and compared as an object, which works for string names
                // through the default comparer. Names B, A, C come out as C, B, A;
                // OrderByDescending is stable, so rows for the same database keep their original
                // order.
                List<BackupInfo> la = m_serverHistory.OrderByDescending(r => r.GetType().GetProperty("DatabaseName").GetValue(r, null)).ToList();
                chartServerDatabaseLoad.DataSource = la;

                // The model receives the sorted list la, not m_serverHistory itself.
                m_modelStatisticsDatabase.ServerHistory = la;
                if (m_serverHistory != null)
                {
                    // l gets each database name once, in the descending order of la. l.Contains
                    // scans the list for every row.
                    foreach (BackupInfo tBackupEntry in la)
                    {
                        if (!l.Contains(tBackupEntry.DatabaseName))
                        {
                            l.Add(tBackupEntry.DatabaseName);
                        }
                    }
                }

                XYDiagram diagramObject = chartServerDatabaseLoad.Diagram as XYDiagram;
                chartServerDatabaseLoad.Legend.Visibility = DevExpress.Utils.DefaultBoolean.True;
                // Rotated swaps the axes on screen: database names on AxisX run vertically, and
                // start dates on AxisY run horizontally.
                diagramObject.Rotated = true;
                diagramObject.DefaultPane.ScrollBarOptions.BarThickness = 15;
                diagramObject.AxisY.Tickmarks.MinorVisible = false;
                diagramObject.AxisX.Tickmarks.MinorVisible = false;

                if (m_serverHistory.Count > 0)
                {
                    // firstDateTime comes from the first element of m_serverHistory in its stored
                    // order, not from la or from the smallest StartDate. The upper bound is the
                    // current time.
                    firstDateTime = m_serverHistory.First().StartDate;
                    lastDateTime = DateTime.Now;

                    if (l.Count > 0)
                        {
                            first = l.First();
                            last = l.Last();
                        }
                        // With more than eight names, the view shows l[0] through l[7], the first
                        // eight in descending order, and the rest are reached by scrolling.
                        // Otherwise every name from first to last is visible.
                        if (l.Count > 8)
                        {
                            string start = l.ElementAt(7);
                            diagramObject.AxisX.VisualRange.Auto = false;
                            diagramObject.AxisX.VisualRange.SetMinMaxValues(first, start);
                            // Enable axis X scrolling.
                            diagramObject.EnableAxisXScrolling = true;
                        }
                        else
                        {
                            diagramObject.AxisX.VisualRange.Auto = false;
                            diagramObject.AxisX.VisualRange.SetMinMaxValues(first, last);
                        }
                    
                }

                // The Y whole range runs from firstDateTime to now, while the visible window is
                // the 14 days up to now. If now is noon, the window opens at noon fourteen days
                // earlier.
                diagramObject.AxisY.WholeRange.Auto = false;
                diagramObject.AxisY.WholeRange.SetMinMaxValues(firstDateTime, lastDateTime);

                diagramObject.AxisY.VisualRange.Auto = false;
                diagramObject.AxisY.VisualRange.SetMinMaxValues(lastDateTime.AddDays(-14), lastDateTime);

                // Enable axis X scrolling.
                diagramObject.EnableAxisXScrolling = true;
                // Grid lines are drawn only along the database-name axis; date grid lines, major
                // and minor, are hidden.
                diagramObject.AxisY.GridLines.Visible = false;
                diagramObject.AxisY.GridLines.MinorVisible = false;
                diagramObject.AxisX.GridLines.Visible = true;
                diagramObject.AxisX.GridLines.MinorVisible = false;

                diagramObject.AxisX.DateTimeScaleOptions.ScaleMode = ScaleMode.Automatic;
                diagramObject.AxisX.DateTimeScaleOptions.AggregateFunction = AggregateFunction.None;
                // AxisY, the date axis, aligns its grid to whole days.
                diagramObject.AxisY.DateTimeScaleOptions.GridAlignment = DateTimeGridAlignment.Day;
                diagramObject.AxisX.DateTimeScaleOptions.MeasureUnit = DateTimeMeasureUnit.Day;



                // Both axes of the pane can scroll, but only through the scroll bars, whose
                // thickness of 15 is set above. Mouse-drag and keyboard scrolling are off.
                diagramObject.DefaultPane.EnableAxisXScrolling = DevExpress.Utils.DefaultBoolean.True;
                diagramObject.DefaultPane.EnableAxisYScrolling = DevExpress.Utils.DefaultBoolean.True;
                diagramObject.ScrollingOptions.UseKeyboard = false;
                diagramObject.ScrollingOptions.UseMouse = false;
                diagramObject.ScrollingOptions.UseScrollBars = true;
                chartServerDatabaseLoad.BorderOptions.Visibility = DevExpress.Utils.DefaultBoolean.False;
                chartServerDatabaseLoad.CrosshairOptions.ShowArgumentLine = false;
                chartServerDatabaseLoad.CrosshairOptions.CrosshairLabelMode = CrosshairLabelMode.ShowForNearestSeries;
                chartServerDatabaseLoad.CrosshairOptions.SnapMode = CrosshairSnapMode.NearestValue;
                // The chart is redrawn before EmptyChart is called with an empty message and
                // false.
                chartServerDatabaseLoad.Refresh();
                EmptyChart(chartServerDatabaseLoad, "", ViewType.Point, null, 0, false);
            }

            // For an empty history only EmptyChart is called, with a message, a date and true.
            // Series and axis settings from an earlier call are not cleared in this branch.
            if (m_serverHistory.Count == 0)
            {
                EmptyChart(chartServerDatabaseLoad, "No backups found for the selected timeline", ViewType.Point, new DateTime(2008, 12, 26, 0, 0, 0), 0, true);
            }
        }

        /// <summary>
        /// Grid load
        /// </summary>
        /// <param name="databaseName">Name of the database</param>
        public BasicChart GridLoad(string databaseName)
        {
            // The counts are doubles so the percentage division below is done in floating point. 3
            // succeeded and 1 failed give 3 / 4 * 100 = 75, where integer division would give 0.
            double succeededCount = 0;
            double failedCount = 0;

            BasicChart l = new BasicChart();
            l.Database = databaseName;
            // Alerts come from a_alert, not from the a_history that SuccessFailJobs uses. Only
            // alerts whose DatabaseName equals databaseName exactly are counted, and results other
            // than Succeeded or Failed are skipped.
            foreach (AlertWrapper al in a_alert)
            {
                if (al.DatabaseName == databaseName)
                {
                    if (al.JobResultWrap == JobResult.Succeeded)
                    {
                        succeededCount++;
                    }

                    if (al.JobResultWrap == JobResult.Failed)
                    {
                        failedCount++;
                    }
                }
            }


            l.Success = (int)succeededCount;
            l.Failed = (int)failedCount;


            // Counters for the matching backups. A backup adds to at most one device counter and
            // one type counter, and device types other than Disk and Azure are not counted.
            int disk = 0,
                azure = 0,
                file = 0,
                full = 0,
                tran = 0,
                unknown = 0,
                diffDatabase = 0,
                diffFile = 0;
            // s and s2 track the largest and smallest Size; cs and cs2 track the largest and
            // smallest CompressedSize among compressed backups. A value of 0 means nothing has
            // been recorded yet.
            long s = 0,
                s2 = 0,
                cs = 0,
                cs2 = 0;

            foreach (BackupInfo info in m_serverHistory)

            {
                if (info.DatabaseName == databaseName)
                {

                    if (info.DeviceType == DeviceType.Disk)
                    {
                        disk++;
                    }

                    if (info.DeviceType == DeviceType.Azure)
                    {
                        azure++;
                    }

                    if (info.BackupType == BackupType.File)
                    {
                        file++;
                    }

                    if (info.BackupType == BackupType.Full)
                    {
                        full++;
                    }

                    if (info.BackupType == BackupType.TransactionLog)
                    {
                        tran++;
                    }

                    if (info.BackupType == BackupType.Unknown)
                    {
                        unknown++;
                    }

                    if (info.BackupType == BackupType.DifferentialDatabase)
                    {
                        diffDatabase++;
                    }

                    if (info.BackupType == BackupType.DifferentialFile)
                    {
                        diffFile++;
                    }
                    if (info.Compressed)
                    {
                        if (cs < info.CompressedSize)
                        {
                            cs = info.CompressedSize;
                        }

                        // cs2 == 0 lets the first compressed backup set the minimum. A zero size
                        // stored here is replaced by the next backup, because 0 again reads as
                        // unset. s2 below follows the same rule.
                        if (cs2 == 0 || cs2 > info.CompressedSize)
                        {
                            cs2 = info.CompressedSize;
                        }
                    }
                    if (s < info.Size)
                    {
                        s = info.Size;
                    }

                    if (s2 == 0 || s2 > info.Size)
                    {
                        s2 = info.Size;
                    }
                }
            }

            l.Disk = disk;
            l.Azure = azure;
            l.File = file;
            l.Full = full;
            l.TransactionLog = tran;
            l.Unknown = unknown;
            l.DiffDatabase = diffDatabase;
            l.DiffFile = diffFile;
            // Sizes are divided by 1048576 (2^20) using integer division, so fractions are
            // dropped: 1,572,864 becomes 1, and anything under 1048576 becomes 0. With no matching
            // backups, all four stay 0.
            l.Max = s / 1048576;
            l.Min = s2 / 1048576;
            l.MaxCompressed = cs / 1048576;
            l.MinCompressed = cs2 / 1048576;

            // Sum counts only Succeeded and Failed alerts, so other results do not affect it.
            l.Sum = (long)(succeededCount + failedCount);


            // If either count is zero, the percentage is set to 100 when only successes were
            // counted and to 0 otherwise, instead of dividing.
            if (succeededCount == 0 || failedCount == 0)
            {

                // When both counts are 0, SucceededPercent is 0. FailedPercent is not assigned in
                // this branch and keeps whatever value BasicChart gives it.
                l.SucceededPercent = (succeededCount == 0) ? 0 : 100;
            }
            else
            {
                // Both counts are non-zero here, so the divisor is positive. 3 succeeded and 1
                // failed give 75 and 25, and the two add up to 100 apart from floating-point
                // rounding.
                l.SucceededPercent = (succeededCount / (succeededCount + failedCount)) * 100;
                l.FailedPercent = (failedCount / (succeededCount + failedCount)) * 100;
            }

            return l;
        }
    }
}
