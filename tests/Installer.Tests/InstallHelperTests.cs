/*
 * Runs InstallHelper.Install and UnInstall against a temporary host folder registered in Mono's
 * file-based registry. Each test starts from an emptied Software key that holds only the Uninstall
 * key, with the cached path cleared. It registers one version's Abf trusted location and collects
 * every message the helper sends. Dispose deletes the temporary folder and the install folder.
 */
using garsavan.Components.Installer;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit;

namespace Installer.Tests
{
    /// <summary>
    /// Install and uninstall as FrmInstall runs them, into an Office Line 8.1 folder that the test registers in Mono's registry.
    /// </summary>
    public class InstallHelperTests : IDisposable
    {
        /// <summary>
        /// A unique temp folder for each test instance, ending in a slash because the paths below
        /// are built by plain concatenation.
        /// </summary>
        private readonly string sageDir = Path.Combine(Path.GetTempPath(), "Installer.Tests." + Guid.NewGuid().ToString("N")) + "/";
        private readonly string installDir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\garsavan.service\garsavan.Components\";
        private readonly List<string> messages = new List<string>();

        static InstallHelperTests()
        {
            // Mono keeps the registry in this folder, read once per process on first use.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "Installer.Tests.registry"));
        }

        public InstallHelperTests()
        {
            // false stops DeleteSubKeyTree from throwing when the key is missing, as on a first
            // run with a new registry folder.
            Registry.LocalMachine.DeleteSubKeyTree("Software", false);
            Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall").Close();
            // Every installer run is a new process: the Office Line path it caches starts unset.
            typeof(InstallHelper).GetField("olPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        public void Dispose()
        {
            // This throws if the folder is missing; every test calls RegisterOfficeLine first,
            // which creates it.
            Directory.Delete(sageDir, true);
            if (Directory.Exists(installDir))
            {
                Directory.Delete(installDir, true);
            }
        }

        private void RegisterOfficeLine(string version)
        {
            Directory.CreateDirectory(sageDir + "Abf");
            // Only the version in this key differs between the tests: 8.1 lets Install proceed,
            // while 8.0 makes it report and stop.
            using (RegistryKey abf = Registry.LocalMachine.CreateSubKey(@"Software\Sage\Office Line\" + version + @"\Options\Trusted Locations\OL81Abf"))
            {
                abf.SetValue("Path", sageDir + "Abf/");
            }
        }

        private void SendMessage(MsgTyp msgTyp, string message)
        {
            messages.Add(message);
        }

        [Fact]
        public void Install_copies_the_files_and_writes_the_log_UnInstall_removes_them()
        {
            RegisterOfficeLine("8.1");
            // The shared library is expected in a Shared folder beside the registered Abf folder,
            // and the install log must name that path.
            string sharedFile = sageDir + @"Shared\garsavan.Basics.Core.dll";
            string dokuFile = installDir + "garsavan.Components.htm";

            // The collected messages are the failure text, so a false result shows why the install
            // stopped.
            Assert.True(InstallHelper.Install(SendMessage), string.Join("\n", messages));
            Assert.True(File.Exists(sharedFile));
            Assert.True(File.Exists(dokuFile));
            Assert.Contains(sharedFile, File.ReadAllText(installDir + "InstallLog.xml"));

            Assert.True(InstallHelper.UnInstall(SendMessage), string.Join("\n", messages));
            Assert.False(File.Exists(sharedFile));
            Assert.False(File.Exists(dokuFile));
            Assert.Null(Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\garsavan.Components"));
        }

        [Fact]
        public void Install_without_Office_Line_81_reports_it_and_stops()
        {
            RegisterOfficeLine("8.0");

            Assert.False(InstallHelper.Install(SendMessage));
            Assert.Contains("Office Line 8.1 nicht vorhanden!", messages);
            Assert.False(File.Exists(installDir + "InstallLog.xml"));
        }
    }
}
