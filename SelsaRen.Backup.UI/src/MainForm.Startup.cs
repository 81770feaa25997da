/*
 * Prepares the main window for use and brings the central repository up to date before it is used.
 * SetIcons fills the ribbon buttons and the status bar image list, and SetStatusBarIcons relies on
 * that list's order through fixed indices. Start reports each phase through UpdateStatus, applies
 * the numbered column upgrades through Upgrade, checks the repository server off the UI thread,
 * then runs the versioned repository upgrade when one is needed. The remaining members are event
 * handlers: one opens the export options dialog and two paint weekend days in calendar drop-downs,
 * plus the standard Dispose override.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using SelsaRen.Backup.UI;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Forms;
using SelsaRen.Common.Controls;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI;
using SelsaRen.Backup.UI.Upgrade;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraReports.UI;
using System.Runtime.CompilerServices;
using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI
{
    public partial class MainForm
    {
        private void SetIcons()
        {
            // The main ribbon commands get the full ribbon-size image, the maintenance commands
            // below use the small variant, and the export menu items use the menu variant.
            btnAddServer.ImageOptions.Image = Icons.AddServer.Ribbon();
            btnEditServerConnection.ImageOptions.Image = Icons.Properties.Ribbon();
            btnRemoveServer.ImageOptions.Image = Icons.RemoveServer.Ribbon();
            btnRefreshServers.ImageOptions.Image = Icons.ReEnableDatabase.Ribbon();
            btnBackupDatabase.ImageOptions.Image = Icons.Backup.Ribbon();
            btnBackup.ImageOptions.Image = Icons.Backup.Ribbon();
            btnRestore.ImageOptions.Image = Icons.Restore.Ribbon();
            btnLogShipping.ImageOptions.Image = Icons.LogShipping.Ribbon();

            btnCleanup.ImageOptions.Image = Icons.Cleanup.RibbonSmall();
            btnReorganizeIndex.ImageOptions.Image = Icons.Reorganize.RibbonSmall();
            btnRebuildIndex.ImageOptions.Image = Icons.Rebuild.RibbonSmall();
            btnShrinkDatabase.ImageOptions.Image = Icons.Shrink.RibbonSmall();
            btnExecuteTSQL.ImageOptions.Image = Icons.ExecuteTSQL.RibbonSmall();
            btnRestoreObject.ImageOptions.Image = Icons.Object.RibbonSmall();

            btnManageBackupTemplate.ImageOptions.Image = Icons.Template.Ribbon();
            btnDeployTemplate.ImageOptions.Image = Icons.DeployTemplate.Ribbon();
            btnConnectToCrd.ImageOptions.Image = Icons.DatabaseConnection.Ribbon();
            btnDeleteActivities.ImageOptions.Image = Icons.Clear.Ribbon();
            btnDeleteSelectedActivities.ImageOptions.Image = Icons.Delete.Ribbon();
            btnExportActivitiesCSV.ImageOptions.Image = Icons.Csv.RibbonMenu();
            btnExportCSV.ImageOptions.Image = Icons.CsvFile.RibbonMenu();
            btnExportHTML.ImageOptions.Image = Icons.Html.RibbonMenu();
            btnExportPDF.ImageOptions.Image = Icons.Pdf.RibbonMenu();
            btnExportXML.ImageOptions.Image = Icons.Xml.RibbonMenu();
            btnFilterActivities.ImageOptions.Image = Icons.Filter.Ribbon();
            chActivitiesSuccess.ImageOptions.Image = Icons.Information.RibbonSmall();
            chActivitiesFailed.ImageOptions.Image = Icons.Error.RibbonSmall();
            chActivitiesInfo.ImageOptions.Image = Icons.Warning.RibbonSmall();
            chActivitiesSkipped.ImageOptions.Image = Icons.SkipHistoryButton.RibbonSmall();
            chkActivitiesCanceled.ImageOptions.Image = Icons.CancelSchedule.RibbonSmall();
            btnRunSchedules.ImageOptions.Image = Icons.Run.Ribbon();
            btnEditSchedule.ImageOptions.Image = Icons.Edit.Ribbon();
            btnDeleteSchedules.ImageOptions.Image = Icons.DeleteSchedule.Ribbon();
            btnScheduleDetails.ImageOptions.Image = Icons.Details.Ribbon();
            btnEnableJob.ImageOptions.Image = Icons.Activate.Ribbon();
            btnDisableJob.ImageOptions.Image = Icons.Blocked.Ribbon();
            btnRefreshJob.ImageOptions.Image = Icons.Reset.Ribbon();
            btnNewSchedule.ImageOptions.Image = Icons.NewSchedule.Ribbon();
            btnNewScheduleBackup.ImageOptions.Image = Icons.Backup.Large();
            btnNewScheduleRestore.ImageOptions.Image = Icons.Restore.Large();
            btnRestoreHistory.ImageOptions.Image = Icons.Restore.Ribbon();
            barButtonItem4.ImageOptions.Image = Icons.ExpandAll.Ribbon();
            btnRefresh.ImageOptions.Image = Icons.Reset.Ribbon();
            btnExportStatistics.ImageOptions.Image = Icons.Csv.RibbonMenu();
            btnExportStatisticsToHTML.ImageOptions.Image = Icons.Html.Ribbon();
            btnExportStatisticsToPDF.ImageOptions.Image = Icons.Pdf.Ribbon();
            btnExportOptions.ImageOptions.Image = Icons.Options.Ribbon();
            btnCentralRepository.ImageOptions.Image = Icons.Configuration.Ribbon();
            btnEmail.ImageOptions.Image = Icons.Email.Ribbon();
            btnTools.ImageOptions.Image = Icons.Tools.Ribbon();
            btnCredentials.ImageOptions.Image = Icons.Credentials.Ribbon();

            // Clearing first keeps repeated calls from appending duplicate images, and the list's
            // ImageSize is taken from the server image.
            statusBarIcons.Clear();
            var serverImage = Icons.Server.Status();
            statusBarIcons.ImageSize = new Size(serverImage.Width, serverImage.Height);
            // The order of addition fixes the indices: server is 0, database is 1 and schedule is
            // 2, and SetStatusBarIcons assigns exactly these to the status items.
            statusBarIcons.AddImage(serverImage);
            statusBarIcons.AddImage(Icons.Database.Status());
            statusBarIcons.AddImage(Icons.Schedule.Status());
        }
        private void SetStatusBarIcons()
        {
            // These indices depend on SetIcons having filled statusBarIcons in server, database,
            // schedule order, so changing one method without the other shows the wrong images.
            statusServers.ImageIndex = 0;
            statusDatabases.ImageIndex = 1;
            statusSchedules.ImageIndex = 2;
        }
        private void ShowProgress(string text)
        {
            // The progress bar is switched on at the first call, and this method never hides it
            // again; later calls only change the caption.
            if (barProgress.Visibility == BarItemVisibility.Never)
            {
                barProgress.Visibility = BarItemVisibility.Always;
            }
            lblStatus.Caption = text;
            // DoEvents pumps pending window messages so the new caption is painted even while the
            // caller keeps the UI thread busy; any queued user input also runs at this point.
            Application.DoEvents();
        }
        private void Upgrade()
        {
            // When the version check fails, the first upgrade step is tried on its own, and a
            // failure is only logged so that start-up continues.
            if (!XController.CheckCRDVersion())
            {
                try
                {
                    XController.AddCRDColumn("UpgradeCRD_1");
                }
                catch (Exception exc)
                {
                    Logger.Exception(exc);
                }
            }

            // Steps run from the stored version plus one up to 2. A stored 0 runs UpgradeCRD_1 and
            // UpgradeCRD_2, a stored 1 runs UpgradeCRD_2 only, and 2 or more runs nothing. Unlike
            // the step above, exceptions here are not caught and reach Start, which then returns
            // false.
            int version = XController.ReturnVersion();

            if (version < 2)
            {
                for (int i = version + 1; i <= 2; i++)
                {
                    XController.AddCRDColumn("UpgradeCRD_" + i);
                }

                // The stored version is raised to 2 only after every loop step has returned
                // without throwing, so a failed step leaves the old version in place.
                XController.IncreseCRDVersion(2);
            }
        }
        /// <summary>
        /// Start-up order matters. The repository schema is upgraded before the controller's
        /// repository is used, and the update from an older repository version runs after that.
        /// Returns false when the repository cannot be reached or when any step throws; the
        /// exception itself is not passed on.
        /// </summary>
        private async Task<bool> Start()
        {
            try
            {
                // Both captions are set back to back, so the first one is visible only for as long
                // as its DoEvents call takes.
                UpdateStatus("Connecting to Database Backup Service");
                UpdateStatus("Checking for database upgrades...");

                //upgrade CRD
                Upgrade();

                // This runs after Upgrade so that the controller works against the upgraded
                // schema: its repository must be reachable.
                if (XController.Repository == null || !await Task.Run(() => XController.Repository.IsServerAvailable))
                {
                    // A missing repository and an unreachable server are handled alike: the caller
                    // gets false, and the status label keeps the upgrade caption.
                    return false;
                }

                UpdateStatus("Refreshing Central Repository Database");
                // The update from an older repository version runs its steps one after another.
                if (await Task.Run(() => UpgradableCentralRepository.NeedUpgrade()))
                {
                    // NeedUpgrade runs on a worker thread, and the upgrade is awaited so that
                    // Ready is shown only after it has finished.
                    await new UpgradableCentralRepository().Upgrade();
                }
                // Empty text makes UpdateStatus show Ready.
                UpdateStatus("");
                return true;

            }
            catch
            {
                // Any exception, including one from the numbered column steps or from the
                // repository upgrade, ends start-up with false, and nothing is logged here.
                return false;
            }
        }

        private void UpdateStatus(string text)
        {
            // Null and empty text both show Ready, so a caller clears the status by passing an
            // empty string.
            if (string.IsNullOrEmpty(text))
            {
                text = "Ready";
            }
            lblStatus.Caption = text;
            Application.DoEvents();
        }
        #region Event handlers

        private void btnExportOptions_ItemClick(object sender, ItemClickEventArgs e)
        {
            var optionsForm = new ExportOptionsForm();
            // ShowDialog blocks until the export options dialog is closed.
            optionsForm.ShowDialog();
        }
        #endregion

        private void schedules_Load(object sender, EventArgs e)
        {

        }

        private void repositoryItemDateEdit1_DrawItem(object sender, DevExpress.XtraEditors.Calendar.CustomDrawDayNumberCellEventArgs eventArgs)
        {
            // Only Saturday and Sunday cells are painted here; other days fall through to the
            // editor's default drawing because Handled stays false.
            if (eventArgs.Date.DayOfWeek == DayOfWeek.Saturday || eventArgs.Date.DayOfWeek == DayOfWeek.Sunday)
            {
                // The day number is drawn centred in the cell bounds, in the cell's own font and a
                // red tone.
                var brush = new SolidBrush(Color.FromArgb(192, 80, 77));
                var sf = new StringFormat();

                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;

                eventArgs.Graphics.DrawString(eventArgs.Date.Day.ToString(),
                                    eventArgs.Style.Font, brush, eventArgs.Bounds, sf);
                // Setting Handled keeps the editor from painting this cell a second time with its
                // default drawing.
                eventArgs.Handled = true;
            }
        }

        private void repositoryItemDateEdit2_DrawItem(object sender, DevExpress.XtraEditors.Calendar.CustomDrawDayNumberCellEventArgs eventArgs)
        {
            // This is the same weekend painting as the first date editor's handler, applied to the
            // second editor.
            if (eventArgs.Date.DayOfWeek == DayOfWeek.Saturday || eventArgs.Date.DayOfWeek == DayOfWeek.Sunday)
            {
                var brush = new SolidBrush(Color.FromArgb(192, 80, 77));
                var sf = new StringFormat();

                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;

                eventArgs.Graphics.DrawString(eventArgs.Date.Day.ToString(),
                                    eventArgs.Style.Font, brush, eventArgs.Bounds, sf);
                eventArgs.Handled = true;
            }
        }
        protected override void Dispose(bool disposing)
        {
            // The designer's components container is disposed only when disposing is true, that
            // is, on an explicit Dispose and not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
