using System;
using System.Drawing;
using System.Windows.Forms;
using SelsaRen.Backup.Shared;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraCharts;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.ViewInfo;
using SelsaRen.Common.UI;
using DevExpress.XtraEditors;

namespace SelsaRen.Backup.UI.Controls
{
    public partial class Statistic : DevExpress.XtraEditors.XtraUserControl
    {
        #region Statistic

        //methods
        
        /// <summary>
        /// Once a series point of the disk usage chart is drawn, show the total of all series as its label
        /// </summary>
        /// <param name="sender"> chart </param>
        /// <param name="e"> e.SeriesPoint </param>
        private void chartBarDiskUsage_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
        {


            if (e.Series.Name == "TotalUsage")
            {
                // The total series only carries the label, so it is kept out of the legend.
                e.Series.ShowInLegend = false;
                e.Series.CrosshairLabelVisibility = DevExpress.Utils.DefaultBoolean.True;

                int index = e.Series.Points.IndexOf(e.SeriesPoint);

                // The label is the sum of the first value of the point at the same index in series
                // 0 to 4, so the chart must hold at least five series, each with as many points as
                // this one; for example 10, 20, 5, 0 and 3 give the label "38".
                string l = (chartBarDiskUsage.Series[0].Points[index].Values[0] + chartBarDiskUsage.Series[1].Points[index].Values[0] +
                                    chartBarDiskUsage.Series[2].Points[index].Values[0] + chartBarDiskUsage.Series[3].Points[index].Values[0] +
                                    chartBarDiskUsage.Series[4].Points[index].Values[0]).ToString();

                e.LabelText = string.Format("{0}", l);

            }

        }

        /// <summary>
        /// Once a series point of the number of backups chart is drawn, show the total of all series as its label
        /// </summary>
        /// <param name="sender"> chart </param>
        /// <param name="e"> e.SeriesPoint </param>
        private void chartBarNumberOfBackups_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
        {

            if (e.Series.Name == "TotalUsage")
            {
                e.Series.ShowInLegend = false;
                e.Series.CrosshairLabelVisibility = DevExpress.Utils.DefaultBoolean.True;

                int index = e.Series.Points.IndexOf(e.SeriesPoint);

                // The label is the sum of the point at the same index in series 0 to 4, so the
                // chart must hold at least five series with equal point counts; for example 2, 1,
                // 0, 4 and 3 give "10".
                string l = (chartBarNumberOfBackups.Series[0].Points[index].Values[0] + chartBarNumberOfBackups.Series[1].Points[index].Values[0] +
                                    chartBarNumberOfBackups.Series[2].Points[index].Values[0] + chartBarNumberOfBackups.Series[3].Points[index].Values[0] +
                                    chartBarNumberOfBackups.Series[4].Points[index].Values[0]).ToString();

                e.LabelText = string.Format("{0}", l);

            }

        }

        /// <summary>
        /// Once a series point of the duration per database chart is drawn, show the total duration of all series as its label
        /// </summary>
        /// <param name="sender"> chart </param>
        /// <param name="e"> e.SeriesPoint </param>
        private void chartBarDurationPerDatabase_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
        {

            if (e.Series.Name == "TotalDuration")
            {
                e.Series.ShowInLegend = false;
                e.Series.CrosshairLabelVisibility = DevExpress.Utils.DefaultBoolean.True;

                int index = e.Series.Points.IndexOf(e.SeriesPoint);

                // The five values are seconds, and the sum is shown as a TimeSpan; for example 30,
                // 45, 60, 0 and 15 seconds give 150 seconds, shown as "00:02:30".
                string l = TimeSpan.FromSeconds(chartBarDurationPerDatabase.Series[0].Points[index].Values[0] + chartBarDurationPerDatabase.Series[1].Points[index].Values[0] +
                                    chartBarDurationPerDatabase.Series[2].Points[index].Values[0] + chartBarDurationPerDatabase.Series[3].Points[index].Values[0] +
                                    chartBarDurationPerDatabase.Series[4].Points[index].Values[0]).ToString();

                e.LabelText = string.Format("{0}", l);

            }

        }

