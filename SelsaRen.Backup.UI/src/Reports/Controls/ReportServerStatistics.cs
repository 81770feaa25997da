/*
 * Builds a server's statistics report as three sections (disk use, backup counts and durations),
 * each a group header followed by one text line per database. The constructor hands the six band
 * names to the base report, and InitData fills the bands with those same names, so a renamed band
 * must change in both places.
 */
using System.Linq;
using DevExpress.XtraReports.UI;
using SelsaRen.Backup.UI.Reports.Models;

namespace SelsaRen.Backup.UI.Reports.Controls
{
    /// <summary>The statistics of a server: disk use, number of backups and durations per database.</summary>
    public class ReportServerStatistics : ModelReport
    {
        public ReportServerStatistics() : base("ghBackupDiskUsage", "detailDiskUsage", "ghBackupsPerDatabase", "detailNumberOfBackups", "ghDurationPerDatabase", "detailDurationOfDatabaseBackups")
        {
        }

        public void InitData(ModelStatisticsServer model, ModelHeader header)
        {
            AddHeader("Statistics: " + model.ServerName, header);
            AddBand(BandKind.GroupHeader, "ghBackupDiskUsage", new[] { "Backup disk usage (MB): database | full | differential | log | files | differential files | total" });
            // Each row becomes one " | "-joined line in the column order of the heading above it;
            // for example, a database "Sales" with 10, 2, 1, 0, 0 and 13 gives "Sales | 10 | 2 | 1
            // | 0 | 0 | 13".
            AddBand(BandKind.Detail, "detailDiskUsage", model.diskUsageWrapper.Select(d => string.Join(" | ",
                d.DatabaseName, d.Full, d.Differential, d.TransactionLog, d.FullFilesOrFilegroups, d.DifferentialFiles, d.TotalUsage)));
            AddBand(BandKind.GroupHeader, "ghBackupsPerDatabase", new[] { "Number of backups" });
            // Same column order as the disk-use rows, with the count total last, though this
            // heading names no columns.
            AddBand(BandKind.Detail, "detailNumberOfBackups", model.numberOfBackupsWrapper.Select(d => string.Join(" | ",
                d.DatabaseName, d.Full, d.Differential, d.TransactionLog, d.FullFilesOrFilegroups, d.DifferentialFiles, d.TotalCount)));
            AddBand(BandKind.GroupHeader, "ghDurationPerDatabase", new[] { "Duration" });
            AddBand(BandKind.Detail, "detailDurationOfDatabaseBackups", model.durationWrapper.Select(d => string.Join(" | ",
                d.DatabaseName, d.Full, d.Differential, d.TransactionLog, d.FullFilesOrFilegroups, d.DifferentialFiles, d.TotalDuration)));
        }
    }
}
