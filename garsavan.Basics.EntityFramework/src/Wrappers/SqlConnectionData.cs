using System.Data.SqlClient;

namespace garsavan.Basics.EntityFramework.Wrappers
{
    /// <summary>
    /// Server, database and SQL login of one connection, turned into an ADO.NET connection string.
    /// </summary>
    public class SqlConnectionData
    {
        private readonly SqlConnectionStringBuilder builder;

        public string ProviderName { get; }

        public SqlConnectionData(string sqlServer, string initialDb, string sqlLogin, string sqlPassword, string providerName)
        {
            builder = new SqlConnectionStringBuilder { DataSource = sqlServer, InitialCatalog = initialDb, UserID = sqlLogin, Password = sqlPassword };
            ProviderName = providerName;
        }

        public string GetSqlConnectionstring()
        {
            return builder.ConnectionString;
        }
    }
}