        /// <summary>
        /// Refresh chart diagrams in statistic
        /// </summary>
        public async void RefreshChartDiagrams()
        {
            // Passing null asks LoadHistory to reload the charts without a specific database;
            // async void means callers cannot await the reload or catch its errors.
            await LoadHistory((object)null);
        }

        /// <summary>
        /// Once a point of the backup destination pie chart is drawn, set its legend text and colors
        /// </summary>
        /// <param name="sender"> chart </param>
        /// <param name="e"> e.SeriesPoint </param>
        private void chartURL_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
        {
            // With history rows the points get their own colors; with none, the pie is drawn as a
            // transparent fill with a colored outline.
            if (m_history.Count > 0)
            {
                if (e.SeriesPoint.Argument == "File")
                {
                    e.LegendText = "File";
                    e.SeriesDrawOptions.Color = Color.FromArgb(43, 87, 154);
                
                }

                if (e.SeriesPoint.Argument == "Url")
                {
                    e.LegendText = "Url";
                    e.SeriesDrawOptions.Color = Color.FromArgb(155, 187, 89);
                }
             
                // The legend draw options are assumed to be PieDrawOptions; any other type leaves
                // this null and the next line throws.
                PieDrawOptions pieDrawOptions = e.LegendDrawOptions as PieDrawOptions;
                pieDrawOptions.FillStyle.FillMode = FillMode.Solid;

                // The legend text set above decides the colors; the dark gray skin uses white text
                // so it stays readable on the dark background.
                if (e.LegendText == "File")
                {
                    if (SelsaRen.Backup.UI.Settings.Default.Skin == Shared.Theme.DarkGray)
                    {
                        e.LegendTextColor = Color.White;
                        e.Series.Label.TextColor = Color.White;
                    }
                    else
                    {
                        e.Series.Label.TextColor = Color.FromArgb(43, 87, 154);
                        e.LegendTextColor = Color.FromArgb(43, 87, 154);
                    }
                    pieDrawOptions.Color = Color.FromArgb(43, 87, 154);

                }
                if (e.LegendText == "Url")
                {
                    if (SelsaRen.Backup.UI.Settings.Default.Skin == Shared.Theme.DarkGray)
                    {
                        e.LegendTextColor = Color.White;
                    }
                    else
                    {
                        e.LegendTextColor = Color.FromArgb(155, 187, 89);
                    }
                    pieDrawOptions.Color = Color.FromArgb(155, 187, 89);
                }
            }
            else if (m_history.Count == 0)
            {
                // With no history only the outline and the label stay visible, so the empty pie
                // still shows its shape.
                PieDrawOptions drawoption = (PieDrawOptions)e.SeriesDrawOptions;
                drawoption.FillStyle.FillMode = FillMode.Solid;
                drawoption.Border.Color = Color.FromArgb(43, 87, 154);
                e.SeriesDrawOptions.Color = Color.Transparent;
                e.Series.Label.Border.Color =  Color.Transparent;

                if (SelsaRen.Backup.UI.Settings.Default.Skin == Shared.Theme.DarkGray)
                {
                    e.Series.Label.TextColor = Color.White;
                }
                else
                {
                    e.Series.Label.TextColor = Color.FromArgb(43, 87, 154);
                }

            }

        }

