/*
 * Runs the agent installer that sits next to this assembly, passing the service account, username
 * and password as installer switches. It then blocks until the installer finishes and hands its
 * exit code back to the caller.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace SelsaRen.Backup.UI.Classes
{
    internal class AgentInstaller
    {
        const string BACKUP_AGENT_INSTALLER_FILENAME = "SelsaRenBackupAgent.exe";
        const string BACKUP_AGENT_INSTALLER_ARGUMENTS = "/SP /VERYSILENT /NOCANCEL /NORESTART /Account=\"{0}\" /Username=\"{1}\" /Password=\"{2}\"";
        /// <summary>
        /// Installs the agent locally
        /// </summary>
        /// <param name="serviceAccount"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static int InstallAgentLocally( string serviceAccount, string username, string password )
        {
            // The installer is looked up in the folder of the running assembly, so the result does
            // not depend on the current working directory.
            var path = Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location );
            var installerPath = Path.Combine( path, BACKUP_AGENT_INSTALLER_FILENAME );

            using( var process = new Process() )
            {
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.FileName = installerPath;
                process.StartInfo.Verb = "runas";
                // Values are inserted in quotes, so an account or password containing spaces
                // stays a single argument.
                process.StartInfo.Arguments = string.Format( BACKUP_AGENT_INSTALLER_ARGUMENTS, serviceAccount, username, password );
                process.StartInfo.UseShellExecute = false;
                process.Start();
                // Blocks the calling thread until the installer exits, because ExitCode can only
                // be read after that.
                process.WaitForExit();
                // The raw installer exit code is returned unchanged, and interpreting it is left
                // to the caller.
                return process.ExitCode;
            }
        }
    }
}
