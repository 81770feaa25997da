/*
 * Runs one executable either as a Windows service host or as a console tool that installs or
 * uninstalls that same service. Process sets up file logging first, checks that the arguments
 * parse, then branches on Environment.UserInteractive: from a console the first argument picks
 * install or uninstall, and otherwise AgentService runs under the service control manager. Install
 * removes any existing registration, registers through ManagedInstallerClass and then starts the
 * service. Uninstall stops the service before unregistering it. Every step looks up the service by
 * the fixed name SelsaRenBackupAgent.
 */
extern alias WindowsServiceControl;
using ServiceController = WindowsServiceControl::System.ServiceProcess.ServiceController;
using ServiceControllerStatus = WindowsServiceControl::System.ServiceProcess.ServiceControllerStatus;
using SelsaRen.Backup.Shared;
using SelsaRen.Common.Logging;

using System;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;

using Environment = System.Environment;

namespace SelsaRen.Backup.Agent
{
    class Program
    {
        static int Main(string[] args)
        {
            return Process(args);
        }
        /// <summary>
        /// Returns 0 for bad input, for a finished console command and after the service host ends;
        /// only the install and start paths can return -1.
        /// </summary>
        public static int Process(string[] args)
        {
            InitializeLogging();
            var invalidArgument = false;

            try
            {
                foreach (var arg in args)
                {
                    // Strips surrounding whitespace and slashes and splits on '=', so
                    // "/Control=Install" becomes ["Control", "Install"].
                    var param = arg.Trim().Trim(new char[] { '/' }).Split('=');
                    // The check only indexes param[1] when the split gives a count other than two
                    // and the first part is blank. For "/", param is [""], so reading param[1]
                    // throws IndexOutOfRangeException, and the catch reports "Invalid format."
                    if (param.Length != 2 && string.IsNullOrWhiteSpace(param[0]) && string.IsNullOrWhiteSpace(param[1]))
                    {
                        throw new FormatException();
                    }
                }
            }
            catch
            {
                ConsoleLogger.Info("Invalid format.");
                invalidArgument = true;
            }

            if (invalidArgument)
            {
                return 0;
            }

            var control = string.Empty;
            var stringParam = string.Empty;
            var username = string.Empty;
            var password = string.Empty;
            try
            {
                // Arguments are positional, and a missing one stops the assignments at that point.
                // With two arguments, control and stringParam are set while username and password
                // stay empty, so the installer gets no credentials.
                control = args[0];
                stringParam = args[1];
                username = args[2];
                password = args[3];
            }
            catch 
            {

            }


            if (Environment.UserInteractive)
            {
                // Matching is exact and case-sensitive on the whole first argument, so
                // "/control=install" falls through to "Invalid argument."
                switch (control)
                {
                    case "/Control=Install":
                        return InstallAndStartService(stringParam, username, password);
                    case "/Control=Uninstall":
                        return UninstallService();
                }
                ConsoleLogger.Info("Invalid argument.");
                return 0;
            }

            var ServicesToRun = new ServiceBase[]
            {
                new AgentService()
            };

            // Registered before ServiceBase.Run, which blocks until the hosted service stops, so
            // faults on any thread while the service runs reach the log.
            AppDomain.CurrentDomain.UnhandledException += ExceptionHandler;
            
            ServiceBase.Run(ServicesToRun);
            return 0;
        }

        static void ExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            ConsoleLogger.Exception((Exception)args.ExceptionObject);
           
        }

        /// <summary>
        /// Must run before anything logs, which is why Process calls it first. On a machine named
        /// HOST1 the file is SelsaRenBackupAgent_HOST1.log, capped at 10 * 1024 * 1024 = 10,485,760
        /// bytes.
        /// </summary>
        private static void InitializeLogging()
        {
            Logger.LogFolder = $"{Utils.AgentFolder}\\Log";
            Logger.LogFileName = $"SelsaRenBackupAgent_{Environment.MachineName}.log";
            Logger.Level = LoggingLevel.Full;
            Logger.MaxLogSize = 10 * 1024 * 1024;
        }