        /// <summary>
        /// Once a point of the job success pie chart is drawn, set its legend text and colors
        /// </summary>
        /// <param name="sender"> chart </param>
        /// <param name="e"> e.SeriesPoint </param>
        private void chartJobSuccess_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
        {
            // With history rows the points get their own colors; with none, the pie is drawn as a
            // transparent fill with a colored outline.
            if (a_history.Count > 0)
            {
                if (e.SeriesPoint.Argument == "Success")
                {
                    e.LegendText = "Succeeded";
                    e.SeriesDrawOptions.Color = Color.FromArgb(43, 87, 154);
                }

                if (e.SeriesPoint.Argument == "Fail")
                {
                    e.LegendText = "Failed";
                    e.SeriesDrawOptions.Color = Color.FromArgb(192, 80, 77);
                }

                // The legend draw options are assumed to be PieDrawOptions; any other type leaves
                // this null and the next line throws.
                PieDrawOptions options = e.LegendDrawOptions as PieDrawOptions;
                options.FillStyle.FillMode = FillMode.Solid;

                if (e.LegendText == "Succeeded")
                {
                    if (SelsaRen.Backup.UI.Settings.Default.Skin == Shared.Theme.DarkGray)
                    {
                        e.Series.Label.TextColor = Color.White;
                        e.LegendTextColor = Color.White;
                    }
                    else
                    {
                        e.Series.Label.TextColor = Color.FromArgb(43, 87, 154);
                        e.LegendTextColor = Color.FromArgb(43, 87, 154);
                    }
                    options.Color = Color.FromArgb(43, 87, 154);
                }

                if (e.LegendText == "Failed")
                {
                    if (SelsaRen.Backup.UI.Settings.Default.Skin == Shared.Theme.DarkGray)
                    {
                        e.LegendTextColor = Color.White;
                    }
                    else
                    {
                        e.LegendTextColor = Color.FromArgb(43, 87, 154);
                    }
                    options.Color = Color.FromArgb(192, 80, 77);
                }
            }
            else if (a_history.Count == 0)
            {
                // With no history only the outline and the label stay visible, so the empty pie
                // still shows its shape.
                PieDrawOptions drawoption = (PieDrawOptions)e.SeriesDrawOptions;
                drawoption.FillStyle.FillMode = FillMode.Solid;
                drawoption.Border.Color = Color.FromArgb(43, 87, 154);
                e.SeriesDrawOptions.Color = Color.Transparent;
                e.Series.Label.Border.Color = Color.Transparent;

                if (SelsaRen.Backup.UI.Settings.Default.Skin == Shared.Theme.DarkGray)
                {
                    e.Series.Label.TextColor = Color.White;
                }
                else
                {
                    e.Series.Label.TextColor = Color.FromArgb(43, 87, 154);
                }

            }
        }

        /// <summary>
        /// Handling right draw grid diskUsage
        /// </summary>
        /// <param name="sender"> grid </param>
        /// <param name="e"> RowCellCustomDrawEventArgs </param>
        private void gridViewDiskUsage_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {

            if (e.Column.FieldName == "DatabaseName")
            {
                var edit = e.Column.ColumnEdit;
                GridCellInfo cell = e.Cell as GridCellInfo;
                var selectedRow = gridViewDiskUsage.GetRow(e.RowHandle) as DiskUsageWrapper;
                if (selectedRow != null)
                {
                    // The system databases master, msdb, tempdb and model are drawn in italics;
                    // every row gets the same folder icon.
                    if (selectedRow.DatabaseName == "master" || selectedRow.DatabaseName == "msdb" || selectedRow.DatabaseName == "tempdb" || selectedRow.DatabaseName == "model")
                    {
                        ((TextEditViewInfo)cell.ViewInfo).ContextImage = Icons.DB_Folder.Small();

                        e.Appearance.FontStyleDelta = FontStyle.Italic;
                    }
                    else
                    {
                        ((TextEditViewInfo)cell.ViewInfo).ContextImage = Icons.DB_Folder.Small();

                    }
                }
            }
        }

        /// <summary>
        /// Handling right draw grid numberOfBackups
        /// </summary>
        /// <param name="sender"> grid </param>
        /// <param name="e"> RowCellCustomDrawEventArgs </param>
        private void gridViewNumberOfBackups_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {

            if (e.Column.FieldName == "DatabaseName")
            {
                var edit = e.Column.ColumnEdit;
                GridCellInfo cell = e.Cell as GridCellInfo;
                var selectedRow = gridViewNumberOfBackups.GetRow(e.RowHandle) as NumberOfBackupsWrapper;
                if (selectedRow != null)
                {
                    // The system databases master, msdb, tempdb and model are drawn in italics;
                    // every row gets the same folder icon.
                    if (selectedRow.DatabaseName == "master" || selectedRow.DatabaseName == "msdb" || selectedRow.DatabaseName == "tempdb" || selectedRow.DatabaseName == "model")
                    {
                        ((TextEditViewInfo)cell.ViewInfo).ContextImage = Icons.DB_Folder.Small();

                        e.Appearance.FontStyleDelta = FontStyle.Italic;
                    }
                    else
                    {
                        ((TextEditViewInfo)cell.ViewInfo).ContextImage = Icons.DB_Folder.Small();

                    }
                }
            }
        }

