using SelsaRen.Backup.Shared;
namespace SelsaRen.Backup.UI.Upgrade
{
    /// <summary>
    /// Step 2 to 3 changes no data; it only moves the version number.
    /// </summary>
    class UpgradeCentralRepository_v3
    {
        public const int UPGRADE_VERSION = 3;

        /// <summary>
        /// Upgrade the repository to version 3
        /// </summary>
        public void DoUpgrade()
        {
            XController.Repository.SetVersion(UPGRADE_VERSION);
        }
    }
}