        /// <summary>
        /// The account value goes to the installer as its first argument. The executable path must
        /// come last in the list, as the assembly to install. An empty /LogFile= keeps the
        /// installer from writing a log file.
        /// </summary>
        private static int InstallAndStartService(string account, string username = null, string password = null)
        {
            try
            {
                if (IsServiceInstalled())
                {
                    ConsoleLogger.Info("Uninstalling previous version of {0}", "SelsaRen Backup Agent Service");
                    UninstallService();
                }
                var v = Assembly.GetExecutingAssembly().GetName().Version;
                ConsoleLogger.Info("Installing {0} {1}.{2}.{3}", "SelsaRen Backup Agent Service", v.Major, v.Minor, v.Build);
                List<string> parm = new List<string>();
                parm.Add(account);

                // Credentials are passed only as a pair, so a username given without a password is
                // dropped.
                if (!String.IsNullOrWhiteSpace(username) && !String.IsNullOrWhiteSpace(password))
                {
                    parm.Add(username);
                    parm.Add(password);
                }
                parm.Add("/LogFile=");
                parm.Add("/LogToConsole=false");
                parm.Add(Assembly.GetExecutingAssembly().Location);

                ManagedInstallerClass.InstallHelper(parm.ToArray());
                ConsoleLogger.Info("{0} installed successfully.", "SelsaRen Backup Agent Service");
                return StartService();
            }
            catch (Exception ex)
            {
                ConsoleLogger.Exception(ex);
                return -1;
            }
        }

        /// <summary>
        /// Reading Status throws when no service has that name, and any exception here counts as
        /// not installed.
        /// </summary>
        private static bool IsServiceInstalled()
        {
            try
            {
                using (ServiceController rsServiceController = new ServiceController("SelsaRenBackupAgent"))
                {
                    var status = rsServiceController.Status;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Every state other than Stopped counts as started, including StartPending and Paused.
        /// This method catches nothing, so callers must handle a missing service.
        /// </summary>
        private static bool IsServiceStarted()
        {
            using (ServiceController rsServiceController = new ServiceController("SelsaRenBackupAgent"))
            {
                return rsServiceController.Status != ServiceControllerStatus.Stopped;
            }
        }
        private static int StartService()
        {
            try
            {
                if (IsServiceStarted())
                {
                    ConsoleLogger.Info("{0} is already running.", "SelsaRen Backup Agent Service");
                    return 0;
                }
                var v = Assembly.GetExecutingAssembly().GetName().Version;
                ConsoleLogger.Info("Starting {0} {1}.{2}.{3}", "SelsaRen Backup Agent Service", v.Major, v.Minor, v.Build);
                using (ServiceController rsServiceController = new ServiceController("SelsaRenBackupAgent"))
                {
                    if (rsServiceController.Status == ServiceControllerStatus.Stopped)
                    {
                        rsServiceController.Start();
                        // If the service is not Running within 10 seconds, the TimeoutException
                        // catch below returns -1, even though the start request may still finish
                        // later.
                        rsServiceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
                    }
                }
                ConsoleLogger.Info("{0} started successfully.", "SelsaRen Backup Agent Service");
                return 0;
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                ConsoleLogger.Info("{0} didn't start in timely manner.", "SelsaRen Backup Agent Service");
                return -1;
            }
            catch (Exception ex)
            {
                ConsoleLogger.Exception(ex);
                return -1;
            }
        }
        private static int StopService()
        {
            ConsoleLogger.Info("Stopping {0}", "SelsaRen Backup Agent Service");

            if (!IsServiceInstalled())
            {
                ConsoleLogger.Info("{0} is not installed.", "SelsaRen Backup Agent Service");
                return 0;
            }
            if (!IsServiceStarted())
            {
                ConsoleLogger.Info("{0} is not running.", "SelsaRen Backup Agent Service");
                return 0;
            }
            try
            {
                using (ServiceController rsServiceController = new ServiceController("SelsaRenBackupAgent"))
                {
                    if (rsServiceController.Status != ServiceControllerStatus.Stopped)
                    {
                        rsServiceController.Stop();
                        // This wait has no timeout, so a service that never reaches Stopped blocks
                        // the caller forever.
                        rsServiceController.WaitForStatus(ServiceControllerStatus.Stopped);
                    }
                }
                Logger.Info("{0} has stopped.", "SelsaRen Backup Agent Service");
                return 0;
            }
            catch (Exception ex)
            {
                ConsoleLogger.Exception(ex);
                return -1;
            }
        }
        private static int UninstallService()
        {
            if (!IsServiceInstalled())
            {
                ConsoleLogger.Info("{0} not installed.", "SelsaRen Backup Agent Service");
                return 0;
            }
            ConsoleLogger.Info("Uninstalling {0}.", "SelsaRen Backup Agent Service");
            try
            {
                // The return value is ignored, so unregistering still goes ahead when the stop
                // fails and returns -1.
                StopService();
                // "/u" makes the same installer helper remove the registration instead of creating
                // it.
                ManagedInstallerClass.InstallHelper(new string[] { "/u", "/LogFile=", "/LogToConsole=false", Assembly.GetExecutingAssembly().Location });
                ConsoleLogger.Info("{0} uninstalled successfully.", "SelsaRen Backup Agent Service");
                return 0;
            }
            catch (Exception ex)
            {
                ConsoleLogger.Exception(ex);
                return -1;
            }
        }
    }
}
