/*
 * Expands %Name% placeholders in backup names, descriptions and file names. The DatabaseInfo and
 * SqlInstanceAddress overloads pull out the machine address, instance name and database, then
 * forward to the five-argument Process. That method replaces the server, instance, database,
 * backup type, date and both time tokens, in that order. The four-argument Process does the same
 * without the backup type.
 */
using System;
using System.Data.SqlClient;

namespace SelsaRen.Backup.Shared
{
	public static class VariablesProcessor
	{
		public const string DATABASE = "%Database%";
		public const string SERVER = "%Server%";
		public const string DATE = "%Date%";
		public const string BACKUPTYPE = "%BackupType%";
		public const string TIME12H = "%Time12h%";
		public const string TIME24H = "%Time24h%";
		public const string SQLINSTANCE = "%SqlInstance%";

		/// <summary>
		/// Expands to something like MYSRV_Sales_ followed by an eight-digit date and a 12-hour
		/// time with an AM/PM marker.
		/// </summary>
		public const string DEFAULT_NAME = "%Server%_%Database%_" + DATE + "_" + TIME12H;
		public const string DEFAULT_BACKUP_NAME = "%Database% - %BackupType% backup";
		public const string DEFAULT_BACKUP_DESCRIPTION = "%BackupType% backup of %Database% on %Date% %Time24h%";
		public const string DEFAULT_BACKUP_FILENAME = "%Database%" + "_" + "%BackupType%" + "_" + "%Date%" + "_" + "%Time24h%" + ".bak";
		/// <summary>
		/// Maps a backup type to its short label. Any value not listed gives an empty string, so
		/// %BackupType% disappears.
		/// </summary>
		private static string GetBackupType(BackupType backupType)
		{
			switch (backupType)
			{
				case BackupType.Full:
					return "Full";
				case BackupType.File:
					return "FullFile";
				case BackupType.DifferentialDatabase:
					return "Diff";
				case BackupType.DifferentialFile:
					return "DiffFile";
				case BackupType.TransactionLog:
					return "TLog";
				default:
					return string.Empty;
			}
		}

		public static string Process(string input, DatabaseInfo databaseInfo, BackupType backupType)
		{
			return Process(input, databaseInfo.Address.MachineAddress, databaseInfo.Address.InstanceName, databaseInfo.Name, backupType);
		}

		public static string Process(string input, SqlInstanceAddress server, string database, BackupType backupType)
		{
			return Process(input, server.MachineAddress, server.InstanceName, database, backupType);
		}

		public static string Process(string input, string server, string instance, string database, BackupType backupType)
		{
			// Replace is case-sensitive, so %database% is left as it is. A null replacement value
			// removes the placeholder.
			input = input.Replace(VariablesProcessor.SERVER, server);
			input = input.Replace(VariablesProcessor.SQLINSTANCE, instance);
			input = input.Replace(VariablesProcessor.DATABASE, database);
			input = input.Replace(VariablesProcessor.BACKUPTYPE, GetBackupType(backupType));
			// Date uses yyyyMMdd, Time12h uses hhmmtt (for example 0230PM) and Time24h uses HHmm
			// (for example 1430). The AM/PM marker comes from the current culture.
			input = input.Replace(VariablesProcessor.DATE, DateTime.Now.Date.ToString("yyyyMMdd"));
			input = input.Replace(VariablesProcessor.TIME12H, DateTime.Now.ToString("hhmmtt"));
			input = input.Replace(VariablesProcessor.TIME24H, DateTime.Now.ToString("HHmm"));

			return input;
		}

		/// <summary>
		/// Leaves any %BackupType% token in place, because this overload has no backup type to
		/// insert.
		/// </summary>
		public static string Process(string input, string server, string instance, string database)
		{
			input = input.Replace(VariablesProcessor.SERVER, server);
			input = input.Replace(VariablesProcessor.SQLINSTANCE, instance);
			input = input.Replace(VariablesProcessor.DATABASE, database);
			input = input.Replace(VariablesProcessor.DATE, DateTime.Now.Date.ToString("yyyyMMdd"));
			input = input.Replace(VariablesProcessor.TIME12H, DateTime.Now.ToString("hhmmtt"));
			input = input.Replace(VariablesProcessor.TIME24H, DateTime.Now.ToString("HHmm"));

			return input;
		}

	}
}
