/*
 * Carries one export format's options, PDF or HTML, between a settings object and a set of plain
 * properties that callers can edit. The constructor and SetDefaults copy settings into the
 * properties, and SaveSettings copies them back and then persists the store. All three work
 * through m_settings, so edits stay on this object until SaveSettings runs, while SetDefaults
 * changes the settings object itself before reloading. Each option is mapped by hand in six switch
 * branches, one per format in each of the three methods.
 */
using System;
using System.Drawing.Printing;
using System.Threading.Tasks;

namespace SelsaRen.Backup.UI.Reports.Models
{
    /// <summary>
    /// Holds the PDF or HTML export options. They are copied from the shared settings when built
    /// and written back only by SaveSettings.
    /// </summary>
    public class ExportOptionsViewModel
    {
        /// <summary>
        /// The field initializer runs once per instance, so this object keeps the Settings.Default
        /// it saw at construction even if that property later returns a different object.
        /// </summary>
        private Settings m_settings = Settings.Default;

        /// <summary>
        /// A type other than PDF or HTML leaves every property at its default, including Type.
        /// </summary>
        public ExportOptionsViewModel(ExportOptionsType type)
        {
            // There is no default branch, so construction never throws on the type value.
            // SaveSettings and SetDefaults do throw on an unknown type.
            switch (type)
            {
                case ExportOptionsType.PDF:
                    {
                        // Type is set only here. SetDefaults later switches on it to pick which
                        // set to reload, while SaveSettings ignores it and uses its own argument.
                        Type = ExportOptionsType.PDF;
                        Name = m_settings.PdfName;
                        Path = m_settings.PdfPath;
                        // Paper size, height, width and margins are copied as raw values with no
                        // unit conversion or range check. Whatever the settings hold, including
                        // margins larger than the page, comes through unchanged.
                        PaperKind = m_settings.PdfPaperKind;
                        SizeUnit = m_settings.PdfSizeUnit;
                        Height = m_settings.PdfHeight;
                        Width = m_settings.PdfWidth;
                        MarginTop = m_settings.PdfMarginTop;
                        MarginBottom = m_settings.PdfMarginBottom;
                        MarginLeft = m_settings.PdfMarginLeft;
                        MarginRight = m_settings.PdfMarginRight;
                        PageOrientation = m_settings.PdfPageOrientation;
                        // Each flag reads the setting with the same name plus a Pdf prefix. The
                        // flags are independent copies, so their order here does not matter;
                        // SaveSettings writes them in a slightly different order.
                        ShowCharts = m_settings.PdfShowCharts;
                        ShowActivities = m_settings.PdfShowActivities;
                        ShowBackupHistory = m_settings.PdfShowBackupHistory;
                        ShowDetailCharts = m_settings.PdfShowDetailCharts;
                        ShowDetailActivities = m_settings.PdfShowDetailActivities;
                        ShowBackupDiskUsage = m_settings.PdfShowBackupDiskUsage;
                        ShowBackupUsageGrid = m_settings.PdfShowBackupUsageGrid;
                        ShowBackupsPerDatabase = m_settings.PdfShowBackupsPerDatabase;
                        ShowDurationOfBackups = m_settings.PdfShowDurationOfBackups;
                        ShowDurationPerDatabase = m_settings.PdfShowDurationPerDatabase;
                        ShowNumberOfBackups = m_settings.PdfShowNumberOfBackups;
                        break;
                    }

                // Mirrors the PDF branch field for field but reads the Html-prefixed settings. A
                // new option must be added to both branches here and to the matching branches in
                // SaveSettings and SetDefaults, or it will not load, save or reset for one format.
                case ExportOptionsType.HTML:
                    {
                        Type = ExportOptionsType.HTML;
                        Name = m_settings.HtmlName;
                        Path = m_settings.HtmlPath;
                        PaperKind = m_settings.HtmlPaperKind;
                        SizeUnit = m_settings.HtmlSizeUnit;
                        Height = m_settings.HtmlHeight;
                        Width = m_settings.HtmlWidth;
                        MarginTop = m_settings.HtmlMarginTop;
                        MarginBottom = m_settings.HtmlMarginBottom;
                        MarginLeft = m_settings.HtmlMarginLeft;
                        MarginRight = m_settings.HtmlMarginRight;
                        PageOrientation = m_settings.HtmlPageOrientation;
                        ShowCharts = m_settings.HtmlShowCharts;
                        ShowActivities = m_settings.HtmlShowActivities;
                        ShowBackupHistory = m_settings.HtmlShowBackupHistory;
                        ShowDetailCharts = m_settings.HtmlShowDetailCharts;
                        ShowDetailActivities = m_settings.HtmlShowDetailActivities;
                        ShowBackupDiskUsage = m_settings.HtmlShowBackupDiskUsage;
                        ShowBackupUsageGrid = m_settings.HtmlShowBackupUsageGrid;
                        ShowBackupsPerDatabase = m_settings.HtmlShowBackupsPerDatabase;
                        ShowDurationOfBackups = m_settings.HtmlShowDurationOfBackups;
                        ShowDurationPerDatabase = m_settings.HtmlShowDurationPerDatabase;
                        ShowNumberOfBackups = m_settings.HtmlShowNumberOfBackups;
                        break;
                    }
            }
        }

