using System;
using System.Windows.Forms;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Common.Logging;

namespace SelsaRen.Backup.UI
{
    /// <summary>
    /// Starts the console: settings, log, the IUI listener that agents call back, the console's
    /// address in the central repository, the alert poll, then the main window.
    /// </summary>
    internal static class Program
    {
        /// <summary>The user's documents folder, where exports go by default.</summary>
        public static string DocumentsFolder => Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        [STAThread]
        private static void Main()
        {
            InitializeLogging();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Settings.Default = Settings.Load();

            // Without the listener or a repository the console still opens: jobs then get no live
            // status, and the page "Connect" offers the repository. The listener is opened once the
            // window exists, so that the agents' calls reach the window's thread.
            var mainForm = new MainForm();
            TryRun(UIServiceHandler.Instance.Start);
            TryRun(XController.Instance.SaveConsoleAddress);
            AlertMonitor.Instance.Start();

            Application.Run(mainForm);

            AlertMonitor.Instance.Stop();
            TryRun(XController.Instance.ClearConsoleAddress);
            TryRun(UIServiceHandler.Instance.Stop);
        }

        private static void TryRun(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
            }
        }

        private static void InitializeLogging()
        {
            Logger.LogFolder = string.Format("{0}\\SelsaRen\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "SelsaRenBackup\\Log");
            Logger.LogFileName = string.Format("SelsaRenBackupUI.{0}.log", DateTime.Now.ToString("yyyyMMddHHmmss"));
            Logger.Level = LoggingLevel.AllNotInternal;
            Logger.MaxLogSize = 10 * 1024 * 1024;
        }
    }
}
