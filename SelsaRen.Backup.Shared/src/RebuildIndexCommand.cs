/*
 * Job command that rebuilds every index of the chosen tables and views in one database. GetScript
 * looks up the index names for each object through SqlUtils and writes one ALTER INDEX ... REBUILD
 * statement per index after a USE line. Execute connects, builds the script and runs it as a
 * single batch. Any exception is logged and returned as Fail with Message set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;

using SelsaRen.Common.Logging;

namespace SelsaRen.Backup.Shared
{
	[DataContract]
	public class RebuildIndexCommand : CommandInfo
	{
		#region Properties

		[DataMember(EmitDefaultValue = false)]
		public SqlInstanceAddress InstanceAddress { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string Database { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public List<string> Tables { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public List<string> Views { get; set; }

		#endregion
		#region Options

		/// <summary>
		/// Percentage of each page to leave free. It becomes FILLFACTOR = 100 minus this value;
		/// when null, no fill factor is written into the statement.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int? ChangeFreeSpacePerPageTo { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool SortResultsInTempDB { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool KeepIndexOnlineWhileReindexing { get; set; }


		#endregion
		#region Constructors

		public RebuildIndexCommand()
		{
			this.Tables = new List<string>();
			this.Views = new List<string>();
		}

		#endregion
		#region Overrides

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
				return this.Database;
			}
		}

		public override string ServerInstance
		{
			get
			{
				return this.InstanceAddress.FullAddress;
			}
		}

		public override string Description
		{
			get
			{
				return "Rebuild index of " + this.Database + " database";
			}
		}

		public override string Message { get; set; }

		/// <summary>
		/// Index names are looked up with the given connection info, separately from the connection
		/// that Execute opens. Table statements come before view statements, and with both lists
		/// empty the script is just the USE line. Any ] in the database name is doubled inside the
		/// brackets, so a]b becomes [a]]b].
		/// </summary>
		public string GetScript(SqlConnectionInfo connectionInfo)
		{
			var sb = new StringBuilder();

			sb.AppendFormat("USE [{0}]\n", this.Database.Replace("]", "]]"));

			foreach (var table in this.Tables)
			{
				foreach (var index in SqlUtils.GetDatabaseObjectIndexes(connectionInfo, this.Database, table))
				{
					// With ChangeFreeSpacePerPageTo = 10, SortResultsInTempDB true and
					// KeepIndexOnlineWhileReindexing false, the WITH list starts with FILLFACTOR =
					// 90 and ends with SORT_IN_TEMPDB = ON, ONLINE = OFF.
					sb.AppendFormat("ALTER INDEX {0} ON {1} REBUILD WITH ({2}PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON, SORT_IN_TEMPDB = {3}, ONLINE = {4})\n",
						index,
						table,
						this.ChangeFreeSpacePerPageTo.HasValue ? string.Format("FILLFACTOR = {0}, ", 100 - this.ChangeFreeSpacePerPageTo.Value) : string.Empty,
						this.SortResultsInTempDB ? "ON" : "OFF",
						this.KeepIndexOnlineWhileReindexing ? "ON" : "OFF"
						);
				}
			}

			foreach (var view in this.Views)
			{
				foreach (var index in SqlUtils.GetDatabaseObjectIndexes(connectionInfo, this.Database, view))
				{
					sb.AppendFormat("ALTER INDEX {0} ON {1} REBUILD WITH ({2}PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON, SORT_IN_TEMPDB = {3}, ONLINE = {4})\n",
						index,
						view,
						this.ChangeFreeSpacePerPageTo.HasValue ? string.Format("FILLFACTOR = {0}, ", 100 - this.ChangeFreeSpacePerPageTo.Value) : string.Empty,
						this.SortResultsInTempDB ? "ON" : "OFF",
						this.KeepIndexOnlineWhileReindexing ? "ON" : "OFF"
						);
				}
			}

			return sb.ToString();
		}

		public override JobResult Execute(SqlConnectionInfo connectionInfo, Action<int> ProgressChanged)
		{
			try
			{
				using (var connection = new DatabaseConnection(connectionInfo))
				{
					if (!connection.Connect())
					{
						throw new Exception("Failed to connect to SQL Server to execute command.");
					}

					// The script is built only after connecting, so a failed connect skips the
					// index lookups.
					string script = this.GetScript(connectionInfo);

					connection.ExecuteNonQuery(script);

					return JobResult.Success;
				}
			}
			catch (Exception ex)
			{
				Logger.Exception(ex);
				this.Message = ex.Message;
				return JobResult.Fail;
			}
		}

		public override void Cancel()
		{
		}

		public override string ToString()
		{
			return "Rebuild index";
		}

		#endregion
	}
}
