using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Restores a database from a chosen backup history row.</summary>
    public class RestoreDatabaseForm : XtraForm
    {
        public RestoreDatabaseForm(DatabaseInfo database, int historyRow)
        {
            Database = database;
            HistoryRow = historyRow;
        }

        public DatabaseInfo Database { get; }

        public int HistoryRow { get; }
    }
}
