/*
 * Provides shared folder paths and SQL Server discovery helpers. Each path is recomputed on every
 * read, from the machine-wide common application data folder or, for CommonFolder, from the
 * current user's local application data. IsLocalhost uses DNS to check whether a host is this
 * machine. The two discovery methods read instance names from the registry or from
 * SqlDataSourceEnumerator and return SqlInstanceAddress entries with port 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Microsoft.Win32;
using System.Data.Sql;

namespace SelsaRen.Backup.Shared
{
    public static class Utils
    {
        public const string CRD_NAME = "SelsaRenBackupCentralRepository";

        /// <summary>
        /// Built with a literal backslash, giving &lt;common application
        /// data&gt;\SelsaRen\SelsaRenBackup; AgentFolder, LogFolder and CrdConnectionFile sit
        /// beneath it.
        /// </summary>
        public static string CommonDataFolder => string.Format("{0}\\SelsaRen\\{1}", 
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), 
            "SelsaRenBackup");

        public static string CommonFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SelsaRen", "Common");
        public static string AgentFolder => Path.Combine(CommonDataFolder, "Agent");
        public static string LogFolder => Path.Combine(CommonDataFolder, "Log");
        public static string CrdConnectionFile => Path.Combine(CommonDataFolder, "crdconnection.dat");

        /// <summary>
        /// True when any resolved address is loopback or equals an address of this machine's own
        /// host name. Any exception, such as a name that cannot be resolved, yields false.
        /// </summary>
        public static bool IsLocalhost(string host)
        {
            try
            {
                var hostIPs = Dns.GetHostAddresses(host);
                var localIPs = Dns.GetHostAddresses(Dns.GetHostName());

                foreach (var hostIP in hostIPs)
                {
                    if (IPAddress.IsLoopback(hostIP))
                        return true;

                    foreach (var localIP in localIPs)
                    {
                        if (hostIP.Equals(localIP))
                            return true;
                    }
                }
            }
            catch { }

            return false;
        }
        
        public static List<SqlInstanceAddress> GetLocalSqlServers()
        {
            List<SqlInstanceAddress> servers = new List<SqlInstanceAddress>();

            // Both registry views are read, so 32-bit and 64-bit instances are found. A missing
            // key makes OpenSubKey return null; the resulting exception is swallowed and that view
            // adds nothing.
            foreach (RegistryView registryView in new RegistryView[] { RegistryView.Registry32, RegistryView.Registry64 })
            {
                var instanceKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView).OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL", false);

                try
                {
                    foreach (var instanceName in instanceKey.GetValueNames())
                    {
                        // MSSQLSERVER is the default instance, addressed by machine name alone;
                        // named instances also carry their name.
                        if (instanceName == "MSSQLSERVER")
                        {
                            servers.Add(new SqlInstanceAddress(Environment.MachineName, 0));
                        }
                        else
                        {
                            servers.Add(new SqlInstanceAddress(Environment.MachineName, instanceName, 0));
                        }
                    }
                }
                catch
                { }

                // Drops entries found in both views, using SqlInstanceAddress equality.
                servers = servers.Distinct().ToList();
            }

            return servers;
        }

        public static List<SqlInstanceAddress> GetNetworkSqlServers()
        {
            var instances = SqlDataSourceEnumerator.Instance.GetDataSources();
            List<SqlInstanceAddress> servers = new List<SqlInstanceAddress>();

            foreach (System.Data.DataRow dr in instances.Rows)
            {
                string instanceName = dr["InstanceName"].ToString();
                // An empty InstanceName means a default instance; otherwise server and instance
                // are joined, as in SRV1\SQLEXPRESS.
                servers.Add(new SqlInstanceAddress(String.IsNullOrEmpty(instanceName) ? dr["ServerName"].ToString() : String.Format("{0}\\{1}", dr["ServerName"].ToString(), instanceName), 0));
            }
            
            return servers;
        }
    }
}
