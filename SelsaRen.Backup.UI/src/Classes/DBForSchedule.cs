/*
 * Pairs a database name with its SQL Server; both start null until they are set.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Classes
{
    public class DBForSchedule
    {
        public String dataBaseName { get; set; }
        public SqlServerInfo sqlServer { get; set; }

        public DBForSchedule()
        {

        }
    }

}
