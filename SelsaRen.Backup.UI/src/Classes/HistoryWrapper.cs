using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI
{
    /// <summary>One backup of the history shown in the statistics.</summary>
    public class HistoryWrapper
    {
        public HistoryWrapper(BackupInfo backup)
        {
            Backup = backup;
        }

        public BackupInfo Backup { get; }
    }
}
