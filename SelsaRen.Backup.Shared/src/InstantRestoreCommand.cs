/*
 * Job command that runs a prepared restore script against an instance and, when DBCCInfo is set,
 * follows it with a DBCC CHECKDB script for the restored database. Both scripts run in order on
 * the same connection. Any exception, including a failed connect, is logged, stored in Message and
 * returned as Fail.
 */
using System;
using System.Runtime.Serialization;

using SelsaRen.Common.Logging;
using SelsaRen.Backup.Shared.Scripter;

namespace SelsaRen.Backup.Shared
{
	[DataContract]
	public class InstantRestoreCommand : CommandInfo
	{
		#region Properties

		[DataMember(EmitDefaultValue = false)]
		public SqlInstanceAddress InstanceAddress { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string Database { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string Script { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public DBCCInfo DBCCInfo { get; set; }

		#endregion
		#region Constructors

		public InstantRestoreCommand()
		{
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
				return "Restore of database " + this.Database;
			}
		}

		public override string Message { get; set; }

		public override JobResult Execute(SqlConnectionInfo connectionInfo, Action<int> ProgressChanged)
		{
			try
			{
				using (var connection = new DatabaseConnection(connectionInfo))
				{
					if (!connection.Connect())
					{
						throw new Exception("Failed to connect to SQLServer to execute command.");
					}

					connection.ExecuteNonQuery(this.Script);

					// The integrity check runs only after the restore script has succeeded, so it
					// inspects the restored database. An exception from the restore skips the
					// check.
					if (this.DBCCInfo != null)
					{
						var dccScript = this.BuildDBCCScript();
						connection.ExecuteNonQuery(dccScript);
					}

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

		/// <summary>
		/// Builds the check script from Database and the three DBCCInfo flags. The second
		/// IntegrityCheckType assignment replaces the first, so the generator receives DataPurity.
		/// </summary>
		private string BuildDBCCScript()
		{
			var dbccGenerator = new DBCCCheckDBScript();
			dbccGenerator.Database = this.Database;
			dbccGenerator.IntegrityCheckType = IntegrityCheckType.PhysicalOnly;
			dbccGenerator.IntegrityCheckType = IntegrityCheckType.DataPurity;			
			dbccGenerator.ExtendedLogicalChecks = DBCCInfo.ExtendedLogicalChecks;
			dbccGenerator.TabLock = DBCCInfo.TabLock;
			dbccGenerator.NoInfoMsgs = DBCCInfo.NoInfoMsgs;
			return dbccGenerator.GetScript();
		}

		public override void Cancel()
		{
		}

		public override string ToString()
		{
			return "Instant restore";
		} 
		
		#endregion
	}
}
