/*
 * Extends the partial Statistic control with the two export formats and a static slot for the
 * chosen one.
 */
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using SelsaRen.Backup.Shared;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using SelsaRen.Backup.UI.Classes;
using DevExpress.XtraEditors.Controls;
using DevExpress.LookAndFeel;
using DevExpress.XtraReports.UI;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace SelsaRen.Backup.UI.Controls
{
    /// <summary>
    /// Control that shows statistics
    /// </summary>
    public partial class Statistic : XtraUserControl
    {
        internal static class StatisticsExportInfo
        {
            /// <summary>
            /// Static, so every Statistic instance shares it; until assigned it holds Pdf, the
            /// enum's zero value.
            /// </summary>
            public static StatisticsExportFormat ExportFormat { get; set; }
        }

        public enum StatisticsExportFormat { Pdf, Html };
    }
}
