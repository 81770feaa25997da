/*
 * Job command that reorganizes every index of the chosen tables and views in one database,
 * optionally updating their statistics. GetScript looks up the index names for each object through
 * SqlUtils. It writes ALTER INDEX ... REORGANIZE statements into one builder and UPDATE STATISTICS
 * statements into a second, then appends the second after the first. Execute connects, builds that
 * script and runs it as one batch. Any exception is logged and returned as Fail with Message set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;

using SelsaRen.Common.Logging;

namespace SelsaRen.Backup.Shared
{
	[DataContract]
	public class ReorganizeIndexCommand : CommandInfo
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

		/// <summary>
		/// Written as LOB_COMPACTION = ON or OFF on each reorganize statement.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool CompactLargeObjects { get; set; }

		/// <summary>
		/// When true, one UPDATE STATISTICS statement is added for each index found, naming the
		/// object and the index.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool UpdateStatistics { get; set; }

		#endregion
		#region Constructors

		public ReorganizeIndexCommand()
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
				return "Reorganize index of " + this.Database + " database";
			}
		}

		public override string Message { get; set; }

		public string GetScript(SqlConnectionInfo connectionInfo)
		{
			var sb = new StringBuilder();
			// Statistics statements are kept apart so that they all run after every reorganize
			// statement. Example: a table T with indexes I1 and I2 gives two REORGANIZE lines,
			// then UPDATE STATISTICS T I1 and UPDATE STATISTICS T I2.
			var statisticsSb = new StringBuilder();

			//Use chosen database
			sb.AppendFormat("USE [{0}]\n", this.Database.Replace("]", "]]"));

			foreach (var table in this.Tables)
			{
				foreach (var index in SqlUtils.GetDatabaseObjectIndexes(connectionInfo, this.Database, table))
				{
					sb.AppendFormat("ALTER INDEX {0} ON {1} REORGANIZE  WITH (LOB_COMPACTION = {2})\n",
						index,
						table,
						CompactLargeObjects ? "ON" : "OFF"
						);

					if (this.UpdateStatistics)
					{
						statisticsSb.AppendFormat("UPDATE STATISTICS {0} {1}\n",
							table,
							index);
					}
				}
			}

			// Views are handled the same way as tables and come after them in the script.
			foreach (var view in this.Views)
			{
				foreach (var index in SqlUtils.GetDatabaseObjectIndexes(connectionInfo, this.Database, view))
				{
					sb.AppendFormat("ALTER INDEX {0} ON {1} REORGANIZE  WITH (LOB_COMPACTION = {2})\n",
						index,
						view,
						CompactLargeObjects ? "ON" : "OFF"
						);

					if (this.UpdateStatistics)
					{
						statisticsSb.AppendFormat("UPDATE STATISTICS {0} {1}\n",
							view,
							index);
					}
				}
			}

			return sb.Append(statisticsSb.ToString()).ToString();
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

					// Index lookups happen only after a successful connect.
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
			return "Reorganize index";
		}

		#endregion
	}
}
