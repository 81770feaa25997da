/*
 * Keeps per-user form settings and runs parameterized SQL against an encrypted SQLite file over
 * one connection. The constructor opens the connection and creates the FormData table if it is
 * missing. The connection then stays open for every later call until Dispose closes it. The
 * settings methods scope rows by the Benutzer given at construction, so two instances with
 * different users share one table but never see each other's rows. The generic execute methods
 * turn a CommandParameterCollection into SQLite parameters.
 */
using System.Data;
using System.Data.SQLite;

namespace garsavan.Basics.Core.Data
{
    public class DataStoreSQLite : DataStore, System.IDisposable
    {
        /// <summary>
        /// Static, so the lock is shared by every instance in the process and only one constructor
        /// at a time opens its connection and runs the table creation.
        /// </summary>
        private static object lockObj = new object();

        public DataStoreSQLite(string databasefile, string benutzer, short mandantID)
            : base(new SQLiteConnection($"Data Source={databasefile};Version=3;Compress=True;Password=YOUR_DATABASE_PASSWORD"), benutzer, mandantID)
        {
            lock (lockObj)
            {
                SQLiteConnection con = DbConnector as SQLiteConnection;
                con.Open();
                SQLiteCommand cmd;
                cmd = con.CreateCommand();
                // The clause "if not exists" lets this run on each construction against an
                // existing file without failing or dropping data.
                cmd.CommandText = "create table if not exists FormData (Benutzer varchar(50), Form varchar(250), Key varchar(250), Value varchar(2000000000))";
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns null both when no row matches and when the stored Value is SQL NULL. Otherwise
        /// it returns the first matching value converted to a string.
        /// </summary>
        public override string LoadFormSettings(string form, string key)
        {
            SQLiteConnection con = DbConnector as SQLiteConnection;

            using (con.BeginTransaction())
            {
                using (SQLiteCommand cmd = con.CreateCommand())
                {
                    cmd.CommandText = "select Value from FormData where Benutzer=@Benutzer and Form=@Form and Key=@Key";
                    cmd.Parameters.AddWithValue("@Benutzer", Benutzer);
                    cmd.Parameters.AddWithValue("@Form", form);
                    cmd.Parameters.AddWithValue("@Key", key);
                    object value = cmd.ExecuteScalar();
                    if ((value == null) || (value == System.DBNull.Value))
                    {
                        return null;
                    }
                    else
                    {
                        return System.Convert.ToString(value);
                    }
                }
            }
        }

        /// <summary>
        /// Acts as an upsert: it deletes any existing row for this user, form and key, then inserts
        /// the new value. Both steps share one transaction, so if either throws before Commit,
        /// disposing the transaction discards the delete too.
        /// </summary>
        public override void StoreFormSettings(string form, string key, string value)
        {
            SQLiteConnection con = DbConnector as SQLiteConnection;
            using (SQLiteTransaction tr = con.BeginTransaction())
            {
                using (SQLiteCommand cmd = con.CreateCommand())
                {
                    // delete old entry
                    cmd.CommandText = "delete from FormData where Benutzer=@Benutzer and Form=@Form and Key=@Key";
                    cmd.Parameters.AddWithValue("@Benutzer", Benutzer);
                    cmd.Parameters.AddWithValue("@Form", form);
                    cmd.Parameters.AddWithValue("@Key", key);
                    cmd.ExecuteNonQuery();

                    // insert new Entry
                    cmd.CommandText = "insert into FormData Values (@Benutzer, @Form, @Key, @Value)";
                    cmd.Parameters.AddWithValue("@Benutzer", Benutzer);
                    cmd.Parameters.AddWithValue("@Form", form);
                    cmd.Parameters.AddWithValue("@Key", key);
                    cmd.Parameters.AddWithValue("@Value", value);
                    cmd.ExecuteNonQuery();
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// Copies each entry's name, DbType, size and value in list order. The command is built on
        /// the shared open connection. The collection must not be null, because it is enumerated
        /// directly.
        /// </summary>
        private SQLiteCommand PrepareCommand(string sqlcommand, CommandParameterCollection commandParameters)
        {
            SQLiteCommand cmd = (DbConnector as SQLiteConnection).CreateCommand();
            cmd.CommandText = sqlcommand;
            foreach (CommandParameter para in commandParameters)
            {
                var p = new SQLiteParameter();
                p.ParameterName = para.Name;
                p.DbType = para.Type;
                p.Size = para.Size;
                p.Value = para.Value;
                cmd.Parameters.Add(p);
            }
            return cmd;
        }

        public override int ExecuteNonQuery(string sqlcommand, CommandParameterCollection commandParameters)
        {
            // Returns the row count that SQLite reports for the statement.
            return PrepareCommand(sqlcommand, commandParameters).ExecuteNonQuery();
        }

        public override GarsavanDataReader ExecuteReader(string sqlcommand, CommandParameterCollection commandParameters)
        {
            // The wrapped reader reads through the instance's connection, so it must be consumed
            // before this store is disposed.
            return new GarsavanDataReaderIDataReader(PrepareCommand(sqlcommand, commandParameters).ExecuteReader());
        }

        #region IDisposable Support
        /// <summary>
        /// Set on the first Dispose call so that any later calls do nothing.
        /// </summary>
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    (DbConnector as SQLiteConnection).Close();
                    (DbConnector as SQLiteConnection).Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Closes and releases the connection the constructor opened, after which no store
            // method can be used.
            Dispose(true);
        }
        #endregion
    }
}
