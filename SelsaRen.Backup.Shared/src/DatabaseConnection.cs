/*
 * Wraps one reusable SqlConnection that is opened from a SqlConnectionInfo and used to run
 * batches, queries and server checks against SQL Server. GetConnectionString turns the info into a
 * connection string, Connect rebuilds and opens the connection, and every command-based call gets
 * its timeout and any held transaction from CreateCommand. Callers must Connect before running
 * commands, except for ServerVersion, which connects on demand. Dispose only closes the
 * connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SelsaRen.Backup.Shared
{
    public class DatabaseConnection : IDisposable
    {
        #region Fields

        /// <summary>
        /// Sent to the server as the client application name on every connection string built here.
        /// </summary>
        private const string APPLICATION_NAME = "SelsaRen Backup";
        private readonly string[] SYSTEM_DATABASES = { "master", "msdb", "model", "tempdb" };
        private SqlTransaction m_transaction;
        /// <summary>
        /// The same connection object is reused across reconnects; only its connection string is
        /// replaced.
        /// </summary>
        private readonly SqlConnection m_connection = new SqlConnection();
        #endregion

        #region Ctor

        public DatabaseConnection(SqlConnectionInfo info)
        {
            ConnectionInfo = info;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Tests the Open flag bitwise rather than comparing State for equality.
        /// </summary>
        public bool Connected => ((m_connection.State & ConnectionState.Open) == ConnectionState.Open);

        public string ServerVersion
        {
            get
            {
                if (!Connected)
                {
                    Connect();
                }
                return m_connection.ServerVersion;
            }
        }

        public SqlConnectionInfo ConnectionInfo { get; private set; }
        #endregion

        #region Methods

        /// <summary>
        /// With noPassword set, the password is replaced by a placeholder so the string can be
        /// written to logs.
        /// </summary>
        public static string GetConnectionString(SqlConnectionInfo connectionInfo, bool noPassword = false)
        {
            var connString = new SqlConnectionStringBuilder();
            connString.ApplicationName = APPLICATION_NAME;

            string ctx = connectionInfo.InstanceAddress.MachineAddress;
            // "(local)" or no instance name targets the default instance, so "srv01" stays
            // "srv01"; instance "SQL2" gives "srv01\SQL2".
            if (connectionInfo.InstanceAddress.InstanceName == @"(local)" ||
                string.IsNullOrEmpty(connectionInfo.InstanceAddress.InstanceName))
            {
                connString.DataSource = ctx;
            }
            else
            {
                connString.DataSource = ctx + @"\" + connectionInfo.InstanceAddress.InstanceName;
            }
            connString.InitialCatalog = connectionInfo.Database;
            connString.ConnectTimeout = (int)connectionInfo.SqlParameters.Timeout;
            connString.Encrypt = connectionInfo.SqlParameters.Encrypt;
            connString.Pooling = connectionInfo.SqlParameters.Pooling;
            // No job runs in an ambient transaction; Mono's net.tcp client leaves one current on the
            // calling thread, and a connection opened there later would try to enlist in it.
            connString.Enlist = false;
            // Every authentication mode other than SqlServer uses Windows integrated security, and
            // then no login or password is set.
            connString.IntegratedSecurity = connectionInfo.SqlParameters.Authentication != SqlServerAuthentication.SqlServer;
            if (!connString.IntegratedSecurity)
            {
                connString.UserID = connectionInfo.SqlParameters.LoginInfo.Login;
                if (noPassword)
                {
                    connString.Password = "REMOVED";
                }
                else
                {
                    connString.Password = connectionInfo.SqlParameters.LoginInfo.Password;
                }
            }

            return connString.ToString();
        }

        /// <summary>
        /// Opens a throwaway connection that is closed again on dispose; a failed open or any
        /// exception gives false.
        /// </summary>
        public static bool TestConnection(SqlConnectionInfo info)
        {
            try
            {
                using (var conn = new DatabaseConnection(info))
                {
                    return conn.Connect();
                }
            }
            catch
            {
                return false;
            }
        }

        public void CloseConnection()
        {
            if (Connected)
            {
                m_connection.Close();
            }
        }

        /// <summary>
        /// Closing first is required because SqlConnection rejects a new ConnectionString while
        /// open; failures are logged with the masked string and reported as false rather than
        /// thrown.
        /// </summary>
        public bool Connect()
        {
            try
            {
                CloseConnection();
                m_connection.ConnectionString = GetConnectionString(ConnectionInfo);
                m_connection.Open();

                return true;
            }
            catch (Exception exception)
            {
                Common.Logging.Logger.Exception(exception);
                Common.Logging.Logger.Error("Connection string: {0}", GetConnectionString(ConnectionInfo, true));
            }
            return false;
        }

        public void ExecuteScript(string script)
        {
            // Splits on GO lines with CRLF endings, e.g. "A\r\nGO\r\nB" gives batches "A" and "B";
            // the second separator catches a GO at the very end. Batches run in order, and an
            // exception stops the rest.
            var commands = script.Split(new string[] { "\r\nGO\r\n", "\r\nGO" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var commandText in commands)
            {
                if (!string.IsNullOrEmpty(commandText))
                {
                    ExecuteNonQuery(commandText);
                }
            }
        }

        public bool DatabaseExists(string databaseName)
        {
            // db_id yields NULL for an unknown name, which ISNULL turns into 0.
            SqlCommand command = CreateCommand("SELECT ISNULL(db_id(@databaseName), 0)");
            command.Parameters.AddWithValue("@databaseName", (object)databaseName ?? string.Empty);
            // db_id returns int, so the scalar unboxes as int; a cast to short here would
            // throw.
            return (int)command.ExecuteScalar() != 0;
        }

        #endregion

        #region IDispose

        public void Dispose()
        {
            CloseConnection();
        }
        #endregion

        #region Execution wrappers

        public int ExecuteNonQuery(string script)
        {
            SqlCommand command = CreateCommand(script);
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Builds its own adapter instead of using CreateCommand, so ExecutionTimeout and any held
        /// transaction are not applied here.
        /// </summary>
        public DataSet ExecuteQuery(string script)
        {
            var cmd = new SqlDataAdapter(script, m_connection);
            var resultSet = new DataSet();
            cmd.Fill(resultSet);

            return resultSet;
        }

        /// <summary>
        /// The caller owns the returned reader and must dispose it before issuing further commands
        /// on this connection.
        /// </summary>
        public SqlDataReader ExecuteReader(string query)
        {
            SqlCommand command = CreateCommand(query);
            return command.ExecuteReader();
        }

        public object ExecuteScalar(string query)
        {
            SqlCommand command = CreateCommand(query);
            return (command.ExecuteScalar());
        }

        public bool IsSysadmin()
        {
            // IS_SRVROLEMEMBER returns 1 when the current login holds the sysadmin role.
            return (int)ExecuteScalar("SELECT IS_SRVROLEMEMBER('sysadmin')") == 1;
        }

        public bool CheckFilepath(string path)
        {
            try
            {
                SqlCommand command = CreateCommand("EXEC master..xp_fileexist @path");
                command.Parameters.AddWithValue("@path", (object)path ?? string.Empty);
                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // The first two columns of xp_fileexist's row report whether the path is a
                        // file or a directory, so either one counts as existing; errors are logged
                        // and give false.
                        return Convert.ToInt32(reader[0]) == 1 || Convert.ToInt32(reader[1]) == 1;
                    }
                }
            }
            catch (Exception exception)
            {
                Common.Logging.Logger.Exception(exception);
            }
            return false;
        }
        #endregion


        #region helpers
        /// <summary>
        /// Every command gets ExecutionTimeout as its CommandTimeout, in seconds, which is separate
        /// from the connect timeout, and joins the held transaction when one exists.
        /// </summary>
        private SqlCommand CreateCommand(string sql)
        {
            var cmd = m_connection.CreateCommand();
            cmd.CommandTimeout = (int)ConnectionInfo.SqlParameters.ExecutionTimeout;
            cmd.CommandText = sql;
            cmd.CommandType = CommandType.Text;

            if (m_transaction != null)
            {
                cmd.Transaction = m_transaction;
            }
            return cmd;
        }
        #endregion
    }
}
