/*
 * Abstract base for the serializable jobs this program runs against a SQL Server connection. The
 * KnownType list lets DataContractSerializer write and read a CommandInfo reference that holds any
 * of these concrete commands. Execute returns a JobResult, and Message carries text explaining
 * that result.
 */
using System;
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
    [DataContract]
    [KnownType(typeof(BackupCommand))]
    [KnownType(typeof(RestoreCommand))]
    [KnownType(typeof(InstantRestoreCommand))]
    [KnownType(typeof(LogShippingBackupCommand))]
    [KnownType(typeof(LogShippingRestoreCommand))]
    [KnownType(typeof(BackupHistoryCleanupCommand))]
    [KnownType(typeof(ReorganizeIndexCommand))]
    [KnownType(typeof(RebuildIndexCommand))]
    [KnownType(typeof(ShrinkDatabaseCommand))]
    [KnownType(typeof(ExecuteTSQLCommand))]
    [KnownType(typeof(RestoreObjectTempCommand))]
    [KnownType(typeof(RestoreObjectCommand))]
    public abstract class CommandInfo
    {
        /// <summary>
        /// Execute the command type
        /// </summary>
        /// <param name="connectionInfo"></param>
        /// <param name="ProgressChanged"></param>
        /// <returns></returns>
        public abstract JobResult Execute(SqlConnectionInfo connectionInfo, Action<int> ProgressChanged);

        public abstract void Cancel();

        public abstract string Action { get; }

        public abstract string DatabaseName { get; }

        public abstract string ServerInstance { get; }

        public abstract string Description { get; }

        /// <summary>
        /// Settable so that Execute can store the error or cancel text for the caller, as
        /// BackupCommand does on Fail and Cancel.
        /// </summary>
        public abstract string Message { get; set; }
    }
}
