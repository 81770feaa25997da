using System.Data.Common;
using garsavan.Basics.EntityFramework.Modules.ProtokollEngine.Logic.Base;

namespace garsavan.Basics.EntityFramework.Modules.ProtokollEngine.Logic
{
    /// <summary>
    /// Where the SQL protocol is stored: an existing connection, or server, database and login to open one.
    /// </summary>
    public class SqlProtokollSettings : ProtokollSettings
    {
        public DbConnection ExistingConnection { get; set; }
        public string SqlServer { get; set; }
        public string InitialDb { get; set; }
        public string SqlLogin { get; set; }
        public string SqlPassword { get; set; }
    }
}
