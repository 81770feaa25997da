/*
 * Shrinks a database only when its reported size exceeds a threshold in megabytes. Execute first
 * switches to the database and reads database_size from sp_spaceused. If that size is at or below
 * ShrinkBeyondDatabaseSizeInMB, it returns Success without changes; otherwise it runs DBCC
 * SHRINKDATABASE twice in one batch. Errors are logged and returned as Fail, with the text in
 * Message.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace SelsaRen.Backup.Shared
{
    [DataContract]
    public class ShrinkDatabaseCommand : CommandInfo
    {
        [DataMember(EmitDefaultValue = false)]
        public SqlInstanceAddress InstanceAddress { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Database { get; set; }
        /// <summary>
        /// Compared with the size from sp_spaceused; 0 means any database with a nonzero reported
        /// size is shrunk.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int ShrinkBeyondDatabaseSizeInMB { get; set; }

        public override string Action
        {
            get
            {
                return this.ToString();
            }
        }

        public override string DatabaseName
        {
            get
            {
                return Database;
            }
        }

        public override string ServerInstance
        {
            get
            {
                return InstanceAddress.FullAddress;
            }
        }

        public override string Description
        {
            get { return string.Format("Shrink {0} database", Database); }
        }

        public override string Message { get; set; }

        /// <summary>
        /// Not a data member, so it is not carried in the serialized command and is false after
        /// deserialization.
        /// </summary>
        public bool isAzure { get; set; }

        public override JobResult Execute(SqlConnectionInfo connectionInfo, Action<int> ProgressChanged)
        {
            try
            {
                using (var databaseConnection = new DatabaseConnection(connectionInfo))
                {
                    if (!databaseConnection.Connect())
                    {
                        throw new Exception("Failed to connect to SQL Server to execute command.");
                    }
                    // Brackets need ] doubled and the N'' literal needs ' doubled, so the same
                    // name is escaped in two ways.
                    var bracketedName = Database?.Replace("]", "]]");
                    var literalName = Database?.Replace("'", "''");
                    var sqlQuery = new StringBuilder();
                    sqlQuery.AppendFormat("USE [{0}]\n", bracketedName);
                    sqlQuery.AppendFormat("EXEC sp_spaceused");
                    var database_size = 0f;
                    using (var reader = databaseConnection.ExecuteReader(sqlQuery.ToString()))
                    {
                        while (reader.Read())
                        {
                            // This parses values like "1234.56 MB" with the invariant culture. Only
                            // the first row of the first result set is read.
                            database_size = float.Parse(((string)reader["database_size"]).Replace(" MB", ""), System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        }
                    }

                    // Example: a reported size of 1234.56 MB with a threshold of 2000 returns here
                    // without shrinking; with a threshold of 1000, execution continues.
                    if (database_size <= this.ShrinkBeyondDatabaseSizeInMB)
                    {
                        return JobResult.Success;
                    }

                    sqlQuery = new StringBuilder();
                    // For Azure no USE statement is emitted.
                    if (!isAzure)
                    {
                        sqlQuery.AppendFormat("USE [{0}]\n", bracketedName);
                    }
                    // NOTRUNCATE moves pages toward the start of the files without releasing
                    // space, then TRUNCATEONLY releases the free space at the end; running them in
                    // this order lets the second call give back what the first one freed.
                    sqlQuery.AppendFormat("DBCC SHRINKDATABASE (N'{0}', {1})", literalName, "NOTRUNCATE");
                    sqlQuery.AppendFormat("DBCC SHRINKDATABASE (N'{0}', {1})", literalName, "TRUNCATEONLY");

                    databaseConnection.ExecuteNonQuery(sqlQuery.ToString());
                }
                return JobResult.Success;
            }
            catch (Exception ex)
            {
                Common.Logging.Logger.Exception(ex);
                Message = ex.Message;
                return JobResult.Fail;
            }
        }

        public override void Cancel()
        {

        }

        public override string ToString()
        {
            return "Shrink database";
        }
    }
}
