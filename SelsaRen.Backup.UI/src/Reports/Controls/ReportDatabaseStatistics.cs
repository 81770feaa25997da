/*
 * Builds a database's statistics report in three sections (charts, activities and backup history),
 * each a heading line over one detail line per item. The constructor creates every section band in
 * advance, so its visibility can be set before InitData fills it.
 */
using System.Linq;
using DevExpress.XtraReports.UI;
using SelsaRen.Backup.UI.Reports.Models;

namespace SelsaRen.Backup.UI.Reports.Controls
{
    /// <summary>The statistics of a database: its charts' figures, its job results and its backup history.</summary>
    public class ReportDatabaseStatistics : ModelReport
    {
        public ReportDatabaseStatistics() : base("ghCharts", "detailCharts", "ghActivities", "detailActivities", "ghBackupHistory", "detailBackupHistory")
        {
        }

        public void InitData(ModelStatisticsDatabase model, ModelHeader header, object node)
        {
            // The node is formatted with ToString, and a null node leaves only the prefix.
            AddHeader("Statistics: " + node, header);
            AddBand(BandKind.GroupHeader, "ghCharts", new[] { "Charts" });
            // A null collection gives an empty section that still shows its heading.
            AddBand(BandKind.Detail, "detailCharts", (model.BasicCharts ?? Enumerable.Empty<UI.Controls.BasicChart>()).Select(c => string.Join(" | ", c.Database, c.Full, c.File, c.TransactionLog)));
            AddBand(BandKind.GroupHeader, "ghActivities", new[] { "Activities" });
            AddBand(BandKind.Detail, "detailActivities", (model.AHistory ?? Enumerable.Empty<UI.Controls.AlertWrapper>())
                .Select(a => string.Join(" | ", a.Time, a.DatabaseName, a.JobResultWrap)));
            AddBand(BandKind.GroupHeader, "ghBackupHistory", new[] { "Backup history" });
            AddBand(BandKind.Detail, "detailBackupHistory", (model.MHistory ?? Enumerable.Empty<Shared.BackupInfo>())
                .Select(b => string.Join(" | ", b.StartDate, b.EndDate, b.BackupType, b.Size)));
        }
    }
}
