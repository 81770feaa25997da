// Stands in for Sage 100 (Office Line), Sagede.Settings.OfficeLine and Sagede.Core.Logging: the
// installation's settings in the registry (HKLM\Software\Sage\<product>\<version>; the "remote"
// registry is this machine's) and the host's logger (written to System.Diagnostics.Trace).
// Also the control center's connection info (Sagede.OfficeLine.ControlCenter.Shared).
using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace Sagede.Settings.OfficeLine
{
    public class RegistryConfig
    {
        private readonly string path;
        internal RegistryConfig(string path) { this.path = path; }
        public string QueryValueString(string section, string name, string defaultValue = null)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(string.IsNullOrEmpty(section) ? path : path + "\\" + section))
                return key?.GetValue(name) as string ?? defaultValue;
        }
    }

    public class ConfigurationAccess : IDisposable
    {
        public ConfigurationAccess(string product, string version)
        {
            LocalMachineConfig = new RegistryConfig($@"Software\Sage\{product}\{version}");
            RemoteRegistry = LocalMachineConfig;
        }
        public RegistryConfig LocalMachineConfig { get; }
        public RegistryConfig RemoteRegistry { get; }
        public string RemoteRegistryServerName => Environment.MachineName;
        public void Dispose() { }
    }
}

namespace Sagede.Core.Logging
{
    public interface ILogger
    {
        void Error(string message);
    }

    public static class LogManager
    {
        private class TraceLogger : ILogger
        {
            private readonly string name;
            public TraceLogger(string name) { this.name = name; }
            public void Error(string message) => Trace.TraceError(name + ": " + message);
        }

        public static ILogger GetLogger(string area, string name) => new TraceLogger(area + "." + name);
    }
}

namespace Sagede.OfficeLine.ControlCenter.Shared
{
    /// <summary>What the control center's connection manager needs to connect to a client's database.</summary>
    public class OfficeLineConnectionInfo
    {
        public OfficeLineConnectionInfo(Sagede.OfficeLine.Engine.Mandant mandant) { Mandant = mandant; }
        public Sagede.OfficeLine.Engine.Mandant Mandant { get; }
    }
}
