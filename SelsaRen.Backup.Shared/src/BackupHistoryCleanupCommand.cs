/*
 * Runs msdb backup history cleanup as a job command. It can first create indexes on the history
 * tables, then deletes history older than a day count through sp_delete_backuphistory, and can
 * then delete backup files whose paths are no longer in the history. Execute does these steps in
 * that order on one connection. Connection, index and delete failures set Message and return Fail,
 * while a failure deleting a single file is only logged. File cleanup works by comparing the
 * physical_device_name list read before the delete with the one read after it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

using SelsaRen.Common.Logging;

namespace SelsaRen.Backup.Shared
{
	[DataContract]
	public class BackupHistoryCleanupCommand : CommandInfo
	{
		[DataMember(EmitDefaultValue = false)]
		public SqlInstanceAddress InstanceAddress { get; set; }

		/// <summary>
		/// The setter is private and the constructor sets it to msdb, the database every script
		/// here targets.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string Database { get; private set; }

		/// <summary>
		/// Whole days subtracted from GETDATE() in the delete script. The default 0 puts the cutoff
		/// at the current time, so all history before now is removed.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int CleanupBackupHistoryOlderThanDays { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool CreateIndexesBeforeCleanup { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool CleanupCorrespondingBackupFiles { get; set; }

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
				return "Backup history cleanup of " + this.Database + " database";
			}
		}

		public override string Message { get; set; }

		public BackupHistoryCleanupCommand()
		{
			this.Database = "msdb";
		}

		public override JobResult Execute(SqlConnectionInfo connectionInfo, Action<int> ProgressChanged)
		{
			// With 30, @OldestDate becomes the current time minus 30 days at smalldatetime
			// precision, and the procedure removes history rows older than that.
			string deleteScript = string.Format(@"USE [msdb]; 
									DECLARE @OldestDate [smalldatetime]
									SET @OldestDate = GETDATE() - {0}
									EXEC [msdb]..[sp_delete_backuphistory] @OldestDate;", this.CleanupBackupHistoryOlderThanDays);

			// Each CREATE INDEX statement is skipped when its index already exists, so later
			// runs go on to the cleanup.
			string createIndexesScript = @"USE [msdb];
											IF INDEXPROPERTY(OBJECT_ID('backupset'), 'IX_backupset_backup_set_id', 'IndexID') IS NULL CREATE INDEX IX_backupset_backup_set_id on backupset(backup_set_id)
											IF INDEXPROPERTY(OBJECT_ID('backupset'), 'IX_backupset_backup_set_uuid', 'IndexID') IS NULL CREATE INDEX IX_backupset_backup_set_uuid on backupset(backup_set_uuid) 
											IF INDEXPROPERTY(OBJECT_ID('backupset'), 'IX_backupset_media_set_id', 'IndexID') IS NULL CREATE INDEX IX_backupset_media_set_id on backupset(media_set_id)
											IF INDEXPROPERTY(OBJECT_ID('backupset'), 'IX_backupset_backup_finish_date', 'IndexID') IS NULL CREATE INDEX IX_backupset_backup_finish_date on backupset(backup_finish_date)
											IF INDEXPROPERTY(OBJECT_ID('backupset'), 'IX_backupset_backup_start_date', 'IndexID') IS NULL CREATE INDEX IX_backupset_backup_start_date on backupset(backup_start_date)
											IF INDEXPROPERTY(OBJECT_ID('backupmediaset'), 'IX_backupmediaset_media_set_id', 'IndexID') IS NULL CREATE INDEX IX_backupmediaset_media_set_id on backupmediaset(media_set_id)
											IF INDEXPROPERTY(OBJECT_ID('backupfile'), 'IX_backupfile_backup_set_id', 'IndexID') IS NULL CREATE INDEX IX_backupfile_backup_set_id on backupfile(backup_set_id)
											IF INDEXPROPERTY(OBJECT_ID('backupmediafamily'), 'IX_backupmediafamily_media_set_id', 'IndexID') IS NULL CREATE INDEX IX_backupmediafamily_media_set_id on backupmediafamily(media_set_id)
											IF INDEXPROPERTY(OBJECT_ID('restorehistory'), 'IX_restorehistory_restore_history_id', 'IndexID') IS NULL CREATE INDEX IX_restorehistory_restore_history_id on restorehistory(restore_history_id)
											IF INDEXPROPERTY(OBJECT_ID('restorehistory'), 'IX_restorehistory_backup_set_id', 'IndexID') IS NULL CREATE INDEX IX_restorehistory_backup_set_id on restorehistory(backup_set_id)
											IF INDEXPROPERTY(OBJECT_ID('restorefile'), 'IX_restorefile_restore_history_id', 'IndexID') IS NULL CREATE INDEX IX_restorefile_restore_history_id on restorefile(restore_history_id)
											IF INDEXPROPERTY(OBJECT_ID('restorefilegroup'), 'IX_restorefilegroup_restore_history_id', 'IndexID') IS NULL CREATE INDEX IX_restorefilegroup_restore_history_id on restorefilegroup(restore_history_id)";

			string getPhysicalNamesLIstScript = @"SELECT [physical_device_name] FROM [msdb].[dbo].[backupmediafamily]";

			using (var connection = new DatabaseConnection(connectionInfo))
			{
				try
				{
					// A false return is turned into an exception so that it goes through the same
					// catch that logs the error and fills Message.
					if (!connection.Connect())
					{
						throw new Exception("Failed to connect to SQL Server to execute command.");
					}
				}
				catch(Exception ex)
				{
					Logger.Exception(ex);
					this.Message = ex.Message;
					return JobResult.Fail;
				}

				// Indexes are created before the delete so that the procedure's lookups can use
				// them. A failure here stops the job before any history is removed.
				if (this.CreateIndexesBeforeCleanup)
				{
					try
					{
						connection.ExecuteNonQuery(createIndexesScript);
					}
					catch (Exception ex)
					{
						Logger.Exception(ex);
						this.Message = ex.Message;
						return JobResult.Fail;
					}
				}

				var filesListBeforeCleanup = new List<string>();
				var filesListAfterCleanup = new List<string>();

				try
				{
					if (this.CleanupCorrespondingBackupFiles)
					{
						// The path list has to be read before the delete, because afterwards the
						// removed rows are gone. Column 0 of Tables[0] is physical_device_name.
						filesListBeforeCleanup = connection.ExecuteQuery(getPhysicalNamesLIstScript).Tables[0].AsEnumerable().Select(r => r.Field<string>(0)).ToList();
					}

					connection.ExecuteNonQuery(deleteScript);

					if (this.CleanupCorrespondingBackupFiles)
					{
						filesListAfterCleanup = connection.ExecuteQuery(getPhysicalNamesLIstScript).Tables[0].AsEnumerable().Select(r => r.Field<string>(0)).ToList();
					}
				}
				catch (Exception ex)
				{
					Logger.Exception(ex);
					this.Message = ex.Message;
					return JobResult.Fail;
				}

				// A path is deleted only if it was listed before and is missing after, so files
				// still named by remaining history rows are kept. Example: before {a.bak, b.bak}
				// and after {b.bak} deletes only a.bak.
				if (this.CleanupCorrespondingBackupFiles)
				{
					foreach (var file in filesListBeforeCleanup)
					{
						try
						{
							if (!filesListAfterCleanup.Contains(file))
							{
								System.IO.File.Delete(file);
							}
						}
						catch (Exception ex)
						{
							// A failed file deletion is logged and the loop moves on. The job
							// still returns Success.
							Logger.Exception(ex);
						}
					}
				}
			}

			return JobResult.Success;
		}

		public override void Cancel()
		{
		}

		public override string ToString()
		{
			return "Backup history cleanup";
		}

		#endregion
	}
}