        /// <summary>
        /// These are plain auto-properties with no validation or change notification. Values set on
        /// them reach the settings object only through SaveSettings, and SetDefaults overwrites
        /// them silently.
        /// </summary>
        public double Height { get; set; }

        public double MarginBottom { get; set; }

        public double MarginLeft { get; set; }

        public double MarginRight { get; set; }

        public double MarginTop { get; set; }

        public string Name { get; set; }

        public PageOrientation PageOrientation { get; set; }

        public PaperKind PaperKind { get; set; }

        public string Path { get; set; }

        public bool ShowActivities { get; set; }

        public bool ShowBackupDiskUsage { get; set; }

        public bool ShowBackupHistory { get; set; }

        public bool ShowBackupsPerDatabase { get; set; }

        public bool ShowBackupUsageGrid { get; set; }

        public bool ShowCharts { get; set; }

        public bool ShowDetailActivities { get; set; }

        public bool ShowDetailCharts { get; set; }

        public bool ShowDurationOfBackups { get; set; }

        public bool ShowDurationPerDatabase { get; set; }

        public bool ShowNumberOfBackups { get; set; }

        public ReportSizeUnits SizeUnit { get; set; }

        /// <summary>
        /// Type is publicly settable, but changing it does not reload the other properties. It only
        /// changes which format SetDefaults reloads. For example, an instance built for PDF whose
        /// Type is then set to HTML takes the HTML defaults on reset.
        /// </summary>
        public ExportOptionsType Type { get; set; }

        public double Width { get; set; }

        /// <summary>
        /// The type passed picks which settings set is written, whatever Type holds; passing the
        /// other type stores this object's values as that format's options.
        /// </summary>
        public Task SaveSettings(ExportOptionsType type)
        {
            // The switch picks the target settings by the argument alone. Example: saving an
            // instance loaded for PDF with HTML copies its page size, margins and flags into the
            // Html settings.
            switch (type)
            {
                case ExportOptionsType.PDF:
                    {
                        // Each assignment updates the in-memory settings object at once, so any
                        // code reading the same object sees the new values before
                        // SaveUpdaterOptions writes them out.
                        m_settings.PdfName = Name;
                        m_settings.PdfPath = Path;
                        m_settings.PdfPaperKind = PaperKind;
                        m_settings.PdfSizeUnit = SizeUnit;
                        m_settings.PdfHeight = Height;
                        m_settings.PdfWidth = Width;
                        m_settings.PdfMarginTop = MarginTop;
                        m_settings.PdfMarginBottom = MarginBottom;
                        m_settings.PdfMarginLeft = MarginLeft;
                        m_settings.PdfMarginRight = MarginRight;
                        m_settings.PdfPageOrientation = PageOrientation;
                        m_settings.PdfShowCharts = ShowCharts;
                        m_settings.PdfShowActivities = ShowActivities;
                        m_settings.PdfShowBackupHistory = ShowBackupHistory;
                        m_settings.PdfShowDetailCharts = ShowDetailCharts;
                        m_settings.PdfShowDetailActivities = ShowDetailActivities;
                        m_settings.PdfShowBackupDiskUsage = ShowBackupDiskUsage;
                        m_settings.PdfShowBackupUsageGrid = ShowBackupUsageGrid;
                        m_settings.PdfShowBackupsPerDatabase = ShowBackupsPerDatabase;
                        // Here NumberOfBackups is written before the two duration flags, the
                        // reverse of the load order. That is harmless because each line copies one
                        // independent value.
                        m_settings.PdfShowNumberOfBackups = ShowNumberOfBackups;
                        m_settings.PdfShowDurationOfBackups = ShowDurationOfBackups;
                        m_settings.PdfShowDurationPerDatabase = ShowDurationPerDatabase;
                        break;
                    }
                // Same mapping as the PDF branch, but into the Html-prefixed settings. The two
                // branches must stay in step field for field.
                case ExportOptionsType.HTML:
                    {
                        m_settings.HtmlName = Name;
                        m_settings.HtmlPath = Path;
                        m_settings.HtmlPaperKind = PaperKind;
                        m_settings.HtmlSizeUnit = SizeUnit;
                        m_settings.HtmlHeight = Height;
                        m_settings.HtmlWidth = Width;
                        m_settings.HtmlMarginTop = MarginTop;
                        m_settings.HtmlMarginBottom = MarginBottom;
                        m_settings.HtmlMarginLeft = MarginLeft;
                        m_settings.HtmlMarginRight = MarginRight;
                        m_settings.HtmlPageOrientation = PageOrientation;
                        m_settings.HtmlShowCharts = ShowCharts;
                        m_settings.HtmlShowActivities = ShowActivities;
                        m_settings.HtmlShowBackupHistory = ShowBackupHistory;
                        m_settings.HtmlShowDetailCharts = ShowDetailCharts;
                        m_settings.HtmlShowDetailActivities = ShowDetailActivities;
                        m_settings.HtmlShowBackupDiskUsage = ShowBackupDiskUsage;
                        m_settings.HtmlShowBackupUsageGrid = ShowBackupUsageGrid;
                        m_settings.HtmlShowBackupsPerDatabase = ShowBackupsPerDatabase;
                        m_settings.HtmlShowNumberOfBackups = ShowNumberOfBackups;
                        m_settings.HtmlShowDurationOfBackups = ShowDurationOfBackups;
                        m_settings.HtmlShowDurationPerDatabase = ShowDurationPerDatabase;
                        break;
                    }

                // Unknown types throw before anything is saved.
                default: throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }

            // Saved once after all fields are copied, so a throw above leaves the stored settings
            // untouched.
            m_settings.SaveUpdaterOptions();
            // Saving runs synchronously; the returned task is already finished.
            return Task.FromResult(0);
        }

