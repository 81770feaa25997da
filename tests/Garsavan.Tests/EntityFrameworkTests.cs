/*
 * Runs the entity framework layer against a SQL Server reached on the port in SQLSTANDIN_PORT, or
 * 14330 when it is unset. The first test checks that the helper opens the given connection and
 * wraps that same object, with metadata loaded from the Model folder beside the test binaries. The
 * second creates the protocol table from the shipped script, saves one entry through one context
 * and reads it back through a second.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using garsavan.Basics.EntityFramework.Helpers;
using garsavan.Basics.EntityFramework.Modules.ProtokollEngine.Data.ProtokollModel;
using garsavan.Basics.EntityFramework.Modules.ProtokollEngine.Helpers;
using garsavan.Basics.EntityFramework.Modules.ProtokollEngine.Logic;
using garsavan.Basics.EntityFramework.Modules.ProtokollEngine.Logic.Base;
using Xunit;

namespace Garsavan.Tests
{
    public class EntityFrameworkTests
    {
        [Fact]
        public void EntityConnectionIsBuiltOnTheOpenedSqlConnection()
        {
            var conn = new SqlConnection("Data Source=127.0.0.1," + (System.Environment.GetEnvironmentVariable("SQLSTANDIN_PORT") ?? "14330") + ";Initial Catalog=master;User ID=sa;Password=StandIn#2026");
            var modelPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Model");

            // The connection is handed over closed; the assertions show the helper opens it and
            // keeps that object as the store connection instead of making its own.
            using (var entityConnection = SqlConnectionHelper.CreateEntityConnectionFromSqlConnection(conn, modelPath))
            {
                Assert.Equal(ConnectionState.Open, conn.State);
                Assert.Same(conn, entityConnection.StoreConnection);
                Assert.NotNull(entityConnection.GetMetadataWorkspace().GetEntityContainer("ProtokollEntities", System.Data.Entity.Core.Metadata.Edm.DataSpace.CSpace));
            }
        }

        [Fact]
        public void ProtocolEntriesAreWrittenAndReadInTheTableOfTheCreateScript()
        {
            var settings = new SqlProtokollSettings { SqlServer = "127.0.0.1," + (System.Environment.GetEnvironmentVariable("SQLSTANDIN_PORT") ?? "14330"), InitialDb = "master", SqlLogin = "sa", SqlPassword = "StandIn#2026" };
            using (var conn = SqlHelper.GetConnectionFromSettings(settings))
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = SqlHelper.GetTableCreateScript();
                    cmd.ExecuteNonQuery();
                }
                // A fresh Guid makes the message unique, so Single below finds only this run's row
                // even if the table already holds rows from earlier runs.
                string message = "Beleg " + Guid.NewGuid().ToString("N");
                using (var context = new ProtokollContext(conn))
                {
                    context.isdProtokollStore.Add(new isdProtokollStore(new SqlProtokollItem("Export", ProtkollState.Fehler, message)));
                    context.SaveChanges();
                }

                // A second context on the same connection tracks no entities, so the read goes to
                // the database and proves the row was stored.
                using (var context = new ProtokollContext(conn))
                {
                    var entry = context.isdProtokollStore.Single(e => e.Message == message);
                    Assert.Equal("Export", entry.Category);
                    // The enum value Fehler is expected back under its name in StateText.
                    Assert.Equal("Fehler", entry.StateText);
                    Assert.True(entry.IsDeletable);
                }
            }
        }
    }
}
