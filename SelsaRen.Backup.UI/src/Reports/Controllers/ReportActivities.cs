/*
 * Turns the checked rows of an activities grid into an ActivitiesReport. Each checked row becomes
 * a ModelActivities filled from that row's displayed cell text. A ModelHeader is then built from
 * the user settings, and the list and header are handed together to the report's InitData.
 */
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Reports.Controls;
using SelsaRen.Backup.UI.Reports.Models;
using DevExpress.XtraGrid.Views.Base;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Reports.Controllers
{
    public class ReportActivities
    {        
        public ActivitiesReport ReportControllerActivities(GridViewHelper gridViewAlerts)
        {

            List<ModelActivities> data = new List<ModelActivities>();

            // GetCheckedRows yields row handles that are passed back into the GridView; with no
            // rows checked the report receives an empty list.
            foreach (int item in  gridViewAlerts.GetCheckedRows())
            {
                var model = new ModelActivities();
              // Display text is used, so values arrive formatted as the grid shows them, not as
              // raw typed values; note the ServerInstance column feeds Server and Time feeds Date.
              model.Result = gridViewAlerts.GridView.GetRowCellDisplayText(item, "Result");
              model.Action = gridViewAlerts.GridView.GetRowCellDisplayText(item, "Action");
              model.Database = gridViewAlerts.GridView.GetRowCellDisplayText(item, "Database");
              model.Server = gridViewAlerts.GridView.GetRowCellDisplayText(item, "ServerInstance");
              model.Date = gridViewAlerts.GridView.GetRowCellDisplayText(item, "Time");
              model.Duration = gridViewAlerts.GridView.GetRowCellDisplayText(item, "Duration");
              model.User = gridViewAlerts.GridView.GetRowCellDisplayText(item, "User");
              model.Message = gridViewAlerts.GridView.GetRowCellDisplayText(item, "Message");

              data.Add(model);
            }

            var controlActivities = new ActivitiesReport();

            Settings settings = Settings.Default;

            var modelHeader = new ModelHeader();

            // Each header field is filled only when its check flag is set; otherwise an empty
            // string leaves it blank in the report.
            if (settings.chLegal)
            {
                modelHeader.Legal = settings.txtLegal;
            }
            else
            {
                modelHeader.Legal = "";
            }

            if (settings.chAuthor)
            {
                modelHeader.Author = settings.txtAuthor;
            }
            else
            {
                modelHeader.Author = "";
            }

            if (settings.chDateTime)
            {
                // DateFormatType1 indexes the shared DatesFormats table to choose the pattern
                // applied to the current local time.
                string format = HelpsArrays.DatesFormats[Settings.Default.DateFormatType1];
                modelHeader.Date = DateTime.Now.ToString(format);
            }
            else
            {
                modelHeader.Date = "";
            }
            controlActivities.InitData(data, modelHeader);

            return controlActivities;
        }
    }
}