        /// <summary>
        /// Handling right draw grid DurationPerDatabase
        /// </summary>
        /// <param name="sender"> grid </param>
        /// <param name="e"> RowCellCustomDrawEventArgs </param>
        private void gridViewDurationPerDatabase_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {

            if (e.Column.FieldName == "DatabaseName")
            {
                var edit = e.Column.ColumnEdit;
                GridCellInfo cell = e.Cell as GridCellInfo;
                var selectedRow = gridViewDurationPerDatabase.GetRow(e.RowHandle) as DurationWrapper;
                if (selectedRow != null)
                {
                    // The system databases master, msdb, tempdb and model are drawn in italics;
                    // every row gets the same folder icon.
                    if (selectedRow.DatabaseName == "master" || selectedRow.DatabaseName == "msdb" || selectedRow.DatabaseName == "tempdb" || selectedRow.DatabaseName == "model")
                    {
                        ((TextEditViewInfo)cell.ViewInfo).ContextImage = Icons.DB_Folder.Small();

                        e.Appearance.FontStyleDelta = FontStyle.Italic;
                    }
                    else
                    {
                        ((TextEditViewInfo)cell.ViewInfo).ContextImage = Icons.DB_Folder.Small();

                    }
                }
            }
        }

        /// <summary>
        /// Handling right draw grid BasicCharts
        /// </summary>
        /// <param name="sender"> grid </param>
        /// <param name="e"> RowCellCustomDrawEventArgs </param>
        private void gridViewBasicCharts_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {

            if (e.Column.FieldName == "Database")
            {
                var edit = e.Column.ColumnEdit;
                GridCellInfo cell = e.Cell as GridCellInfo;

                    BasicChart info = gridViewBasicCharts.GetRow(e.RowHandle) as BasicChart;
                    if (info != null)
                    {
                     var type = info.GetType();
                        // The system databases master, msdb, tempdb and model are drawn in
                        // italics; every row gets the same folder icon.
                        if (info.Database == "master" || info.Database == "msdb" || info.Database == "tempdb" || info.Database == "model")
                        {
                            ((TextEditViewInfo)cell.ViewInfo).ContextImage = Icons.DB_Folder.Small();

                            e.Appearance.FontStyleDelta = FontStyle.Italic;
                        }
                        else
                        {
                            ((TextEditViewInfo)cell.ViewInfo).ContextImage = Icons.DB_Folder.Small();
                        }
                    }                
            }
        }

        /// <summary>
        /// Handling right draw grid jobs
        /// </summary>
        /// <param name="sender"> grid </param>
        /// <param name="e"> RowCellCustomDrawEventArgs </param>
        private void gridViewJobs_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {

            if (e.Column.FieldName == "Database")
            {
                var edit = e.Column.ColumnEdit;
                GridCellInfo cell = e.Cell as GridCellInfo;
       
                    BasicChart jo = gridViewJobs.GetRow(e.RowHandle) as BasicChart;
                    if (jo != null)
                    {
                        // The system databases master, msdb, tempdb and model are drawn in
                        // italics; every row gets the same folder icon.
                        if (jo.Database == "master" || jo.Database == "msdb" || jo.Database == "tempdb" || jo.Database == "model")
                        {
                            ((TextEditViewInfo)cell.ViewInfo).ContextImage = Icons.DB_Folder.Small();

                            e.Appearance.FontStyleDelta = FontStyle.Italic;
                        }
                        else
                        {
                            ((TextEditViewInfo)cell.ViewInfo).ContextImage = Icons.DB_Folder.Small();

                        }
                    }
            }
        }

