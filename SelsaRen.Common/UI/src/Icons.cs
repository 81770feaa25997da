/*
 * Names the product's icons, the overlay signs drawn on them, the corner and size of such a sign,
 * and whether a tile gets a background; IconsExtensions turns these values into images.
 */
namespace SelsaRen.Common.UI
{
    /// <summary>
    /// The product's icon set. The images are made by IconsExtensions in the size each place asks for.
    /// </summary>
    public enum Icons
    {
        /// <summary>
        /// Values are implicit, running from 0 for Activate upward in declaration order, so
        /// inserting a member shifts the number of every later one. IconsExtensions colours each
        /// tile from the hash of the member's name, so renaming a member changes its tile.
        /// </summary>
        Activate,
        Add,
        AddProject_16x16,
        AddServer,
        AlignCenterToolbar,
        BACK,
        Backup,
        BigReindex,
        Blocked,
        CLOCK,
        Cancel,
        CancelSchedule,
        CleanHistory,
        Cleanup,
        Clear,
        ClearLog,
        ClearLog2,
        Configuration,
        CopyLog,
        CopySnippet,
        Credentials,
        Csv,
        CsvFile,
        DB_Folder,
        Database,
        DatabaseClean,
        DatabaseConnection,
        DatabaseError,
        DatabaseGo,
        DatabaseLightning,
        DatabaseOffline,
        DatabaseSave,
        DatabaseSettingHot,
        DatabaseSync,
        Delete,
        DeleteAll,
        DeleteSchedule,
        DeployTemplate,
        Details,
        Edit,
        Email,
        Error,
        Error16x16,
        ExcuteSql,
        ExecuteTSQL,
        ExpandAll,
        ExportReport,
        File_Preview,
        Filter,
        Folder_16x16,
        Folder_Open,
        Html,
        /// <summary>
        /// INFORMATION and Information are separate members, so they get separate tiles.
        /// </summary>
        INFORMATION,
        Index,
        Information,
        JobDetails,
        LogShipping,
        LogShippingBackup,
        LogShippingOff,
        NewSchedule,
        Object,
        Open,
        Options,
        Pdf,
        Properties,
        ReEnableDatabase,
        Rebuild,
        RebuildIndexes,
        Refresh,
        Reindex,
        Reload,
        Remove,
        RemoveServer,
        Reorganize,
        ReorganizeIndexTable,
        Reset,
        Restore,
        Run,
        STOP,
        STOP_SQUARED_FILLED,
        SYMBOL_OK,
        Schedule,
        ScheduleUpdate,
        Server,
        ServerAdd,
        ServerEdit,
        ServerExclamation,
        ServerRefresh,
        ServerTickAlt,
        Settings,
        Shrink,
        Skip,
        SkipHistoryButton,
        SqlServerDatabase,
        Status_OK,
        Success,
        Template,
        Tools,
        UpdateNow,
        Warning,
        Xml,
        alerts_history,
        checked_status,
        checked_status_failed,
        checker_cleanup,
        cleanup,
        file_csv,
        file_html,
        file_pdf,
        file_xml,
        filter,
        filter_properties,
        keyboard_keys_delete,
        rename
    }

    /// <summary>A small sign drawn over a corner of an icon.</summary>
    public enum Overlays
    {
        Info,
        /// <summary>
        /// info has the same value as Info, so the two cannot be told apart; OverlayColor draws
        /// both with its SteelBlue default.
        /// </summary>
        info = Info,
        Ok,
        Plus,
        Secure
    }

    public enum OverlayDock
    {
        /// <summary>
        /// A right-hand dock puts the sign against the image's right edge and a bottom dock puts it
        /// against the bottom edge; otherwise the coordinate is 0.
        /// </summary>
        BottomRight,
        BottomLeft,
        TopRight,
        TopLeft
    }

    public enum OverlaySize
    {
        /// <summary>
        /// Small draws a 6-pixel sign and Large an 8-pixel one; the sign is not scaled for DPI,
        /// though the tile under it is.
        /// </summary>
        Small,
        Large
    }

    public enum BackColorType
    {
        /// <summary>
        /// Transparent leaves the new bitmap's background empty, and Colored first fills it with
        /// WhiteSmoke.
        /// </summary>
        Transparent,
        Colored
    }
}
