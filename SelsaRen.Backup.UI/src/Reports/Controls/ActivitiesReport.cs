/*
 * Renders the chosen activities as a text report. AddHeader fills the report header that the base
 * constructor creates. The group header and detail bands are created by AddBand on first use.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraReports.UI;
using SelsaRen.Backup.UI.Reports.Models;

namespace SelsaRen.Backup.UI.Reports.Controls
{
    /// <summary>The activities chosen in the list, one line each.</summary>
    public class ActivitiesReport : ModelReport
    {
        public void InitData(List<ModelActivities> activities, ModelHeader header)
        {
            AddHeader("Activities", header);
            // Column names, in the same order as the fields joined into each detail line.
            AddBand(BandKind.GroupHeader, "ghActivities", new[] { "Result | Action | Database | Server | Date | Duration | User | Message" });
            AddBand(BandKind.Detail, "detailActivities", activities.Select(a =>
                string.Join(" | ", a.Result, a.Action, a.Database, a.Server, a.Date, a.Duration, a.User, a.Message)));
        }
    }
}
