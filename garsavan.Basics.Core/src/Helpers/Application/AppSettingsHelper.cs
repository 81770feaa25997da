using garsavan.Logging;
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Reflection;

namespace garsavan.Basics.Core.Helpers.Application
{
    public static class AppSettingsHelper
    {

        /// <summary>
        /// The opened configurations are cached on first use, one per calling assembly.
        /// </summary>
        static readonly ConcurrentDictionary<Assembly, Configuration> _configurations = new ConcurrentDictionary<Assembly, Configuration>();

        /// <summary>
        /// Erstellt eine Appkey/value Paar aus der app.config
        /// </summary>
        /// <param name="key">Der Key, value im Paar</param>
        /// <param name="fromCallingAssembly">True=zieht die Daten aus der Config, die auch Datei ist in der die Methode aufgerufen wird. 
        /// False=Zieht die zugriff aus dem BaseFram</param>
        /// <returns>Des Value im Paar</returns>
        internal static string GetAppConfigValue(string key, bool fromCallingAssembly = true)
        {
            try
            {
                if (fromCallingAssembly)
                {
                    // GetCallingAssembly would return this library itself when reached through
                    // ApplicationHelper.GetAppConfigValue.
                    var configuration = _configurations.GetOrAdd(VersionHelper.GetCallerAssembly(), a => ConfigurationManager.OpenExeConfiguration(a.Location));
                    // A missing key makes the indexer return null, and reading Value throws. The
                    // catch then turns that into a null result.
                    return configuration?.AppSettings.Settings[key].Value;
                }

                // Reads from the running process's own app.config, which yields null for a missing
                // key.
                return ConfigurationManager.AppSettings[key];

            }
            catch (Exception e)
            {
                Log.Error("Fehler in AppSettingsHelper.GetAppConfigValue", e);
                return null;
            }
        }
    }
}
