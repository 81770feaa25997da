using System.Drawing;
using System.Resources;

namespace SelsaRen.Backup.UI.Properties
{
    /// <summary>
    /// The console's resources: the SQL texts (Resources.resx) and its images. The product's
    /// artwork is not part of this repository, so each image is a blank placeholder of its size.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager s_resourceManager;

        internal static ResourceManager ResourceManager =>
            s_resourceManager ?? (s_resourceManager = new ResourceManager("SelsaRen.Backup.UI.Properties.Resources", typeof(Resources).Assembly));

        internal static string SelsaRenBackupCentralRepository => ResourceManager.GetString("SelsaRenBackupCentralRepository");

        internal static Icon backup_16 => Icon.FromHandle(Blank(16).GetHicon());

        internal static Bitmap Tick_16 => Blank(16);
        internal static Bitmap Job_Disabled_16 => Blank(16);
        internal static Bitmap Delete_16 => Blank(16);
        internal static Bitmap Status_Delete_16 => Blank(16);
        internal static Bitmap Status_Play_16 => Blank(16);
        internal static Bitmap Status_Schedules_16 => Blank(16);
        internal static Bitmap Status_Tick_16 => Blank(16);
        internal static Bitmap History_Full_16 => Blank(16);
        internal static Bitmap History_Diff_16 => Blank(16);
        internal static Bitmap History_Tlog_16 => Blank(16);
        internal static Bitmap History_File_16 => Blank(16);
        internal static Bitmap History_Filedilff_16 => Blank(16);
        internal static Bitmap History_Information_32 => Blank(32);

        private static Bitmap Blank(int size) => new Bitmap(size, size);
    }
}
