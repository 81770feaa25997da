/*
 * Job command that copies a table's rows into a database with SELECT * INTO. The source is either
 * another database on the same instance or a remote instance reached through a linked server.
 * Execute adds a temporary linked server when needed, runs the statement built by BuildCommand,
 * and drops that linked server in a finally block. On any exception it logs the error, stores the
 * message, calls SqlUtils.SetDatabaseMultiUser for Database and returns Fail.
 */
using System;
using System.Runtime.Serialization;

using SelsaRen.Common.Logging;

namespace SelsaRen.Backup.Shared
{
	[DataContract]
	public class RestoreObjectCommand : CommandInfo
	{
		#region Properties
		public RestoreObjectCommand()
		{

		}
		[DataMember(EmitDefaultValue = false)]
		public string Database { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public SqlInstanceAddress InstanceAddress { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool IsSameTable { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool IsSameServer { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool MissingRows { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string DatabaseFrom { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public SqlInstanceAddress InstanceAddressDest { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string TableName { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string TableNameDest { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool IsLinkedPresent { get; set; }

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

		public override string Description
		{
			get
			{
				return String.Format("Restore of {0} on {1}", this.TableName, this.Database);
			}
		}

		public override string Message
		{
			get;
			set;
		}

		public override string ServerInstance
		{
			get
			{
				return this.InstanceAddress.FullAddress;
			}
		}

		public override void Cancel()
		{

		}

		/// <summary>
		/// Returns the text after the first dot, so dbo.Orders gives Orders. A name with no dot
		/// comes back unchanged, because IndexOf returns -1 and Substring(0) is the whole string.
		/// </summary>
		public string RemoveSchema(string db)
		{
			int lastindex = db.IndexOf('.');
			return db.Substring(lastindex + 1);
		}

		/// <summary>
		/// Wraps a name in brackets and doubles any ], so a]b becomes [a]]b].
		/// </summary>
		private static string QuoteName(string name)
		{
			return "[" + name.Replace("]", "]]") + "]";
		}

		/// <summary>
		/// Splits only at the first dot and quotes each side, so dbo.Orders gives [dbo].[Orders]. A
		/// name with no dot is quoted whole.
		/// </summary>
		private static string QuoteObjectName(string name)
		{
			int index = name.IndexOf('.');
			if (index < 0)
			{
				return QuoteName(name);
			}
			return QuoteName(name.Substring(0, index)) + "." + QuoteName(name.Substring(index + 1));
		}

		/// <summary>
		/// IsSameServer chooses between a three-part source [databaseFrom].[schema].[table] and a
		/// four-part one prefixed with [instanceFrom], the linked server name. IsSameTable chooses
		/// the target. When true, a USE switches to database and rows go into the unqualified
		/// tableNameDest. When false, the target is database.dbo plus the unqualified tableName.
		/// Example: same server, not same table, Sales, Old and dbo.Orders give Select * into
		/// [Sales].dbo.[Orders] from [Old].[dbo].[Orders].
		/// </summary>
		public string BuildCommand(string database, string databaseFrom, string tableName, string tableNameDest, string instance, string instanceFrom)
		{
			string result = "";
			if (this.IsSameServer)
			{
				if (this.IsSameTable)
				{
					result = "use " + QuoteName(database) + " Select * into " + QuoteName(RemoveSchema(tableNameDest)) + " from " + QuoteName(databaseFrom) + "." + QuoteObjectName(tableName);
				}
				else
				{
					result = "Select * into " + QuoteName(database) + ".dbo." + QuoteName(RemoveSchema(tableName)) + " from " + QuoteName(databaseFrom) + "." + QuoteObjectName(tableName);
				}
			}
			else
			{
				if (this.IsSameTable)
				{
					result = "use " + QuoteName(database) + " Select * into " + QuoteName(RemoveSchema(tableNameDest)) + " from " + QuoteName(instanceFrom) + "." + QuoteName(databaseFrom) + "." + QuoteObjectName(tableName);
				}
				else
				{
					result = "Select * into " + QuoteName(database) + ".dbo." + QuoteName(RemoveSchema(tableName)) + " from " + QuoteName(instanceFrom) + "." + QuoteName(databaseFrom) + "." + QuoteObjectName(tableName);
				}

			}
			return result;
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

					// A temporary linked server is added only when none is marked present. It is
					// dropped after the copy, whether or not the copy succeeds.
					if (!this.IsSameServer && !this.IsLinkedPresent)
					{
						// The linked server is named after InstanceAddressDest's full address, the
						// same value BuildCommand uses as the four-part prefix. Single quotes are
						// doubled for the N'' literal.
						string scriptLinkedServer = string.Format("USE master; EXEC sp_addlinkedserver N'{0}', N'SQL Server'; ", this.InstanceAddressDest.FullAddress?.Replace("'", "''"));
						connection.ExecuteNonQuery(scriptLinkedServer);
					}
					try
					{
						var script = BuildCommand(this.Database, this.DatabaseFrom, this.TableName, this.TableNameDest, this.InstanceAddress.FullAddress, this.InstanceAddressDest.FullAddress);

						connection.ExecuteNonQuery(script);
					}
					finally
					{
						if (!this.IsSameServer && !this.IsLinkedPresent)
						{
							string scriptdropLinkedServer = string.Format("EXEC sp_dropserver @server = N'{0}', @droplogins = 'droplogins'", this.InstanceAddressDest.FullAddress?.Replace("'", "''"));
							connection.ExecuteNonQuery(scriptdropLinkedServer);
						}
					}

					return JobResult.Success;
				}

			}
			catch (Exception ex)
			{
				Logger.Exception(ex);
				this.Message = ex.Message;
                // Runs only on the failure path, using the job's connection info and Database.
                SqlUtils.SetDatabaseMultiUser(connectionInfo, Database);                
				return JobResult.Fail;
			}
		}

		public override string ToString()
		{
			return "Restore object";
		}
		#endregion
	}
}
