/*
 * Starts the installer window in install or uninstall mode, after registering the
 * embedded-assembly resolver and letting LoadBasicsCore replace InstallHelper.productName.
 */
using garsavan.Basics.Core.Helpers;
using System;
using System.Reflection;
using System.Windows.Forms;


namespace garsavan.Components.Installer
{
    /// <summary>
    /// Hauptprogramm des Installers
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] commands)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            bool uninstall = false;
            // Only the first argument counts, compared case-insensitively with UNINSTALL, which
            // SetInstalled appends to the uninstall command.
            if(commands.Length > 0 && commands[0].ToUpper() == "UNINSTALL")
            {
                uninstall = true;
            }

            // Must precede LoadBasicsCore.Execute, whose VersionHelper call needs
            // garsavan.Basics.Core from the embedded resources.
            InstallHelper.RegisterAssemblyResolver();
            LoadBasicsCore loadbasicscore = new LoadBasicsCore();
            loadbasicscore.Execute();
            Application.Run(new FrmInstall(uninstall));
        }
    }

    /// <summary>
    /// With the VersionHelper call in a separate class, that assembly is only needed once Execute
    /// is compiled and run.
    /// </summary>
    internal class LoadBasicsCore
    {
        public void Execute()
        {
            InstallHelper.productName = VersionHelper.GetProductname(Assembly.GetExecutingAssembly());
        }
    }
}