        /// <summary>
        /// Followes right success or failed percent of job, relative on sum of jobs
        /// </summary>
        /// <param name="sender"> grid </param>
        /// <param name="e"> e </param>
        private void gridViewJobs_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            GridView view = sender as GridView;
            if (e.Column.FieldName == "columnSuccessPercent")
            {
                // A row with no jobs gets 0 percent instead of a division by zero.
                if (Convert.ToInt32(view.GetListSourceRowCellValue(e.ListSourceRowIndex, "columnSumJobs")) == 0)
                {
                    // Integer division truncates the percentage; for example 2 successes of 3 jobs
                    // give 66, not 67.
                    e.Value = 0;
                }
                else
                e.Value = Convert.ToInt32(view.GetListSourceRowCellValue(e.ListSourceRowIndex, "Success")) * 100 / Convert.ToInt32(view.GetListSourceRowCellValue(e.ListSourceRowIndex, "columnSumJobs"));

            }
            else if (e.Column.FieldName == "columnFailPercent")
            {
                // A row with no jobs gets 0 percent instead of a division by zero.
                if (Convert.ToInt32(view.GetListSourceRowCellValue(e.ListSourceRowIndex, "columnSumJobs")) == 0)
                {
                    e.Value = 0;
                }
                else
                    e.Value = Convert.ToInt32(view.GetListSourceRowCellValue(e.ListSourceRowIndex, "Failed")) * 100 / Convert.ToInt32(view.GetListSourceRowCellValue(e.ListSourceRowIndex, "columnSumJobs"));

            }
        }


        #region Set Selected Row in grids when open Statistic

        /// <summary>
        /// Keep the focused row in BasicCharts grid and load history of the selected database
        /// </summary>
        /// <param name="sender"> grid </param>
        /// <param name="e"> e </param>
        private async void gridViewBasicCharts_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // The first two FocusedRowChanged events are ignored, so focus changes raised while
            // the grid is being filled do not trigger a history load; only the third and later
            // events are handled.
            if (firstLoadBasic < 2)
            {
                firstLoadBasic++;
                return;
            }

