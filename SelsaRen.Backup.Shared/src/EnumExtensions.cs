/*
 * Turns each BackupType into a readable label for display. Any value other than the five listed
 * falls through to an empty string.
 */
namespace SelsaRen.Backup.Shared
{
    public static class EnumExtensions
    {
        public static string ToDescription(this BackupType backupType)
        {
            switch (backupType)
            {
                case BackupType.Full:
                    return "Full database backup";
                case BackupType.File:
                    return "Full filegroup backup";
                case BackupType.DifferentialDatabase:
                    return "Differential database backup";
                case BackupType.DifferentialFile:
                    return "Differential filegroup backup";
                case BackupType.TransactionLog:
                    return "Transaction log backup";
            }

            return string.Empty;
        }
    }
}