        /// <summary>
        /// Resets the shared settings for both formats, not only this one, then reloads the values
        /// for this instance's Type.
        /// </summary>
        internal void SetDefaults()
        {
            // These defaults are not saved until SaveSettings is called.
            m_settings.SetExportOptionsDefaults();
            // Unlike SaveSettings, this switch uses the instance's Type rather than a parameter.
            // The reset therefore reloads whichever format this object was built for, or was later
            // switched to.
            switch (Type)
            {
                case ExportOptionsType.PDF:
                    {
                        // Uses the same mapping as the constructor's PDF branch. A field missing
                        // here would keep the user's edited value after a reset while the other
                        // fields return to defaults.
                        Name = m_settings.PdfName;
                        Path = m_settings.PdfPath;
                        PaperKind = m_settings.PdfPaperKind;
                        SizeUnit = m_settings.PdfSizeUnit;
                        Height = m_settings.PdfHeight;
                        Width = m_settings.PdfWidth;
                        MarginTop = m_settings.PdfMarginTop;
                        MarginBottom = m_settings.PdfMarginBottom;
                        MarginLeft = m_settings.PdfMarginLeft;
                        MarginRight = m_settings.PdfMarginRight;
                        PageOrientation = m_settings.PdfPageOrientation;
                        ShowCharts = m_settings.PdfShowCharts;
                        ShowActivities = m_settings.PdfShowActivities;
                        ShowBackupHistory = m_settings.PdfShowBackupHistory;
                        ShowDetailCharts = m_settings.PdfShowDetailCharts;
                        ShowDetailActivities = m_settings.PdfShowDetailActivities;
                        ShowBackupDiskUsage = m_settings.PdfShowBackupDiskUsage;
                        ShowBackupUsageGrid = m_settings.PdfShowBackupUsageGrid;
                        ShowBackupsPerDatabase = m_settings.PdfShowBackupsPerDatabase;
                        ShowDurationOfBackups = m_settings.PdfShowDurationOfBackups;
                        ShowDurationPerDatabase = m_settings.PdfShowDurationPerDatabase;
                        ShowNumberOfBackups = m_settings.PdfShowNumberOfBackups;
                        break;
                    }
                // Reloads the Html-prefixed settings just reset above. Any edits made to the PDF
                // options through another instance are gone from the settings object too, because
                // the reset covers both formats.
                case ExportOptionsType.HTML:
                    {
                        Name = m_settings.HtmlName;
                        Path = m_settings.HtmlPath;
                        PaperKind = m_settings.HtmlPaperKind;
                        SizeUnit = m_settings.HtmlSizeUnit;
                        Height = m_settings.HtmlHeight;
                        Width = m_settings.HtmlWidth;
                        MarginTop = m_settings.HtmlMarginTop;
                        MarginBottom = m_settings.HtmlMarginBottom;
                        MarginLeft = m_settings.HtmlMarginLeft;
                        MarginRight = m_settings.HtmlMarginRight;
                        PageOrientation = m_settings.HtmlPageOrientation;
                        ShowCharts = m_settings.HtmlShowCharts;
                        ShowActivities = m_settings.HtmlShowActivities;
                        ShowBackupHistory = m_settings.HtmlShowBackupHistory;
                        ShowDetailCharts = m_settings.HtmlShowDetailCharts;
                        ShowDetailActivities = m_settings.HtmlShowDetailActivities;
                        ShowBackupDiskUsage = m_settings.HtmlShowBackupDiskUsage;
                        ShowBackupUsageGrid = m_settings.HtmlShowBackupUsageGrid;
                        ShowBackupsPerDatabase = m_settings.HtmlShowBackupsPerDatabase;
                        ShowDurationOfBackups = m_settings.HtmlShowDurationOfBackups;
                        ShowDurationPerDatabase = m_settings.HtmlShowDurationPerDatabase;
                        ShowNumberOfBackups = m_settings.HtmlShowNumberOfBackups;
                        break;
                    }
                // Reached when the instance was built with an unknown type; the settings have
                // already been reset by then.
                default: throw new ArgumentOutOfRangeException(nameof(Type), Type, null);
            }
        }
    }
}
