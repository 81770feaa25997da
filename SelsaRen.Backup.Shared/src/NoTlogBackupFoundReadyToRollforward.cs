/*
 * Exception type whose single constructor supplies a fixed message about no transaction log backup
 * being ready.
 */
using System;
using System.Data.SqlClient;
using SelsaRen.Backup.Shared.Classes;

namespace SelsaRen.Backup.Shared
{
    public class NoTlogBackupFoundReadyToRollforward : Exception
    {
        public NoTlogBackupFoundReadyToRollforward() : base("No transaction log backup found ready to rollforward.") { }
    }
}
