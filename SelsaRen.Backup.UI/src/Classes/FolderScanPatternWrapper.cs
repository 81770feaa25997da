/*
 * Holds one folder scan rule, made of a path, a filename pattern and a subfolder flag, with a
 * Checker selection flag.
 */
namespace SelsaRen.Backup.UI.Classes
{
    public class FolderScanPatternWrapper
    {
        public bool Checker { get; set; }

        public string FilenamePattern { get; set; }

        public string Path { get; set; }

        public bool SearchSubfolders { get; set; }
    }
}
