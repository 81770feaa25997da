using garsavan.Logging;
using System;
using System.Data.SqlClient;
using System.Reflection;

namespace garsavan.Basics.EntityFramework.Helpers
    {
    /// <summary>
    /// Hilfsmethoden damit eine EntityConnection mit definierten ADO.NET SqlConnection ausgestattet wird
    /// </summary>
    public static class SqlConnectionHelper
        {
        /// <summary>
        /// Router für SqlConnection.CreateConnectionFromMandant und CreateEntityConnectionFromSqlConnection, <br></br>
        /// die Methode nimmt im Unterschied zur "CreateEntityConnectionFromSqlConnection"-Methode<br></br>
        /// als Parameter statt einer SqlConnection ein Mandant entgegen. Die Connection wird <br></br>
        /// clone und ist dann gegenüber einer ggf. zwischenzeitlich geschlossenen Connection etablie.<br></br>
        /// Bei einen Exception (z.B Mandant ungültig oder Verbindung nicht möglich) ist die Connection <br></br>
        /// null
        /// </summary>
        /// <param name="mandant"></param>
        /// <param name="metadataWorkspacePath"></param>
        /// <returns></returns>
        public static System.Data.Entity.Core.EntityClient.EntityConnection CreateEntityConnectionFromMandant(dynamic mandant, string metadataWorkspacePath = "res://*/")
            {
            Log.Verbose("SqlConnectionHelper.CreateEntityConnectionFromMandant Beginn");

            // mandant is dynamic, so this check and the member chain below bind at runtime. A
            // tenant lacking MainDevice, ConnectionAdoNet or CloneRealConnection throws a
            // RuntimeBinderException, not a compile error.
            if (mandant == null)
                {
                Exception ae = new ArgumentNullException(nameof(mandant));

                // Logged before throwing so the failure is recorded even if a caller catches the
                // exception.
                Log.Error("SqlConnectionHelper.CreateEntityConnectionFromMandant Fehler", ae);
                throw ae;
                }

            // If the clone is not a SqlConnection, the as-cast yields null and the callee throws
            // ArgumentNullException for conn.
            SqlConnection clone = mandant.MainDevice.ConnectionAdoNet.CloneRealConnection() as SqlConnection;
            System.Data.Entity.Core.EntityClient.EntityConnection entityConnection = SqlConnectionHelper.CreateEntityConnectionFromSqlConnection(clone
                                                                              , metadataWorkspacePath);
            entityConnection.Disposed += (s, e) => clone.Dispose();
            return entityConnection;
            }

        /// <summary>
        /// Zusätzlich zur EntityConnection wird außerdem eine davon unabhängige SqlConnection-
        /// Instanz erstellt, über die wiederum mithilfe einer SqlTransaction eine Transaktion
        /// aufgemacht werden kann, die alle Aktionen sowohl per EF als auch ADO.NET umfasst.
        /// </summary>
        /// <returns></returns>
        public static System.Data.Entity.Core.EntityClient.EntityConnection CreateEntityConnectionFromSqlConnection(SqlConnection conn,
                                                                                                                     string metadataWorkspacePath = "res://*/")
            {
            if (conn is null)
                {
                Exception ae = new ArgumentNullException(nameof(conn));

                Log.Error("SqlConnectionHelper.CreateEntityConnectionFromSqlConnection Fehler", ae);
                throw ae;
                }


            if (conn.State != System.Data.ConnectionState.Open)
                {
                Log.Verbose("SqlConnectionHelper.CreateEntityConnectionFromSqlConnection SqlConnection war nicht offen und wurde geöffnet!");


                conn.Open();
                }

            //Die EntityConnection besteht aus einer SqlConnection
            return new System.Data.Entity.Core.EntityClient.EntityConnection(new System.Data.Entity.Core.Metadata.Edm.MetadataWorkspace(new string[] { metadataWorkspacePath },
                                                                                                   new Assembly[] { Assembly.GetExecutingAssembly() }),
                                                                                                               conn);
            }
        }
    }
