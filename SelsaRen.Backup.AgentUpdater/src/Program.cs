/*
 * Entry point of the agent updater executable. From an interactive console it installs or
 * uninstalls the AgentUpdaterService Windows service; when launched non-interactively, as by the
 * service control manager, it runs that service. Arguments are positional: the /Control= switch
 * first, then the account option, username and password for the installer. Install removes any
 * existing registration, runs the managed installer and starts the service. Uninstall stops the
 * service and runs the installer with /u. Every service check opens a new ServiceController on
 * SERVICE_NAME.
 */
extern alias WindowsServiceControl;
using ServiceController = WindowsServiceControl::System.ServiceProcess.ServiceController;
using ServiceControllerStatus = WindowsServiceControl::System.ServiceProcess.ServiceControllerStatus;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Configuration.Install;
using System.Reflection;


namespace SelsaRen.Backup.AgentUpdater
{
    class Program
    {
        #region Fields

        /// <summary>
        /// Taken from AgentUpdaterService so the name queried here matches that class's constant.
        /// </summary>
        const string SERVICE_NAME = AgentUpdaterService.SERVICE_NAME;

        #endregion Fields

        #region Methods
        static int Main(string[] args)
        {
            return Process(args);
        }


        public static int Process(string[] args)
        {

            try
            {
                foreach (var arg in args)
                {
                    var pair = arg.Trim().Trim('/').Split('=');

                    // An argument without '=' gives one part, so reading pair[1] throws and the
                    // catch returns 0. With '=', the check throws only when the first two parts
                    // are both blank, as for "==".
                    if (pair.Length != 2 && String.IsNullOrWhiteSpace(pair[0]) && String.IsNullOrWhiteSpace(pair[1]))
                    {
                        throw new System.FormatException();
                    }
                }
            }
            catch
            {
                // Rejected input exits with 0 and prints nothing.
                return 0;
            }

            string controlParameter = string.Empty;
            string account = string.Empty;
            string username = string.Empty;
            string password = string.Empty;

            try
            {
                // A missing trailing argument throws IndexOutOfRangeException here. The empty
                // catch swallows it, so the later fields stay empty; with no arguments all four
                // stay empty.
                controlParameter = args[0];
                account = args[1];
                username = args[2];
                password = args[3];
            }
            catch
            {
            }

            if (Environment.UserInteractive)
            {
                // The match is exact and case-sensitive, and the switch must be the first
                // argument.
                switch (controlParameter)
                {
                    case "/Control=Install":
                        //install&start service
                        return InstallAndStartService(account, username, password);
                    case "/Control=Uninstall":
                        //service Stop/uninstall
                        return UninstallService();
                    // Any other first argument, or none at all, does nothing and returns 0.
                    default:
                        return 0;
                }
            }
            else
            {
                // Run blocks until the service stops, so the 0 below is returned only afterwards.
                System.ServiceProcess.ServiceBase.Run(new ServiceBase[]
                {
                    new AgentUpdaterService()
                });
                return 0;
            }
        }

        static int InstallAndStartService(string account, string username = null, string password = null)
        {
            try
            {
                // An existing registration is removed first, so installing again replaces it; the
                // result of that uninstall is not checked.
                if (IsServiceInstalled())
                {
                    UninstallService();
                }

                List<string> installerArgs = new List<string>();
                // The account string goes to the installer unchanged as its first argument.
                installerArgs.Add(account);

                // Username and password are added only as a pair; if either is blank, neither is
                // passed.
                if (!String.IsNullOrWhiteSpace(username) && !String.IsNullOrWhiteSpace(password))
                {
                    installerArgs.Add(username);
                    installerArgs.Add(password);
                }

                // The empty /LogFile= and /LogToConsole=false keep the installer from writing a
                // log file or console output. The assembly path added next must follow all
                // options.
                installerArgs.Add("/LogFile=");
                installerArgs.Add("/LogToConsole=false");
                installerArgs.Add(Assembly.GetExecutingAssembly().Location);

                // InstallHelper throws on failure; the catch below turns that, and any other
                // exception, into -1.
                ManagedInstallerClass.InstallHelper(installerArgs.ToArray<string>());

                return StartService();
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// Checks whether this windows service is installed on the local machine
        /// </summary>
        static bool IsServiceInstalled()
        {
            try
            {
                // throws if service is not installed
                using (ServiceController thisService = new ServiceController(SERVICE_NAME))
                {
                    // Status is read only to force the lookup; its value is unused.
                    ServiceControllerStatus status = thisService.Status;
                }
            }
            catch
            {
                //failed to create instance, service is not installed
                return false;
            }

            return true;
        }
        /// <summary>
        /// Checks if service is started
        /// 
        /// Note: function doesn't check if service exists
        /// in order to speed up things
        /// </summary>
        static bool IsServiceStarted()
        {
            using (ServiceController thisService = new ServiceController(SERVICE_NAME))
            {
                // Any state other than Stopped, such as StartPending, Running or Paused, counts as
                // started.
                return thisService.Status != ServiceControllerStatus.Stopped;
            }
        }
        /// <summary>
        /// Starts stopped service on the local machine
        /// </summary>
        static int StartService()
        {
            try
            {
                // A service that is already started, including one still starting, returns 0
                // without further checks.
                if (IsServiceStarted())
                {
                    return 0;
                }

                using (ServiceController service = new ServiceController(SERVICE_NAME))
                {
                    if (service.Status == ServiceControllerStatus.Stopped)
                    {
                        service.Start();
                        // Waits at most 10 seconds. A TimeoutException from a slower start is
                        // caught by the general catch and returns -1.
                        service.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 10));
                    }
                }

                return 0;
            }
            catch
            {
                return -1;
            }

        }

        /// <summary>
        /// Returns 0 when the service is absent, not running or stopped, and -1 only when Stop or
        /// the wait throws.
        /// </summary>
        static int StopService()
        {
            //is service installed?
            if (!IsServiceInstalled())
            {
                return 0;
            }

            //is it running
            if (!IsServiceStarted())
            {
                return 0;
            }

            try
            {
                using (ServiceController service = new ServiceController(SERVICE_NAME))
                {
                    if (service.Status != ServiceControllerStatus.Stopped)
                    {
                        service.Stop();
                        // This wait has no timeout, so a service that never reaches Stopped blocks
                        // here.
                        service.WaitForStatus(ServiceControllerStatus.Stopped);
                    }
                }

                return 0;
            }
            catch
            {
                return -1;
            }
        }

        static int UninstallService()
        {
            //is service installed
            if (!IsServiceInstalled())
            {
                return 0;
            }

            try
            {
                // The stop result is ignored; uninstall goes ahead even if stopping failed.
                StopService();

                // "/u" selects uninstall. The empty log options and the assembly path follow, as
                // on install.
                ManagedInstallerClass.InstallHelper(new string[]
                {
                    "/u",
                    "/LogFile=",
                    "/LogToConsole=false",
                    System.Reflection.Assembly.GetExecutingAssembly().Location
                });

                return 0;
            }
            catch
            {
                return -1;
            }
        }

        #endregion Methods
    }
}
