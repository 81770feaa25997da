using System.Data.Common;
using System.Linq;

namespace garsavan.Basics.Core.License
{
    /// <summary>
    /// Licence check of the running program: Init registers the licence number and the connection
    /// whose iskLicense table holds the licence; the checks ask every registered entry.
    /// </summary>
    public static class LicenseCheck
    {
        private static readonly LicenseCheckDataList List = new LicenseCheckDataList();

        public static void Init(DbConnection connection, string lizenz, int major, int minor)
        {
            lock (List)
                List.Add(connection, lizenz, major, minor);
        }

        public static bool CheckModul(string modul)
        {
            lock (List)
                return List.Any(x => x.CheckModul(modul));
        }

        /// <summary>
        /// serverNichtErreichbar stays false: LicenseCheckData does not tell an unreachable server
        /// from a refused licence.
        /// </summary>
        public static bool CheckModul(string modul, out bool serverNichtErreichbar)
        {
            serverNichtErreichbar = false;
            return CheckModul(modul);
        }

        public static string GetModulData(string modul)
        {
            lock (List)
                return List.Select(x => x.GetModulData(modul)).FirstOrDefault(x => !string.IsNullOrEmpty(x)) ?? "";
        }

        public static void CreateLicenseRequestFile(string filename)
        {
            lock (List)
                List.LastOrDefault()?.CreateLicenseRequestFile(filename);
        }

        public static void LoadLicenseResponseFile(string filename)
        {
            lock (List)
                List.LastOrDefault()?.LoadLicenseResponseFile(filename);
        }
    }
}
