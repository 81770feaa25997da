using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using garsavan.Basics.EntityFramework.Helpers;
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

            using (var entityConnection = SqlConnectionHelper.CreateEntityConnectionFromSqlConnection(conn, modelPath))
            {
                Assert.Equal(ConnectionState.Open, conn.State);
                Assert.Same(conn, entityConnection.StoreConnection);
                Assert.NotNull(entityConnection.GetMetadataWorkspace().GetEntityContainer("ProtokollEntities", System.Data.Entity.Core.Metadata.Edm.DataSpace.CSpace));
            }
        }
    }
}
