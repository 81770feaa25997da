/*
 * Job command that runs a caller-supplied T-SQL script on one SQL Server instance. Execute opens a
 * connection and passes the whole script to ExecuteScript. Any exception, including a failed
 * connect, is logged, its message is stored in Message, and Fail is returned.
 */
using System;
using System.Runtime.Serialization;

using SelsaRen.Common.Logging;

namespace SelsaRen.Backup.Shared
{
	[DataContract]
	public class ExecuteTSQLCommand : CommandInfo
	{
		#region Properties

		[DataMember(EmitDefaultValue = false)]
		public SqlInstanceAddress InstanceAddress { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string TSQLScript { get; set; }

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
				// The script is not tied to a single database, so a fixed placeholder is reported.
				return "N/A";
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
				return "Execute T-SQL script on " + this.InstanceAddress.FullAddress + " SQL server";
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
						throw new Exception("Failed to connect to SQL Server to execute command.");
					}

					connection.ExecuteScript(this.TSQLScript);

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
		/// Cancel does nothing, so a script that is already running is left to finish.
		/// </summary>
		public override void Cancel()
		{
		}

		public override string ToString()
		{
			return "T-SQL script on " + this.InstanceAddress.FullAddress;
		} 
		
		#endregion
	}
}
