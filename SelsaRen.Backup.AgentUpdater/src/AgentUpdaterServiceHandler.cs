/*
 * Does the local work behind the updater contract: stopping and starting the agent Windows service
 * by name, reporting this assembly's version, and writing received bytes into the program's own
 * folder. Every operation that touches the system catches all exceptions and returns false, so
 * callers see only success or failure. The ServiceController types come through an extern alias,
 * not through the System.ServiceProcess namespace imported below.
 */
extern alias WindowsServiceControl;
using ServiceController = WindowsServiceControl::System.ServiceProcess.ServiceController;
using ServiceControllerStatus = WindowsServiceControl::System.ServiceProcess.ServiceControllerStatus;
using System;
using System.ServiceProcess;
using System.IO;
using System.Reflection;

namespace SelsaRen.Backup.AgentUpdater
{
    class AgentUpdaterServiceHandler : IAgentUpdater
    {

        public const string AGENT_SERVICE_NAME = "SelsaRenBackupAgent";
        #region IAgentUpdater Members
        public bool Ping()
        {
            return true;
        }

        public Version GetVersion()
        {
            // Reports the version of the updater assembly, not of the agent executable.
            return Assembly.GetExecutingAssembly().GetName().Version;
        }

        public bool StopAgentService()
        {
            try
            {
                ServiceController agentController = new ServiceController(AGENT_SERVICE_NAME);
                agentController.Stop();
                // Waits up to 30 seconds. A timeout throws and is returned as false even if the
                // stop finishes later.
                agentController.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
            }
            catch
            {
                return false;
            }

            return true;
        }

        public bool StartAgentService()
        {
            try
            {
                ServiceController agentController = new ServiceController(AGENT_SERVICE_NAME);
                agentController.Start();
                agentController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
            }
            catch
            {
                return false;
            }

            return true;
        }

        public bool CopyFileToServer(string filename, byte[] data)
        {
            try
            {
                string agentFolder = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
                // Normalising the path and ending it with exactly one separator makes the prefix
                // test accept only paths inside the folder. For example, folder C:\App gives base
                // C:\App\, so C:\AppOld\x.exe does not pass.
                string basePath = Path.GetFullPath(agentFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string targetPath = Path.GetFullPath(Path.Combine(agentFolder, filename));
                // A name that resolves outside the folder, such as "..\x.exe", returns false. Case
                // is ignored, as it is in Windows paths.
                if (!targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
                // An existing file at the target path is overwritten with the new bytes.
                File.WriteAllBytes(targetPath, data);
            }
            catch
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
