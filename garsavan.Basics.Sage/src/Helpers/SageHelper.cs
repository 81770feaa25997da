/*
 * Reads installation settings through ConfigurationAccess and decides whether the local machine is
 * the configured multi-user server. Each public query opens a ConfigurationAccess keyed by "Office
 * Line" and the Major.Minor version of this assembly, reads one value and disposes it again. A
 * private helper reads a server name from an XML config file under the common application data
 * folder instead. IsFirstAppserver compares the server name from the configuration with this
 * machine's addresses, machine name, host name and aliases.
 */
using Microsoft.Win32;
using Sagede.Settings.OfficeLine;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml;
using Environment = System.Environment;

namespace garsavan.Basics.Sage.Helpers
{
    public static class SageHelper
    {
        private static string _InternalVersion
        {
            get
            {
                return string.Format("{0}.{1}", typeof(SageHelper).Assembly.GetName().Version.Major,
                    typeof(SageHelper).Assembly.GetName().Version.Minor);
            }
        }

        public static string SageRootPath()
        {
            ConfigurationAccess configurationAccess = null;
            try
            {
                configurationAccess = new ConfigurationAccess("Office Line", _InternalVersion);

                // Reads the "Root" value from the local machine configuration, with an empty
                // default name and default value.
                return configurationAccess.LocalMachineConfig.QueryValueString("", "Root", "");
            }
            finally
            {
                // Dispose errors are swallowed so that they cannot replace the returned value or
                // an exception already thrown by the query.
                try
                {
                    configurationAccess?.Dispose();
                }
                catch
                {
                }
            }
        }

        public static string SageMehrbenutzerdienst()
        {
            ConfigurationAccess configurationAccess = null;
            try
            {
                configurationAccess = new ConfigurationAccess("Office Line", _InternalVersion);

                // Returns the remote registry server name as stored, which may begin with
                // backslashes; IsFirstAppserver strips them before comparing.
                return configurationAccess.RemoteRegistryServerName;
            }
            finally
            {
                try
                {
                    configurationAccess?.Dispose();
                }
                catch
                {
                }
            }
        }

        public static string SageDistributionPath()
        {
            ConfigurationAccess configurationAccess = null;
            try
            {
                configurationAccess = new ConfigurationAccess("Office Line", _InternalVersion);

                // Reads "CentralAddinDirectory" from the "Options" key in the remote registry, not
                // the local machine configuration.
                return configurationAccess.RemoteRegistry.QueryValueString("Options", "CentralAddinDirectory");
            }
            finally
            {
                try
                {
                    configurationAccess?.Dispose();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns an empty string when the config file is absent, and any exception while loading
        /// or querying the XML is swallowed, leaving the value set so far.
        /// </summary>
        private static string GetMultiuserServerName()
        {
            var combinedName = string.Empty;
            try
            {
                // Eigenen Pfad ermitteln
                var configFileName = GetConfigFilePath();

                // Wenn die Datei nicht vorhanden ist, gibt es hier nichts zu finden
                if (string.IsNullOrWhiteSpace(configFileName) || !File.Exists(configFileName))
                {
                    combinedName = string.Empty;
                }
                else
                {
                    // XmlDokument öffnen
                    var doc = new XmlDocument();
                    // Setting XmlResolver to null keeps the XmlDocument from resolving external
                    // resources such as DTDs or entities while loading.
                    doc.XmlResolver = null;
                    doc.Load(configFileName);
                    // Prüfen, ob Datei eine Mehrbenutzerumgebung enthält
                    doc.DocumentElement?.SelectSingleNode("Office_x0020_Line/server");
                    // Aus dem gefundenen Knoten den Servernamen ermitteln
                    var cnname =
                        doc.DocumentElement?.SelectSingleNode("Office_x0020_Line/server/add[@name='Name']");
                    // The server name is the value attribute of the add element whose name
                    // attribute is 'Name', under Office_x0020_Line/server; x0020 is the XML name
                    // encoding of a space.
                    combinedName = cnname == null ? string.Empty : cnname.Attributes?["value"].Value;
                }
            }

            catch
            {
            }

            // Leading backslashes are removed, so a stored "\\SERVER" becomes "SERVER".
            return combinedName?.TrimStart(new[] { '\\' });
        }

        private static string GetConfigFilePath(string versionKey = null)
        {
            versionKey = versionKey ?? _InternalVersion;

            var mPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            // Yields a file "Office Line.Config" in a versioned folder under
            // CommonApplicationData, with versionKey defaulting to the same Major.Minor key.
            mPath = Path.Combine(mPath, @"Sage\\Office Line\\" + versionKey);
            var mfile = Path.Combine(mPath, "Office Line.Config");
            return mfile;
        }

        /// <summary>
        /// Returns true when the configured server name refers to this machine, by IP address or by
        /// name with or without its domain suffix.
        /// </summary>
        public static bool IsFirstAppserver()
        {
            var serverName = SageMehrbenutzerdienst().TrimStart(new[] { '\\' });

            // An empty host name makes Dns.GetHostEntry resolve the local computer, giving its
            // host name, aliases and IP addresses.
            var entry = Dns.GetHostEntry("");

            // If the server name is an IP address, the result depends only on whether this host
            // owns that address; the name checks below are skipped.
            if (IPAddress.TryParse(serverName, out var ip))
            {
                return entry.AddressList.Any(x => x.Equals(ip));
            }

            // noch etwas einfacher zu prüfen....
            var isEqual =
                string.Equals(serverName, Environment.MachineName, StringComparison.CurrentCultureIgnoreCase) ||
                string.Equals(serverName, entry.HostName, StringComparison.CurrentCultureIgnoreCase) ||
                entry.Aliases.Any(x => string.Equals(serverName, x, StringComparison.CurrentCultureIgnoreCase));

            // Cuts everything from the first dot, so "srv01.example.local" becomes "srv01", and
            // the host name and aliases are shortened the same way, so a fully qualified name on
            // one side still matches a short name on the other.
            serverName = Regex.Replace(serverName, @"[.].*$", "");
            isEqual = isEqual ||
                      string.Equals(serverName, Environment.MachineName,
                          StringComparison.CurrentCultureIgnoreCase) ||
                      string.Equals(serverName, Regex.Replace(entry.HostName, @"[.].*$", ""),
                          StringComparison.CurrentCultureIgnoreCase) ||
                      entry.Aliases.Any(x => string.Equals(serverName, Regex.Replace(x, @"[.].*$", ""),
                          StringComparison.CurrentCultureIgnoreCase));

            return isEqual;
        }
    }
}
