/*
 * Defines two enums of explicitly numbered mode values; ConnectionMode pairs Server and Crd with
 * their edit variants, and GeneratorMode lists the backup, job, destination, database and export
 * fields a wizard page can edit.
 */
using System.Windows.Forms;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Classes;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList.Nodes;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Connection mode
    /// </summary>
    public enum ConnectionMode
    {
        /// <summary>
        /// Explicit values keep each number fixed even if members are reordered.
        /// </summary>
        Server = 0,

        Crd = 1,

        EditServer = 2,

        EditCrd = 3
    }

    /// <summary>
    /// Mode of wizard page
    /// </summary>
    public enum GeneratorMode
    {
        EditBackupName = 0,
        EditBackupDescription = 1,
        EditBackupDestination = 2,
        EditBackupFilename = 3,
        AddBackupDestination = 4,
        EditJobName = 5,
        EditJobDescription = 6,
        Database = 7,
        EditExportFilename = 8
    }
}
