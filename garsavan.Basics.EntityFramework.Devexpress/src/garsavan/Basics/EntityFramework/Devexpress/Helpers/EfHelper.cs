using garsavan.Basics.EntityFramework.Devexpress.Data;
using System;
using System.Data.SqlClient;

namespace garsavan.Basics.EntityFramework.Devexpress.Helpers
{
	/// <summary>
	/// Holds the Sage database connection the dialogs work on and hands out contexts over it.
	/// </summary>
	public static class EfHelper
	{
		private static SqlConnection _sqlConnection;

		public static void RegisterSqlConnection(SqlConnection conn)
		{
			_sqlConnection = conn;
		}

		/// <summary>
		/// Each context gets an open clone of the registered connection (the clone keeps the login of
		/// an opened connection), so contexts on background threads do not share one connection. The
		/// context closes its clone when it is disposed.
		/// </summary>
		public static garsavanEntities GetEntities()
		{
			if (_sqlConnection == null) throw new InvalidOperationException("Keine SqlConnection registriert (EfHelper.RegisterSqlConnection).");

			var conn = (SqlConnection)((ICloneable)_sqlConnection).Clone();
			conn.Open();
			return new garsavanEntities(conn, true);
		}
	}
}
