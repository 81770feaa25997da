/*
 * Shows the alert history held by AlertMonitor in a grid with check-box rows, and lets the user
 * filter, delete and export it. RefreshAlerts rebuilds the grid's data source from
 * AlertMonitor.Instance.Alerts, keeping only the result kinds whose Filter* setting is on. The
 * context-menu items call the delete, filter and CSV, HTML, XML and PDF export methods. The
 * delete-checked and export paths read the ticked rows through the shared GridViewHelper, so they
 * act on the check boxes rather than on the focused row. The HTML and XML exports add an optional
 * header of legal text, author and date taken from the user Settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Xml;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Forms;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Backup.UI.Reports;
using SelsaRen.Backup.UI.Reports.Controllers;
using SelsaRen.Backup.UI.Reports.Controls;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI;
using SelsaRen.Common.UI.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using IconsExtensions = SelsaRen.Common.UI.IconsExtensions;
using System.IO;
using System.Text;

namespace SelsaRen.Backup.UI.Controls
{
    public partial class Activities : XtraUserControl
    {
        /// <summary>
        /// Created in the constructor around gridViewAlerts. The export and delete methods use it
        /// to get the handles of the ticked rows, so it must exist before any menu item can fire.
        /// </summary>
        GridViewHelper m_gridViewHelper;

        /// <summary>
        /// The order of steps matters. The designer code creates the controls, and only then can
        /// SetIcons fill them and the helper attach to the view and the popup menu.
        /// </summary>
        public Activities()
        {
            // Prevent ImagesComparer to using Crypto Service provider because of exceptions 
            // in contstructor when using strong package and Windows Server 2008
            DevExpress.XtraEditors.Controls.ImagesComparer.CryptoServiceProvider =
                DevExpress.XtraEditors.Controls.CryptoServiceProvider.SHA1CryptoServiceProvider;
            
            // Builds the grid, the columns, the popup menu and the bar manager. It also subscribes
            // the control's own handlers, including gridViewAlerts_PopupMenuShowing.
            InitializeComponent();

            // Replaces the designer images with icons, and fills the Result combo's value-to-image
            // table that the grid uses to draw each result.
            SetIcons();
           
            // The bar manager shares the collection just filled by SetIcons, so bar items and the
            // Result column use the same images.
            barManager.Images = imageCollection;

            // Turns on the helper's multi-selection handling for the view, which GetCheckedRows
            // relies on later.
            m_gridViewHelper = new GridViewHelper(gridViewAlerts);
            m_gridViewHelper.SetupMultiSelection();

            // Header painting and mouse-down on the view go through the helper, which handles the
            // check-box column header and clicks on it.
            gridViewAlerts.CustomDrawColumnHeader
                += m_gridViewHelper.GridView_CustomDrawColumnHeader;

            gridViewAlerts.MouseDown
                += m_gridViewHelper.GridView_MouseDown;

            // Adds the helper's own bar item link to the popup menu that the designer built.
            m_gridViewHelper.AddBarItemLinkToExistingPopup(popupMenu, -1);

            // Subscribed after InitializeComponent, so this runs after
            // gridViewAlerts_PopupMenuShowing for the same event.
            this.gridViewAlerts.PopupMenuShowing
                += m_gridViewHelper.GridView_PopupMenuShowing;
        }

        /// <summary>
        /// Raised with Context.Activities whenever the grid gets focus, so a listener can tell that
        /// this view is the active one.
        /// </summary>
        public event Action<Context> ContextChanged;

        #region Public methods
        
        /// <summary>
        /// Checks selected activities before deletion 
        /// </summary>
        /// <returns>returns if no activities was selected</returns>
        public bool CheckSelectedActivities()
        {
            // Counts ticked check boxes, not highlighted rows. When none are ticked it shows a
            // notice and reports false so the caller can stop.
            if (m_gridViewHelper.GetCheckedRows().Length == 0)
            {
              MetroMessage.Info(this, Strings.NoSelectedRows);

                return  false;
            }

            return true;
        }
        /// <summary>
        /// Opens the delete form and refreshes the activities
        /// after the deletion is confirmed
        /// </summary>
        public async void DeleteActivities()
        {
            // The form does the deletion itself. This method only disposes the form and refreshes
            // afterwards.
            using (DeleteAlertsForm form = new DeleteAlertsForm())
            {
                if (form.ShowDialog() == DialogResult.OK)
                {             
                 // Refreshes only when the dialog returns OK; a cancelled dialog leaves the alert
                 // list as it is.
                 await AlertMonitor.Instance.RefreshAlerts(false);                      
                }                    
            }            
        }
       /// <summary>
       /// Method for export selected alerts  to CSV file and then open that file
       /// into corresponding software
       /// </summary>
        public void ExportActivitiesCSV()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.CheckFileExists = false;
                dialog.CheckPathExists = true;
                dialog.AddExtension = true;
                string path;                

                // The default folder is Documents\SelsaRen\SelsaRen Backup. It is created when
                // missing, and CreateDirectory also creates the SelsaRen level, so
                // InitialDirectory always points at a folder that exists.
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    "SelsaRen" + '\\' + "SelsaRen Backup");

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                dialog.InitialDirectory = path;
                //default file type dialog box
                dialog.Filter = Strings.CSVFiles + Strings.OrAllFiles;
                //default file name in dialog box
                dialog.FileName = "Activities.History.csv";
                // Nothing is written if the user cancels. Only failures during the export, after
                // OK, reach the catch below.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // Maps each ticked row handle back to its bound Alert object, so the CSV
                        // is built from the data objects rather than from the grid's display text.
                        List<Alert> selectedAlerts = new List<Alert>();
                        foreach (var item in m_gridViewHelper.GetCheckedRows())
                        {
                            selectedAlerts.Add((Alert)gridViewAlerts.GetRow(item));
                        }
                        // The exporter receives only the ticked alerts, in the order
                        // GetCheckedRows returns their handles.
                        AlertExporterCsv exporter = new AlertExporterCsv(selectedAlerts);
                        exporter.ExportCSV(dialog.FileName);

                        // Let the user view the output if he wants.
                        if (MetroMessage.Question(this.Parent, string.Format(Strings.OpenFile, "CSV", dialog.FileName),
                            MessageBoxButtons.YesNo) == DialogResult.Yes)
                            Process.Start(dialog.FileName);
                    }
                    catch (Exception ex)
                    {                        
                        Logger.Exception(ex);
                        // Every failure from building the list, writing the file or starting the
                        // viewer is both logged and shown to the user.
                        MetroMessage.Exception(this.ParentForm, ex);
                    }
                }
            }
        }
        /// <summary>
        /// Method for export selected alerts in to HTML file and then open that file
        /// into corresponding software
        /// </summary>
        public void ExportActivitiesHTML()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {                
                dialog.CheckFileExists = false;               
                dialog.CheckPathExists = true;              
                dialog.AddExtension = true;
                string path;

                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    "SelsaRen" + '\\' + "SelsaRen Backup"); 
                
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                dialog.InitialDirectory = path;
                dialog.Filter = Strings.HtmlFileDialogFilter + Strings.OrAllFiles;
                // The name holds the day and a 12-hour clock time with its AM/PM mark. For
                // example, at 2:05 in the afternoon the time part is "0205PM", so two exports in
                // the same minute suggest the same name.
                dialog.FileName = "ActivitiesHistory_" + DateTime.Now.Date.ToString("yyyyMMdd") + "_" + DateTime.Now.ToString("hhmmtt") + ".html";

                if (dialog.ShowDialog() != DialogResult.OK)
                    return;

                // Each header field stays empty unless its check setting is on. The same flags
                // decide below whether the row is written at all.
                Settings s = Settings.Default;
                string legalExp = "", authorExp = "", dateE = "";

                if (s.chLegal)
                {
                    legalExp = s.txtLegal;
                }

                if (s.chAuthor)
                {
                    authorExp = s.txtAuthor;
                }

                // DateFormatType1 is used as an index into HelpsArrays.DatesFormats, and the
                // chosen pattern formats the current time.
                if (s.chDateTime)
                {
                    string[] dateFormat = HelpsArrays.DatesFormats;
                    dateE = DateTime.Now.ToString(dateFormat[Settings.Default.DateFormatType1]);
                }

                // The whole page is built in a StringBuilder and written in one WriteLine while
                // this writer is open.
                using (StreamWriter sw = File.CreateText(dialog.FileName))
                {                    
                    StringBuilder sb = new StringBuilder();
                    List<GridColumn> allColumns = new List<GridColumn>();

                    // The markup is plain text with inline styles. Table t01 holds the header
                    // fields and t02 holds the activity rows.
                    sb.Append("<!DOCTYPE html><html>");                   
                    sb.Append("<head>");
                    sb.Append("<title>Activities history report</title>");
                    sb.Append("<style>table#t01 td{padding:0px 0px 0px 20px} ");
                    sb.Append("table#t02 th, td{white-space:nowrap; padding:0px 0px 0px 20px}</style>");                 
                    sb.Append("</head>");
                    sb.Append("<body>");
                    sb.Append("<p style=\"text-align:center; font-family:'Segoe UI'; font-size:16pt; background-color:#48698E;color:#FFF\">" +
                    "History report" + "</p>");
                   
                    // Header values go through HtmlEncode, so user-entered legal or author text
                    // with < or & can't break the markup.
                    sb.Append("<table id=\"t01\" style=\"font-family:'Segoe UI'; font-size:12pt; color:#000\">");
                    if (Settings.Default.chLegal)
                    {
                        sb.Append("<tr><td>" + "Legal:" + "</td><td>" + System.Net.WebUtility.HtmlEncode(legalExp) + "</td></tr>");
                    }
                    if (Settings.Default.chAuthor)
                    {
                        sb.Append("<tr><td>" + "Author:" + "</td><td>" + System.Net.WebUtility.HtmlEncode(authorExp) + "</td></tr>");
                    }
                    if (Settings.Default.chDateTime)
                    {
                        sb.Append("<tr><td>" + "Date:" + "</td><td>" + System.Net.WebUtility.HtmlEncode(dateE) + "</td></tr>");
                    }                    
                    sb.Append("</table>");                     
                    
                    sb.Append("<p style=\"font-family:'Segoe UI'; font-size:16pt; color:#48698E;margin-left:20px\">" +
                    "Activities" + "</p>");
                    // The heading row is fixed text with eight headings. It does not come from
                    // allColumns, which decides the cells of each data row.
                    sb.Append("<table id=\"t02\" style=\"font-family:'Segoe UI'; font-size:12pt; border-top:1px solid #48698E; border-collapse:collapse;text-align:left\">");
                    sb.Append("<tr style=\"color:#48698E; font-weight:lighter\">");
                    sb.Append("<th>Result</th>");
                    sb.Append("<th>Action</th>");
                    sb.Append("<th>Database</th>");
                    sb.Append("<th>Server</th>");
                    sb.Append("<th>Date and time</th>");
                    sb.Append("<th>Duration</th>");
                    sb.Append("<th>User</th>");
                    sb.Append("<th style=\"width:100%\">Message</th>");
                    sb.Append("</tr>");
                    // Grouped columns go first, then the visible ones. Each exported row therefore
                    // lists the grouping values before the remaining columns.
                    if (gridViewAlerts.GroupCount != 0)
                    {
                        //Add in a list groupcolumns if grid have grouping
                        foreach (GridColumn gridColumn in gridViewAlerts.GroupedColumns)
                        {
                            allColumns.Add(gridColumn);
                        }
                    }
                    //Add in a list visiblecolumns
                    foreach (GridColumn gridColumn in gridViewAlerts.VisibleColumns)
                    {
                        allColumns.Add(gridColumn);
                    }

                    // Each handle returned by GetCheckedRows becomes one table row.
                    foreach (int index in m_gridViewHelper.GetCheckedRows())
                    {

                        // Negative handles belong to group rows in the grid, and these are skipped
                        // so only data rows are exported.
                        if (index >= 0)
                        {
                            sb.Append("<tr>");                            
                            foreach (GridColumn column in allColumns)
                            {
                                // Skips the check-box selector column, matched by its "Selection"
                                // caption or its "Checker" field name, so the tick state is not
                                // exported as data.
                                if (column.Caption.Equals("Selection") || column.FieldName == "Checker")
                                    continue;
                                sb.Append("<td>" + System.Net.WebUtility.HtmlEncode(gridViewAlerts.GetRowCellDisplayText(index, column)) + "</td>");                                                                
                            }
                           
                            sb.Append("</tr>");
                        }
                    }

                    sb.Append("</table>");                    
                    sb.Append("</body>");
                    sb.Append("</html>");

                    // The question is asked while the StreamWriter is still open, before the using
                    // block ends.
                    sw.WriteLine(sb);

                    // Let the user view the output if he wants.
                    if (MetroMessage.Question(this.Parent, string.Format(Strings.OpenFile, "HTML", dialog.FileName),
                        MessageBoxButtons.YesNo) == DialogResult.Yes)
                        Process.Start(dialog.FileName);
                }
            }
        }
        /// <summary>
        /// Method for export selected alerts  to PDF file and then open that file
        /// into corresponding software
        /// </summary>
         public void ExportActivitiesPDF()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.CheckFileExists = false;
                dialog.CheckPathExists = true;
                dialog.AddExtension = true;
                string path;                

                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    "SelsaRen" + '\\' + "SelsaRen Backup");  

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                dialog.InitialDirectory = path;
                dialog.Filter = Strings.PdfFileDialogFilter + Strings.OrAllFiles;
                dialog.FileName = "ActivitiesHistory_" + DateTime.Now.Date.ToString("yyyyMMdd") + "_" + DateTime.Now.ToString("hhmmtt") + ".pdf";                
               
                if (dialog.ShowDialog() != DialogResult.OK)                
                    return;

                // The report controller is built from the same helper, so the PDF covers the rows
                // the helper reports as ticked.
                ReportActivities reportActivities = new ReportActivities();
                ActivitiesReport controllerActivities = reportActivities.ReportControllerActivities(m_gridViewHelper);
                // Any failure, in export or in opening the file, ends in the same
                // ProblemWithOpenFile notice, and the exception is not logged here.
                try
                {                    
                    controllerActivities.ExportToPdf(dialog.FileName);

                    // Let the user view the output if he wants.
                    if (MetroMessage.Question(this.Parent, string.Format(Strings.OpenFile, "PDF", dialog.FileName),
                        MessageBoxButtons.YesNo) == DialogResult.Yes)
                        Process.Start(dialog.FileName);
                }
                catch (Exception)
                {
                  MetroMessage.Info(this.Parent, Strings.ProblemWithOpenFile);
                }
            }
        }
        /// <summary>
        /// Method for export selected alerts  to XML file and then open that file
        /// into corresponding software
        /// </summary>
        public void ExportActivitiesXML()
        {            
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.CheckFileExists = false;
                dialog.CheckPathExists = true;
                dialog.AddExtension = true;
                string path;

                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    "SelsaRen" + '\\' + "SelsaRen Backup");

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                dialog.InitialDirectory = path;
                dialog.Filter = Strings.XmlFileDialogFilter + Strings.OrAllFiles;
                dialog.FileName = "ActivitiesHistory_" + DateTime.Now.Date.ToString("yyyyMMdd") + "_" + DateTime.Now.ToString("hhmmtt") + ".xml";

                if (dialog.ShowDialog() != DialogResult.OK)
                    return;

                // Reads the header fields the same way as the HTML export: each value is used only
                // when its check setting is on.
                Settings s = Settings.Default;                
                string legalExp = "", authorExp = "", dateE = "";

                if (s.chLegal)
                {
                    legalExp = s.txtLegal;
                }

                if (s.chAuthor)
                {
                    authorExp = s.txtAuthor;
                }

                if (s.chDateTime)
                {
                    string[] dateFormat = HelpsArrays.DatesFormats;
                    string dateValue = dateFormat[s.DateFormatType1];
                    dateE = DateTime.Now.ToString(dateValue);
                }
                // The writer targets the chosen path directly, and it replaces any existing file
                // there.
                string fileNameXml = dialog.FileName;
                XmlWriterSettings xmlSettings = new XmlWriterSettings
                {
                    Async = true,
                    Indent = true
                };

                // The writer is created with Async = true.
                // Disposing the writer at the end of the using block flushes the file before the
                // user is offered to open it.
                using (XmlWriter writer = XmlWriter.Create(fileNameXml, xmlSettings))
                {
                    // Begin writing
                    writer.WriteStartDocument();

                    // The root element Output carries a fixed name attribute. Header and the
                    // activity list sit under it as siblings.
                    writer.WriteStartElement(null, "Output", null);
                    writer.WriteAttributeString(null, "name", null, "XML activities history report");

                    // Header is always written, even when all three settings are off, in which
                    // case it is empty.
                    writer.WriteStartElement(null, "Header", null);
                    if (Settings.Default.chLegal)
                    {
                        writer.WriteElementString(null, "Legal", null, legalExp);
                    }
                    if (Settings.Default.chAuthor)
                    {
                        writer.WriteElementString(null, "Author", null, authorExp);
                    }
                    if (Settings.Default.chDateTime)
                    {
                        writer.WriteElementString(null, "Date", null, dateE);
                    }

                    writer.WriteEndElement();

                    // This element wraps one Activity element per exported row. The first
                    // WriteEndElement after the loop closes it, and the second closes Output.
                    writer.WriteStartElement(null, "Actavities", null);

                    // Column order follows the HTML export: grouped columns first, then visible
                    // columns.
                    List<GridColumn> allColumns = new List<GridColumn>();
                    if (gridViewAlerts.GroupCount != 0)
                    {
                        //Add in a list groupcolumns if grid have grouping
                        foreach (GridColumn gridColumn in gridViewAlerts.GroupedColumns)
                        {
                            allColumns.Add(gridColumn);
                        }
                    }
                    //Add in a list visiblecolumns
                    foreach (GridColumn gridColumn in gridViewAlerts.VisibleColumns)
                    {
                        allColumns.Add(gridColumn);
                    }

                    foreach (int index in m_gridViewHelper.GetCheckedRows())
                    {
                        // A failure on one row is logged and the loop goes on, so one bad row does
                        // not lose the rest of the export. The element opened for that row is
                        // then closed.
                        bool activityOpen = false;
                        try
                        {
                            writer.WriteStartElement(null, "Activity", null);
                            activityOpen = true;

                            foreach (GridColumn column in allColumns)
                            {
                                if (column.Caption == "Selection" || column.FieldName == "Checker")
                                    continue;
                                // The grid's display text is exported, not the raw value, so Time
                                // appears in the column's "G" date-time format.
                                string field = gridViewAlerts.GetRowCellDisplayText(index, column);
                                // The column caption becomes the element name, so every exported
                                // caption must be a valid XML name. For example, "Database" gives
                                // a Database element.
                                writer.WriteElementString(null, column.Caption, null, field);
                            }
                            writer.WriteEndElement();
                            activityOpen = false;

                            // When a ticked row has a detail view at level 0, that view's
                            // highlighted rows are written as further Activity elements after the
                            // master row.
                            if (gridViewAlerts.GetDetailView(index, 0) is GridView view)
                            {
                                int[] indexDetailsRow = view.GetSelectedRows();
                                foreach (int detailIndex in indexDetailsRow)
                                {
                                    writer.WriteStartElement(null, "Activity", null);
                                    activityOpen = true;
                                    foreach (GridColumn column in allColumns)
                                    {
                                        // Only the "Selection" caption is skipped for detail rows;
                                        // the "Checker" field check is applied to master rows
                                        // only.
                                        if (column.Caption == "Selection")
                                            continue;
                                        string fieldDetail = view.GetRowCellDisplayText(detailIndex, column);
                                        writer.WriteElementString(null, column.Caption, null, fieldDetail);
                                    }
                                    writer.WriteEndElement();
                                    activityOpen = false;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Exception(ex);
                            // Once the writer is in the Error state nothing more can be written.
                            // The export stops with a message, and the using block then disposes
                            // the writer.
                            if (writer.WriteState == WriteState.Error)
                            {
                                MetroMessage.Exception(this.ParentForm, ex);
                                return;
                            }
                            // Closes the row left open by the failure, so the next row's element
                            // is not nested inside it.
                            if (activityOpen)
                                writer.WriteEndElement();
                        }
                    }
                    // Runs after every ticked row has been handled, including rows whose failure
                    // was logged and skipped.
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    // End the writing process and close off any open elements.
                    writer.WriteEndDocument();

                    // Let the user view the output if he wants.
                    if (MetroMessage.Question(this.Parent, string.Format(Strings.OpenFile, "XML", dialog.FileName),
                        MessageBoxButtons.YesNo) == DialogResult.Yes)
                        Process.Start(dialog.FileName);
                }
            }
        }
        /// <summary>
        /// Method that open FilterForm where you can choose what kind of alerts  do you want.
        /// </summary>
        public void FilterActivities()
        {
            // Only shows the dialog. The grid does not change here; RefreshAlerts reads the
            // Filter* settings each time it runs.
            FilterActivitiesForm form = new FilterActivitiesForm();
            form.ShowDialog();
        }
       /// <summary>
       /// Refreshes alerts
       /// </summary>
       /// <returns>Returns the completion state of refreshing alerts</returns> 
        public Task RefreshAlerts()
        {
            // When called from another thread, the rebuild is handed to the UI thread through
            // RefreshAction. The task returned to that caller is already complete, whatever the
            // state of the rebuild.
            if (InvokeRequired)
            {
                Invoke(new Action(RefreshAction));
                return Task.FromResult(0);
            }

            // Clears the binding first, so the grid lets go of the previous list before the new
            // one is bound.
            gridAlerts.DataSource = null;
            List<Alert> allAlerts = AlertMonitor.Instance.Alerts;
            List<Alert> listAlerts = new List<Alert>();

            // Each enabled result kind adds its matches in turn, so an alert appears at most once.
            // For example, with only FilterSuccess and FilterFailed on, the list is all succeeded
            // alerts followed by all failed ones, and the grid then sorts it by Time ascending as
            // set in the designer. With every filter off the grid is empty.
            if (Settings.Default.FilterSuccess)
            {
                foreach (Alert item in (allAlerts.Where(i => i.Result == JobResult.Succeeded)).ToList())
                {
                    listAlerts.Add(item);
                }
            }

            if (Settings.Default.FilterFailed)
            {
                foreach (Alert item in (allAlerts.Where(i => i.Result == JobResult.Failed)).ToList())
                {
                    listAlerts.Add(item);
                }
            }

            if (Settings.Default.FilterInfo)
            {
                foreach (Alert item in (allAlerts.Where(i => i.Result == JobResult.Info)).ToList())
                {
                    listAlerts.Add(item);
                }
            }
            
            if (Settings.Default.FilterCanceled)
            {
                foreach (Alert item in (allAlerts.Where(i => i.Result == JobResult.Canceled)).ToList())
                {
                    listAlerts.Add(item);
                }
            }

            if (Settings.Default.FilterSkipped)
            {
                foreach (Alert item in (allAlerts.Where(i => i.Result == JobResult.Skipped)).ToList())
                {
                    listAlerts.Add(item);
                }
            }

            // A new list object is bound each time, so later changes to
            // AlertMonitor.Instance.Alerts don't reach the grid until the next refresh.
            gridAlerts.DataSource = listAlerts;

            // Column fitting is skipped for an empty grid. When rows exist, the helper gets 350 as
            // the argument for its column-width check after the best fit.
            if (gridViewAlerts.RowCount != 0)
            {
                gridViewAlerts.BestFitColumns();
                m_gridViewHelper.CheckColumnWidth(350);
            }

            return Task.FromResult(0);
        }
        /// <summary>
        /// Refreshes alerts according to alert's monitor event
        /// </summary>
        internal void AlertMonitor_NewAlerts()
        {
            // The returned task is not awaited. When this runs off the UI thread, the marshalling
            // happens inside RefreshAlerts.
            RefreshAlerts();
        }
        /// <summary>
        /// Method for deleting an selected alerts
        /// </summary>
        internal async void DeleteSelectedActivities()
        {      
            // Collects the Id of each ticked row that is bound to an Alert. Handles that give no
            // Alert, such as group rows, are skipped.
            var ids = new List<int>();
            foreach (int index in m_gridViewHelper.GetCheckedRows())
            {
                var row = gridViewAlerts.GetRow(index) as Alert;
                if (row != null)
                {
                    ids.Add(row.Id);
                }
            }

            // Stops with a notice before any question is asked when no alert is ticked.
            if (ids.Count == 0)
            {
                MetroMessage.Info(this, Strings.NoSelectedRows);
                return;
            }

            // Purging runs only on Yes, but the refresh at the end runs whether the user answers
            // Yes or No.
            if (MetroMessage.Question(this, Strings.DeleteSelectedActivities, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                try
                {
                     // The purge runs on a worker thread so the UI stays responsive. Its exception
                     // is caught here after the await and shown to the user.
                     await Task.Run(() => XController.Instance.PurgeAlertHistory(ids.ToArray()));
                }
                catch (Exception ex)
                {
                    MetroMessage.Exception(this, ex);
                }
            }

            // Runs after the purge succeeds or fails, so the list reflects what the history holds
            // now.
            await AlertMonitor.Instance.RefreshAlerts(false);
        }
        #endregion
        #region Event Handlers

        private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            DeleteActivities();
        }

        private void btnDeleteSelected_ItemClick(object sender, ItemClickEventArgs e)
        {
            DeleteSelectedActivities();
        }

        private void btnExportToCSV_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportActivitiesCSV();
        }

        private void btnExportToHtml_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportActivitiesHTML();
        }

        private void btnExportToPdf_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportActivitiesPDF();
        }

        private void btnExportToXml_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportActivitiesXML();
        }

        private void btnFilter_ItemClick(object sender, ItemClickEventArgs e)
        {
            FilterActivities();
        }

        private void gridAlerts_Enter(object sender, EventArgs e)
        {
            // The null-conditional call makes entering the grid a no-op when nobody has
            // subscribed.
            ContextChanged?.Invoke(Context.Activities);
        }

        private void gridViewAlerts_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // The popup opens at the cursor only when the grid has rows; for an empty grid no menu
            // is shown.
            if (gridViewAlerts.RowCount != 0)
            {
                popupMenu.ShowPopup(Control.MousePosition);
            }
        }

        private void messageButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
           // Works on the focused row, not on the ticked ones. A click with no focused Alert does
           // nothing.
           var row = gridViewAlerts.GetFocusedRow() as Alert;
            if (row != null)
            {
             PropertyViewerForm propertyViewer = new PropertyViewerForm("Message", row.Message);
             propertyViewer.ShowDialog();
            }
        }

        #endregion
        private async void RefreshAction()
        {
            // Target of the cross-thread Invoke in RefreshAlerts. On the UI thread InvokeRequired
            // is false, so this call does the rebuild directly.
            await RefreshAlerts();
        }
        #region Icons
        /// <summary>
        /// Set icons
        /// </summary>
        void SetIcons()
        {
            // Clearing first removes the images loaded from the designer's resource stream, so the
            // indexes below start at 0.
            imageCollection.Clear();
            // All images take the small alerts_history icon size, so they share one size in the
            // collection.
            imageCollection.ImageSize = Icons.alerts_history.Small().Size;
            // The order of the adds sets each image's index: 0 check mark, 1 delete key, 2 check
            // mark with info overlay, 3 failed check mark, 4 filter. The Result items below point
            // to these indexes.
            imageCollection.AddImage(Icons.checked_status.Small());
            imageCollection.AddImage(Icons.keyboard_keys_delete.Small());
            imageCollection.AddImage(Icons.checked_status.Small(Overlays.info, OverlayDock.BottomRight, OverlaySize.Small));
            imageCollection.AddImage(Icons.checked_status_failed.Small());
            imageCollection.AddImage(Icons.filter.Small());

            btnFilter.ImageOptions.Image = Icons.filter_properties.Small();
            btnDelete.ImageOptions.Image = Icons.cleanup.Small();
            btnDeleteSelected.ImageOptions.Image = Icons.checker_cleanup.Small();
            menuExport.ImageOptions.Image = Icons.rename.Small();
            btnExportToCSV.ImageOptions.Image = Icons.file_csv.Small();
            btnExportToXml.ImageOptions.Image = Icons.file_xml.Small();
            btnExportToHtml.ImageOptions.Image = Icons.file_html.Small();
            btnExportToPdf.ImageOptions.Image = Icons.file_pdf.Small();
            // Maps each JobResult to a caption and an image index in imageCollection. For example,
            // a Canceled alert shows "Canceled" with image 3, the failed check mark, and a Skipped
            // alert shows image 4.
            imageComboBoxResult.Items.Add(new ImageComboBoxItem("Success", JobResult.Succeeded, 0));
            imageComboBoxResult.Items.Add(new ImageComboBoxItem("Failure", JobResult.Failed, 1));
            imageComboBoxResult.Items.Add(new ImageComboBoxItem("Info", JobResult.Info, 2));
            imageComboBoxResult.Items.Add(new ImageComboBoxItem("Canceled", JobResult.Canceled, 3));
            imageComboBoxResult.Items.Add(new ImageComboBoxItem("Skipped", JobResult.Skipped, 4));
        }

        #endregion

        private void BtnUncheckAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            gridViewAlerts.ClearSelection();
        }

        private void BtnCheckAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            gridViewAlerts.SelectAll();
        }
    }
}
