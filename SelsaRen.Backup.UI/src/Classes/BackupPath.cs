/*
 * Holds one path with a Checker flag for selection in a list.
 */
namespace SelsaRen.Backup.UI.Classes
{
    public class BackupPath
    {
        public bool Checker { get; set; }

        public string Path { get; set; }
    }
}
