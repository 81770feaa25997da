// Stands in for the Windows service control manager as System.ServiceProcess.ServiceController shows it (Mono leaves
// that class unimplemented). As on Windows, the services are the subkeys of HKLM\SYSTEM\CurrentControlSet\Services,
// each with its program in the value ImagePath and, as Mono's registry keeps key names in lower case only, its name in
// the value ServiceName; a service runs under mono-service, its process id in its lock file.
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        Running = 4
    }

    public class ServiceController : IDisposable
    {
        private const string ServicesKey = @"SYSTEM\CurrentControlSet\Services";

        public ServiceController(string name)
        {
            ServiceName = name;
        }

        public string ServiceName { get; }

        private string LockFile => Path.Combine(Path.GetTempPath(), ServiceName + ".lock");

        public ServiceControllerStatus Status
        {
            get
            {
                int pid = 0;
                bool running = File.Exists(LockFile) && int.TryParse(File.ReadAllText(LockFile).Trim(), out pid) && Directory.Exists("/proc/" + pid);
                return running ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
            }
        }

        public static ServiceController[] GetServices()
        {
            using (RegistryKey services = Registry.LocalMachine.OpenSubKey(ServicesKey))
            {
                return (services?.GetSubKeyNames() ?? new string[0]).Select(key => new ServiceController((string)services.OpenSubKey(key).GetValue("ServiceName", key))).ToArray();
            }
        }

        /// <summary>The services of a machine: this machine's, whose name the callers give.</summary>
        public static ServiceController[] GetServices(string machineName)
        {
            return GetServices();
        }

        public void Start()
        {
            string imagePath;
            using (RegistryKey service = Registry.LocalMachine.OpenSubKey(ServicesKey + "\\" + ServiceName))
            {
                imagePath = (string)service.GetValue("ImagePath");
            }
            // A program of one service starts that service whatever name its ServiceBase gives it, as under Windows.
            Process.Start("mono-service", string.Format("-l:\"{0}\" \"{1}\"", LockFile, imagePath)).WaitForExit();
        }

        public void Stop()
        {
            Process.Start("kill", File.ReadAllText(LockFile).Trim()).WaitForExit();
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus)
        {
            WaitForStatus(desiredStatus, TimeSpan.MaxValue);
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            DateTime end = timeout == TimeSpan.MaxValue ? DateTime.MaxValue : DateTime.Now + timeout;
            while (Status != desiredStatus)
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException(string.Format("Service {0} did not reach {1} in time.", ServiceName, desiredStatus));
                }
                Thread.Sleep(250);
            }
        }

        public void Dispose()
        {
        }
    }
}
