/*
 * Installs, reinstalls and removes the SQL Server central repository database named
 * SelsaRenBackupCentralRepository, and stores the connection details used to find it again.
 * CreateDatabase and the second half of OverwriteDatabase run the same embedded creation script
 * and then construct a CentralRepository for the connection. The drop paths switch to master,
 * force single-user mode and drop the database, and on failure try to return it to multi-user.
 * SaveConfig writes the encrypted connection file that DeleteDatabase later reads, so
 * DeleteDatabase can drop the database only when that file is readable. Errors raised inside the
 * try blocks are logged and reported as false rather than thrown.
 */
using System;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Backup.CentralRepositoryDatabase;
using SelsaRen.Backup.Shared;
using SelsaRen.Common.Logging;

namespace SelsaRen.Backup.UI.Classes
{
    /// <summary>
    /// CRD installer
    /// </summary>
    public class CrdInstaller
    {
        /// <summary>
        /// Create the central repository database
        /// </summary>
        /// <param name="sqlInfo"></param>
        /// <returns></returns>
        public static bool CreateDatabase(SqlConnectionInfo sqlInfo)
        {
            // Failures from connecting, running the script or constructing CentralRepository are
            // all caught below, so the caller only sees false.
            try
            {
                using (DatabaseConnection conn = new DatabaseConnection(sqlInfo))
                {
                    conn.Connect();
                    // Runs the creation script embedded in the project resources; it needs the
                    // connection opened by Connect on the line before.
                    conn.ExecuteScript(Resources.SelsaRenBackupCentralRepository);

                    // Constructed only after the script has run; if construction throws, the
                    // method returns false even though the script already ran.
                    CentralRepository crd = new CentralRepository(sqlInfo);
                    
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Overwrite the central repository database
        /// </summary>
        /// <param name="sqlInfo">Connection info</param>
        /// <returns>True if successful</returns>
        public static bool OverwriteDatabase(SqlConnectionInfo sqlInfo)
        {
            Logger.Info("Deleting the central repository database...");
            using (DatabaseConnection conn = new DatabaseConnection(sqlInfo))
            {
                try
                {
                    // Connects before sending the drop script; a failure here goes to the catch
                    // below and the method returns false without reinstalling.
                    conn.Connect();
                    // Switches to master so this connection is not using the database being
                    // dropped, then SINGLE_USER WITH ROLLBACK IMMEDIATE rolls back and disconnects
                    // other sessions so the DROP is not blocked; the one name argument fills both
                    // {0} places.
                    conn.ExecuteScript(
                        string.Format(
                            "USE [master] \r\n" +
                            "GO\r\n " +
                            "ALTER DATABASE [{0}] " +
                            "SET SINGLE_USER WITH ROLLBACK IMMEDIATE \r\n" +
                            "GO\r\n " +
                            "DROP DATABASE [{0}]",
                            "SelsaRenBackupCentralRepository"));
                    Logger.Info("The central repository database deleted successfully");
                }
                catch (Exception ex)
                {
                    // Returns the database to multi-user so a failed drop does not leave it
                    // limited to one connection; when the server or the database cannot be
                    // reached, there is nothing to return and the failure is only logged.
                    try
                    {
                        conn.ExecuteScript(
                            string.Format(
                                "USE [master] \r\n" +
                                "GO\r\n " +
                                "ALTER DATABASE [{0}] " +
                                "SET MULTI_USER",
                                "SelsaRenBackupCentralRepository"));
                    }
                    catch (Exception multiUserException)
                    {
                        Logger.Exception(multiUserException);
                    }
                    Logger.Info("Failed to delete the central repository database");
                    Logger.Exception(ex);
                    // Returning here skips the reinstall, so the install step below runs only
                    // after a successful drop.
                    return false;
                }
            }

            Logger.Info("Installing the central repository database...");
            // The install uses a second, separate connection, opened after the first has been
            // disposed.
            using (DatabaseConnection conn = new DatabaseConnection(sqlInfo))
            {
                try
                {
                    conn.Connect();
                    // Same script and construction steps as CreateDatabase.
                    conn.ExecuteScript(Resources.SelsaRenBackupCentralRepository);

                    CentralRepository crd = new CentralRepository(sqlInfo);

                    Logger.Info("The central repository database installed successfully");
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.Info("Failed to install the central repository database");
                    Logger.Exception(ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Delete the central repository database
        /// </summary>
        /// <returns>True if successful</returns>
        public static bool DeleteDatabase()
        {
            SqlConnectionInfo sqlInfo = null;
            try
            {
                // Reads and decrypts the connection details that SaveConfig wrote to
                // Utils.CrdConnectionFile.
                sqlInfo = GenericDataContractSerializer.DeserializeEncryptedSingle<SqlConnectionInfo>(Utils.CrdConnectionFile);
            }
            catch //File is missing or corrupted, the DB needs to be removed manually
            { }

            // With no readable connection info nothing is dropped, and the method still reports
            // true.
            if (sqlInfo != null)
            {
                Logger.Info("Deleting the central repository database...");
                using (DatabaseConnection conn = new DatabaseConnection(sqlInfo))
                {
                    try
                    {
                        conn.Connect();

                        // Same master, single-user and drop sequence as OverwriteDatabase.
                        conn.ExecuteScript(
                            string.Format(
                                "USE [master] \r\n" +
                                "GO\r\n " +
                                "ALTER DATABASE [{0}] " +
                                "SET SINGLE_USER WITH ROLLBACK IMMEDIATE \r\n" +
                                "GO\r\n " +
                                "DROP DATABASE [{0}]",
                                "SelsaRenBackupCentralRepository"));
                        Logger.Info("The central repository database deleted successfully");
                    }
                    catch (Exception ex)
                    {
                        // Returns the database to multi-user so a failed drop does not leave it
                        // restricted; when the server or the database cannot be reached, there is
                        // nothing to return and the failure is only logged.
                        try
                        {
                            conn.ExecuteScript(
                                string.Format(
                                    "USE [master] \r\n" +
                                    "GO\r\n " +
                                    "ALTER DATABASE [{0}] " +
                                    "SET MULTI_USER",
                                    "SelsaRenBackupCentralRepository"));
                        }
                        catch (Exception multiUserException)
                        {
                            Logger.Exception(multiUserException);
                        }
                        Logger.Info("Failed to delete the central repository database");
                        Logger.Exception(ex);
                        return false;
                    }
                }
            }
            // Reached after a successful drop or when there was no connection info to act on.
            return true;
        }

        /// <summary>
        /// Save connection info to config file
        /// </summary>
        /// <param name="info">Connection info</param>
        /// <returns>True if successful</returns>
        public static bool SaveConfig(SqlConnectionInfo info)
        {
            try
            {
                // Overwrites the database name on the caller's object before saving, so
                // connections built from this file later target the repository database whatever
                // name was passed in.
                info.Database = "SelsaRenBackupCentralRepository";
                // The file is written encrypted, in the form DeleteDatabase reads back with
                // DeserializeEncryptedSingle.
                GenericDataContractSerializer.SerializeEncryptedSingle(info, Utils.CrdConnectionFile);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return false;
            }
        }
    }
}
