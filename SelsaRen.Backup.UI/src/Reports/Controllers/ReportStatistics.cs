/*
 * Builds the database and server statistics reports, filling a header from the user settings and,
 * for PDF or HTML export, applying per-format section visibility, margins, orientation and paper
 * size. Each public method creates its report and builds a ModelHeader (legal text, author and a
 * timestamp, each blanked when its flag is off). It then reads the static
 * StatisticsExportInfo.ExportFormat to pick the Pdf* or Html* settings group. Size settings are
 * scaled to hundredths of an inch through ConvertUnitToHundredsOfInch, whose factor lives in the
 * static multiplicator field. Any other export format leaves the report's layout as designed.
 */
using static SelsaRen.Backup.UI.Controls.Statistic;
using SelsaRen.Backup.UI.Reports.Controls;
using SelsaRen.Backup.UI.Reports.Models;
using DevExpress.XtraReports.UI;
using System;
using System.Drawing.Printing;
using System.Linq;

namespace SelsaRen.Backup.UI.Reports.Controllers
{
    public static class ReportStatistics
    {
        /// <summary>
        /// Factor from the configured size unit to hundredths of an inch; static, so its value
        /// carries over from one call to the next and is shared by both controllers.
        /// </summary>
        private static double multiplicator;

        /// <summary>
        /// Sending data from DatabaseStatisticsReport to DatabaseStatisticsReportView
        /// </summary>
        /// <param name="statisticsModel">Statistics model</param>
        /// <param name="node">Tag from XtraTab</param>
        public static ReportDatabaseStatistics ReportDatabaseStatisticsController(ModelStatisticsDatabase statisticsModel, object node)
        {
            // Copies only the chart and history collections into a fresh model; any other members
            // of statisticsModel are not passed to the report.
            var data = new ModelStatisticsDatabase
            {
                BasicCharts= statisticsModel.BasicCharts,
                AHistory= statisticsModel.AHistory,
                MHistory= statisticsModel.MHistory,
                ServerHistory= statisticsModel.ServerHistory                
            };

            // Created before the header and layout steps, all of which modify this instance.
            var view = new ReportDatabaseStatistics();

            Settings settings = Settings.Default;

            // Legal and author text appear only when their check flags are set; otherwise an empty
            // string keeps the header field blank.
            var modelHeader = new ModelHeader()
            {
                Legal = settings.chLegal ? settings.txtLegal : "",
                Author = settings.chAuthor ? settings.txtAuthor : "",                
            };

            if (settings.chDateTime)
            {
                // DateFormatType1 indexes the shared format table; the timestamp is the moment the
                // report is built.
                var format = SelsaRen.Backup.UI.Controls.HelpsArrays.DatesFormats[Settings.Default.DateFormatType1];
                modelHeader.Date = DateTime.Now.ToString(format);
            }
            else
            {
                modelHeader.Date = "";
            }
            

            // ExportFormat is static state set before this call; it alone decides which settings
            // group, if any, drives the layout below.
            switch (StatisticsExportInfo.ExportFormat)
            {
                case StatisticsExportFormat.Pdf:
                    {                        
                        // Walks the bands of the report that owns the detail band and toggles
                        // visibility by band name; bands with other names keep their designed
                        // visibility, and a renamed band would stop responding to its setting.
                        foreach (Band item in view.Bands[BandKind.Detail].Report)
                        {
                            if (item.Name == "ghCharts")
                            {
                                item.Visible = settings.PdfShowCharts ? true : false;

                            }

                            if (item.Name == "ghActivities")
                            {
                                item.Visible = settings.PdfShowActivities ? true : false;
                            }

                            if (item.Name == "ghBackupHistory")
                            {
                                item.Visible = settings.PdfShowBackupHistory ? true : false;
                            }

                            if (item.Name == "detailCharts")
                            {
                                item.Visible = settings.PdfShowDetailCharts ? true : false;
                            }

                            if (item.Name == "detailActivities")
                            {
                                item.Visible = settings.PdfShowDetailActivities ? true : false;
                            }
                        }
                        
                        // Margins are stored in the user's unit and scaled here, e.g. 2.5 cm gives
                        // 2.5 * 39 = 97.5, which Convert.ToInt32 rounds to the even value 98.
                        multiplicator = ConvertUnitToHundredsOfInch(settings.PdfSizeUnit);

                        view.Margins.Top = Convert.ToInt32(settings.PdfMarginTop * multiplicator);  
                        view.Margins.Bottom = Convert.ToInt32(settings.PdfMarginBottom * multiplicator);  
                        view.Margins.Left = Convert.ToInt32(settings.PdfMarginLeft * multiplicator);  
                        view.Margins.Right = Convert.ToInt32(settings.PdfMarginRight * multiplicator);  

                        // Only PageOrientation.Landscape sets landscape; any other value gives
                        // portrait.
                        view.Landscape = settings.PdfPageOrientation == PageOrientation.Landscape ? true : false;
                        // PaperKind value 0 is PaperKind.Custom, so only then are the explicit
                        // height and width used; named sizes supply their own dimensions.
                        if ((int)settings.PdfPaperKind == 0)
                        {
                            view.PaperKind = PaperKind.Custom;
                            // Custom dimensions use the same factor, e.g. 11 inch * 100 = 1100
                            // hundredths of an inch.
                            view.PageHeight = Convert.ToInt32(settings.PdfHeight * multiplicator);
                            view.PageWidth = Convert.ToInt32(settings.PdfWidth * multiplicator);
                        }
                        else
                        {
                            view.PaperKind = settings.PdfPaperKind;
                        }
                    }

                    break;

                case StatisticsExportFormat.Html:
                    {
                        // Same name-based toggling as the PDF branch, driven by the Html* flags
                        // instead.
                        foreach (Band item in view.Bands[BandKind.Detail].Report)
                        {
                            if (item.Name == "ghCharts")
                            {
                                item.Visible = settings.HtmlShowCharts ? true : false;

                            }

                            if (item.Name == "ghActivities")
                            {
                                item.Visible = settings.HtmlShowActivities ? true : false;
                            }

                            if (item.Name == "ghBackupHistory")
                            {
                                item.Visible = settings.HtmlShowBackupHistory ? true : false;
                            }

                            if (item.Name == "detailCharts")
                            {
                                item.Visible = settings.HtmlShowDetailCharts ? true : false;
                            }

                            if (item.Name == "detailActivities")
                            {
                                item.Visible = settings.HtmlShowDetailActivities ? true : false;
                            }
                        }

                        // HTML export has its own unit, margins, orientation and paper settings,
                        // converted the same way as for PDF.
                        multiplicator = ConvertUnitToHundredsOfInch(settings.HtmlSizeUnit);

                        view.Margins.Top = Convert.ToInt32(settings.HtmlMarginTop * multiplicator);
                        view.Margins.Bottom = Convert.ToInt32(settings.HtmlMarginBottom * multiplicator);
                        view.Margins.Left = Convert.ToInt32(settings.HtmlMarginLeft * multiplicator);
                        view.Margins.Right = Convert.ToInt32(settings.HtmlMarginRight * multiplicator);

                        view.Landscape = settings.HtmlPageOrientation == PageOrientation.Landscape ? true : false;
                        if ((int)settings.HtmlPaperKind == 0)
                        {
                            view.PaperKind = PaperKind.Custom;
                            view.PageHeight = Convert.ToInt32(settings.HtmlHeight * multiplicator);
                            view.PageWidth = Convert.ToInt32(settings.HtmlWidth * multiplicator);
                        }
                        else
                        {
                            view.PaperKind = settings.HtmlPaperKind;
                        }
                    }                   
                    break;
                    
                // Other formats change neither band visibility nor page setup.
                default:
                    break;
               
            }

          
            // Data is bound after the layout changes; node is passed through to the report
            // unchanged.
            view.InitData(data, modelHeader, node);
            return view;

        }

