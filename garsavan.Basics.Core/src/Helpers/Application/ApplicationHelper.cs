using garsavan.Logging;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace garsavan.Basics.Core.Helpers.Application
{
    public static class ApplicationHelper
    {
        private static bool _isEntryAssembly;
        #region Assemblybased


        /// <summary>
        /// Cached assembly. It is cleared whenever the entry or executing choice changes between
        /// calls.
        /// </summary>
        private static Assembly currentAssembly;
        /// <summary>
        /// Returns the currentAssebmly
        /// </summary>
        static Assembly CurrentAssembly
        {
            get
            {
                if (currentAssembly == null)
                    currentAssembly = _isEntryAssembly ? Assembly.GetEntryAssembly() : Assembly.GetExecutingAssembly();
                return currentAssembly;
            }
        }

        public static string GetAssemblyVersion(bool isEntryAssembly = false)
        {
            // The cache and flag are shared static state, so concurrent callers asking for
            // different assemblies can get each other's result.
            if (_isEntryAssembly != isEntryAssembly)
                currentAssembly = null;
            _isEntryAssembly = isEntryAssembly;
            return CurrentAssembly.GetName().Version.ToString();
        }

        public static string GetAssemblyDescription(bool isEntryAssembly = false)
        {
            if (_isEntryAssembly != isEntryAssembly)
                currentAssembly = null;
            _isEntryAssembly = isEntryAssembly;
            // Returns null when the assembly has no description attribute.
            var customAttribute = (AssemblyDescriptionAttribute)(CurrentAssembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false).OfType<AssemblyDescriptionAttribute>().FirstOrDefault());
            return customAttribute?.Description;
        }
        #endregion

        #region AppConfigBasedStuff

        /// <summary>
        /// Erstellt eine Appkey/value Paar aus der app.config
        /// </summary>
        /// <param name="key">Der Key, value im Paar</param>
        /// <param name="fromCallingAssembly">True=zieht die Daten aus der Config, die auch Datei ist in der die Methode aufgerufen wird. 
        /// False=Zieht die zugriff aus dem BaseFram</param>
        /// <returns>Des Value im Paar</returns>
        public static T GetAppConfigValue<T>(string key, bool fromCallingAssembly = true) where T : IConvertible
        {
            string value = AppSettingsHelper.GetAppConfigValue(key, fromCallingAssembly);
            // Conversion uses the current culture. Numbers written as "1,5" or "1.5" parse
            // differently per machine, and a missing key gives null, which fails for value types.
            return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.CurrentCulture);
        }
        #endregion

        /// <summary>
        /// Gibt den aktuellen Pfad zum ausführenden Prozess zurück
        /// </summary>
        /// <returns></returns>
        public static DirectoryInfo GetApplicationExecutionDirectory()
        {
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            return new DirectoryInfo(baseDir);
        }


        /// <summary>
        /// Lädt eine Embedded Ressource in der angegeben Assembly
        /// </summary>
        /// <param name="executingAssembly"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static Stream GetEmbeddedRessourceAsStream(Assembly executingAssembly, string path)
        {
            try
            {
                // Returns null, rather than throwing, when no resource has that name. The name
                // must be fully qualified, including the default namespace.
                return executingAssembly.GetManifestResourceStream(path);
            }
            catch (Exception e)
            {
                Log.Error("Fehler in ApplicationHelper.GetEmbeddedRessourceAsStream", e);
                throw;
            }
        }
    }
}
