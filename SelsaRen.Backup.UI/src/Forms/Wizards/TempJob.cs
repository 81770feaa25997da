/*
 * Plain data holders with no logic: TempJob keeps two sizes as doubles and its restore time as
 * text, and Tables keeps a pair of strings.
 */
namespace SelsaRen.Backup.UI.Forms.Wizards
{
    public class TempJob
    {
        public double FileSize { get; set; }
        public double DiskSize { get; set; }
        public string RestoreTime { get; set; }
        public string Name { get; set; }

    }

    public class Tables
    {
        public string TablesFrom { get; set; }
        public string TablesTo { get; set; }
    }
}