        /// <summary>
        /// Sending server statistics data to ReportServerStatistics
        /// </summary>        
        public static ReportServerStatistics ReportServerStatisticsController(ModelStatisticsServer serverModel)
        {


            // Created first so the header, data binding and layout steps below all act on this
            // instance.
            var view = new ReportServerStatistics();

            Settings settings = Settings.Default;

            var modelHeader = new ModelHeader() {
                Legal = settings.chLegal ? settings.txtLegal : "",
                Author = settings.chAuthor ? settings.txtAuthor : "",                
            };

            if (settings.chDateTime)
            {
                var format = SelsaRen.Backup.UI.Controls.HelpsArrays.DatesFormats[Settings.Default.DateFormatType1];
                modelHeader.Date = DateTime.Now.ToString(format);
            }
            else
            {
                modelHeader.Date = "";
            }            
            
            // Here data is bound before the layout switch, the reverse of the database report's
            // order.
            view.InitData(serverModel, modelHeader);

            switch (StatisticsExportInfo.ExportFormat)
            {
                case StatisticsExportFormat.Pdf:
                    {                                              
                        // Toggles three group headers and three detail sections by name, each from
                        // its own Pdf* flag.
                        foreach (Band item in view.Bands[BandKind.Detail].Report)
                        {
                            if (item.Name == "ghDurationPerDatabase")
                            {
                                item.Visible = settings.PdfShowDurationPerDatabase ? true : false;
                            }

                            if (item.Name == "ghBackupDiskUsage")
                            {
                                item.Visible = settings.PdfShowBackupDiskUsage ? true : false;
                            }

                            if (item.Name == "ghBackupsPerDatabase")
                            {
                                item.Visible = settings.PdfShowBackupsPerDatabase ? true : false;
                            }

                            if (item.Name == "detailDiskUsage")
                            {
                                item.Visible = settings.PdfShowBackupUsageGrid ? true : false;
                            }

                            if (item.Name == "detailNumberOfBackups")
                            {
                                item.Visible = settings.PdfShowNumberOfBackups ? true : false;
                            }

                            if (item.Name == "detailDurationOfDatabaseBackups")
                            {
                                item.Visible = settings.PdfShowDurationOfBackups ? true : false;
                            }

                        }

                        // Uses the same Pdf* unit, margins and page settings as the database
                        // report, so one PDF setting affects both reports.
                        multiplicator = ConvertUnitToHundredsOfInch(settings.PdfSizeUnit);

                        view.Margins.Top = Convert.ToInt32(settings.PdfMarginTop * multiplicator);
                        view.Margins.Bottom = Convert.ToInt32(settings.PdfMarginBottom * multiplicator);
                        view.Margins.Left = Convert.ToInt32(settings.PdfMarginLeft * multiplicator);
                        view.Margins.Right = Convert.ToInt32(settings.PdfMarginRight * multiplicator);

                        view.Landscape = settings.PdfPageOrientation == PageOrientation.Landscape ? true : false;
                        // As above, 0 means PaperKind.Custom and the custom height and width
                        // apply.
                        if ((int)settings.PdfPaperKind == 0)
                        {
                            view.PaperKind = PaperKind.Custom;
                            view.PageHeight = Convert.ToInt32(settings.PdfHeight * multiplicator);
                            view.PageWidth = Convert.ToInt32(settings.PdfWidth * multiplicator);
                        }
                        else
                        {
                            view.PaperKind = settings.PdfPaperKind;
                        }
                    }
                    break;

                case StatisticsExportFormat.Html:
                    {                        
                        foreach (Band item in view.Bands[BandKind.Detail].Report)
                        {
                            if (item.Name == "ghDurationPerDatabase")
                            {
                                item.Visible = settings.HtmlShowDurationPerDatabase ? true : false;
                            }

                            if (item.Name == "ghBackupDiskUsage")
                            {
                                item.Visible = settings.HtmlShowBackupDiskUsage ? true : false;
                            }

                            if (item.Name == "ghBackupsPerDatabase")
                            {
                                item.Visible = settings.HtmlShowBackupsPerDatabase ? true : false;
                            }

                            // The HTML branch matches wrapper band names rather than the detail
                            // band names used for PDF, so the bands named detailDiskUsage,
                            // detailNumberOfBackups and detailDurationOfDatabaseBackups are left
                            // untouched in HTML export.
                            if (item.Name == "diskUsageWrapper")
                            {
                                item.Visible = settings.HtmlShowBackupUsageGrid ? true : false;
                            }

                            if (item.Name == "numberOfBackupsWrapper")
                            {
                                item.Visible = settings.HtmlShowNumberOfBackups ? true : false;
                            }

                            if (item.Name == "durationWrapper")
                            {
                                item.Visible = settings.HtmlShowDurationOfBackups ? true : false;
                            }
                        }

                        multiplicator = ConvertUnitToHundredsOfInch(settings.HtmlSizeUnit);

                        view.Margins.Top = Convert.ToInt32(settings.HtmlMarginTop * multiplicator);
                        view.Margins.Bottom = Convert.ToInt32(settings.HtmlMarginBottom * multiplicator);
                        view.Margins.Left = Convert.ToInt32(settings.HtmlMarginLeft * multiplicator);
                        view.Margins.Right = Convert.ToInt32(settings.HtmlMarginRight * multiplicator);

                        view.Landscape = settings.HtmlPageOrientation == PageOrientation.Landscape ? true : false;
                        if ((int)settings.HtmlPaperKind == 0)
                        {
                            view.PaperKind = PaperKind.Custom;
                            view.PageHeight = Convert.ToInt32(settings.HtmlHeight * multiplicator);
                            view.PageWidth = Convert.ToInt32(settings.HtmlWidth * multiplicator);
                        }
                        else
                        {
                            view.PaperKind = settings.HtmlPaperKind;
                        }
                    }                    
                    break;

                default:
                    break;

            }


            return view;
        }

        /// <summary>
        /// Maps the unit to a factor: inch 100, ft 1200 (12 * 100), cm 39 and mm 4, the last two
        /// being 39.37 and 3.937 rounded. The factor is written to the shared field and returned;
        /// for any other unit the field keeps the value from the previous call, which is 0 if
        /// nothing has set it yet.
        /// </summary>
        private static double ConvertUnitToHundredsOfInch(ReportSizeUnits settingsPdfSizeUnit)
        {
            // Converts units (given in the Settings) to hundredths of an inch
            switch (settingsPdfSizeUnit)
            {
                case ReportSizeUnits.inch:
                    multiplicator = 100;
                    break;
                case ReportSizeUnits.ft:
                    multiplicator = 100*12;
                    break;
                case ReportSizeUnits.cm:
                    multiplicator = 39;
                    break;
                case ReportSizeUnits.mm:
                    multiplicator = 4;
                    break;

                default:
                    break;
            }
           return multiplicator;
        }
    }
}