            // Focus is pushed back to the handle recorded by MouseDown, KeyDown or EndSorting, so
            // the grid keeps the row the user picked even when the grid itself moves focus.
            gridViewBasicCharts.FocusedRowHandle = GridHandlerBasic;
            try
            {
                // History is reloaded only after a user action set activeBasic; the flag is
                // cleared after the load, so focus changes made in code do not load again.
                if (activeBasic)
                {
                    var database = gridViewBasicCharts.GetFocusedRowCellValue("Database").ToString();
                    // The selected node must be a DatabaseInfo; its address is reused and only the
                    // database name comes from the focused row.
                    var databaseInfo = new DatabaseInfo((m_selectedNode as DatabaseInfo).Address, database);

                    await LoadHistory(databaseInfo);

                    activeBasic = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// Keep the focused row in Jobs grid and load history of the selected database
        /// </summary>
        /// <param name="sender"> grid </param>
        /// <param name="e"> e </param>
        private async void gridViewJobs_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // The first two FocusedRowChanged events are ignored, so focus changes raised while
            // the grid is being filled do not trigger a history load; only the third and later
            // events are handled.
            if (firstLoadJob < 2)
            {
                firstLoadJob++;
                return;
            }

            // Focus is pushed back to the handle recorded by MouseDown, KeyDown or EndSorting, so
            // the grid keeps the row the user picked even when the grid itself moves focus.
            gridViewJobs.FocusedRowHandle = GridHandlerJob;
            try
            {
                // History is reloaded only after a user action set activeJob; the flag is cleared
                // after the load, so focus changes made in code do not load again.
                if (activeJob)
                {
                    string database = gridViewJobs.GetFocusedRowCellValue("Database").ToString();
                    // The selected node must be a DatabaseInfo; its address is reused and only the
                    // database name comes from the focused row.
                    var databaseInfo = new DatabaseInfo((m_selectedNode as DatabaseInfo).Address, database);

                    await LoadHistory(databaseInfo);

                    activeJob = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// Set focused row handler when sorting BasicCharts grid
        /// </summary>
        /// <param name="sender"> grid </param>
        /// <param name="e"> e </param>
        private void gridViewBasicCharts_EndSorting(object sender, EventArgs e)
        {
            // Sorting changes row handles, so the handle of the row showing DBName is looked up
            // again and refocused instead of keeping the old handle.
            GridHandlerBasic = FindRowHandler(gridViewBasicCharts, DBName);
            gridViewBasicCharts.FocusedRowHandle = GridHandlerBasic;
        }

        /// <summary>
        /// Set focused row handler when sorting Jobs grid
        /// </summary>
        /// <param name="sender"> grid </param>
        /// <param name="e"> e </param>
        private void gridViewJobs_EndSorting(object sender, EventArgs e)
        {
            // Sorting changes row handles, so the handle of the row showing DBName is looked up
            // again and refocused instead of keeping the old handle.
            GridHandlerJob = FindRowHandler(gridViewJobs, DBName);
            gridViewJobs.FocusedRowHandle = GridHandlerJob;
        }

        /// <summary>
        /// Set focused row handler when mouse down in BasicCharts grid
        /// </summary>
        /// <param name="sender"> grid </param>
        /// <param name="e"> MouseEventArgs e</param>
        private void gridViewBasicCharts_MouseDown(object sender, MouseEventArgs e)
        {

            GridHitInfo hitInfo = gridViewBasicCharts.CalcHitInfo(e.X, e.Y);
            // Only clicks on a data row count; clicks on headers or empty space keep the previous
            // handle and do not arm a reload.
            if (hitInfo.InRow)
            {
                GridHandlerBasic = hitInfo.RowHandle;
                activeBasic = true;
            }
        }

        /// <summary>
        /// Set focused row handler when mouse down in Jobs grid
        /// </summary>
        /// <param name="sender"> grid </param>
        /// <param name="e"> MouseEventArgs e </param>
        private void gridViewJobs_MouseDown(object sender, MouseEventArgs e)
        {
            GridHitInfo hitInfo = gridViewJobs.CalcHitInfo(e.X, e.Y);
            // Only clicks on a data row count; clicks on headers or empty space keep the previous
            // handle and do not arm a reload.
            if (hitInfo.InRow)
            {
                GridHandlerJob = hitInfo.RowHandle;
                activeJob = true;
            }
        }

        /// <summary>
        /// Set focused row handler when key down in Jobs grid
        /// </summary>
        /// <param name="sender"> grid </param>
        /// <param name="e"> KeyEventArgs e </param>
        private void gridViewJobs_KeyDown(object sender, KeyEventArgs e)
        {
            GridView view = sender as GridView;

            if (e.KeyCode == Keys.Up)
            {
                // The focused handle is moved here before the grid handles the key, and the result
                // is stored, so the FocusedRowChanged handler refocuses the same row and loads its
                // history.
                GridHandlerJob = view.FocusedRowHandle -= 1;
                activeJob = true;
            }
            else if (e.KeyCode == Keys.Down)
            {
                // The focused handle is moved here before the grid handles the key, and the result
                // is stored, so the FocusedRowChanged handler refocuses the same row and loads its
                // history.
                GridHandlerJob = view.FocusedRowHandle += 1;
                activeJob = true;
            }
        }

        /// <summary>
        /// Set focused row handler when key down in BasicCharts grid
        /// </summary>
        /// <param name="sender"> grid </param>
        /// <param name="e"> KeyEventArgs e </param>
        private void gridViewBasicCharts_KeyDown(object sender, KeyEventArgs e)
        {
           GridView view = sender as GridView;

            if (e.KeyCode == Keys.Up)
            {
                // The focused handle is moved here before the grid handles the key, and the result
                // is stored, so the FocusedRowChanged handler refocuses the same row and loads its
                // history.
                GridHandlerBasic = view.FocusedRowHandle -= 1;
                activeBasic = true;
            }
            else if (e.KeyCode == Keys.Down)
            {
                // The focused handle is moved here before the grid handles the key, and the result
                // is stored, so the FocusedRowChanged handler refocuses the same row and loads its
                // history.
                GridHandlerBasic = view.FocusedRowHandle += 1;
                activeBasic = true;
            }

        }

        #endregion
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
