/*
 * Keeps a list of documentation files per product in the registry under
 * HKLM\Software\garsavan.Service\Doku\<product>, one value per file, named by the file name
 * without extension and holding the full path. Registering and unregistering open Software
 * writable and create missing keys on the way. Reading opens the keys read-only and returns an
 * empty collection or null when a key is absent.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace garsavan.Basics.Core.Helpers
{
    public static class DokuHelper
    {
        /// <summary>
        /// Example: product "X" with "C:\d\Handbuch.pdf" stores the value "Handbuch" =
        /// "C:\d\Handbuch.pdf"; a second file with the same base name in the same product replaces
        /// it.
        /// </summary>
        public static void RegisterDoku(string productName, string fileName)
        {
            // Opening a subkey of HKLM for writing needs write rights there, and without them the
            // call throws.
            using (RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine)
            using (RegistryKey sw = hklm.OpenSubKey("Software", true))
            using (RegistryKey iss = sw?.CreateSubKey("garsavan.Service"))
            using (RegistryKey rkDoku = iss?.CreateSubKey("Doku"))
            using (RegistryKey rkDokuProduct = rkDoku?.CreateSubKey(productName))
            {
                rkDokuProduct?.SetValue(Path.GetFileNameWithoutExtension(fileName), fileName);
            }
        }

        /// <summary>
        /// Uses CreateSubKey like RegisterDoku, so unregistering under an unknown product leaves an
        /// empty product key behind. The false argument means a missing value raises no exception.
        /// </summary>
        public static void UnregisterDoku(string productName, string fileName)
        {
            using (RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine)
            using (RegistryKey sw = hklm.OpenSubKey("Software", true))
            using (RegistryKey iss = sw?.CreateSubKey("garsavan.Service"))
            using (RegistryKey rkDoku = iss?.CreateSubKey("Doku"))
            using (RegistryKey rkDokuProduct = rkDoku?.CreateSubKey(productName))
            {
                rkDokuProduct?.DeleteValue(Path.GetFileNameWithoutExtension(fileName), false);
            }
        }

        public static DokuCollection ReadDokus()
        {
            var dokuCollection = new DokuCollection();
            using (RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine)
            using (RegistryKey sw = hklm.OpenSubKey("Software"))
            using (RegistryKey iss = sw?.OpenSubKey("garsavan.Service"))
            {
                // A missing key at any level yields an empty collection rather than null.
                if (iss == null) return dokuCollection;

                using (RegistryKey rkDoku = iss.OpenSubKey("Doku"))
                {
                    if (rkDoku == null) return dokuCollection;

                    string[] keynames = rkDoku.GetSubKeyNames();
                    foreach (var produktCol in keynames)
                    {
                        using (RegistryKey rkDokuProduct = rkDoku.OpenSubKey(produktCol))
                        {
                            // A product subkey that cannot be opened contributes no entries.
                            string[] valuenames = rkDokuProduct?.GetValueNames();
                            if (valuenames != null)
                            {
                                foreach (var dokuCol in valuenames)
                                {
                                    // The cast throws InvalidCastException for a value that is not
                                    // a string, such as a DWORD, which ends the whole read.
                                    var datavalue = (string)rkDokuProduct.GetValue(dokuCol);
                                    dokuCollection.Add(produktCol, dokuCol, datavalue);
                                }
                            }
                        }
                    }
                }
            }

            return dokuCollection;
        }

        /// <summary>
        /// Returns null when any key or the value is missing. dokuName is the file name without
        /// extension, as RegisterDoku stored it.
        /// </summary>
        public static string ReadDoku(string productName, string dokuName)
        {
            using (RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine)
            using (RegistryKey sw = hklm.OpenSubKey("Software"))
            using (RegistryKey iss = sw?.OpenSubKey("garsavan.Service"))
            {
                if (iss == null) return null;

                using (RegistryKey rkDoku = iss.OpenSubKey("Doku"))
                {
                    if (rkDoku == null) return null;

                    using (RegistryKey rkDokuProduct = rkDoku.OpenSubKey(productName))
                    {
                        return (string)rkDokuProduct?.GetValue(dokuName);
                    }
                }
            }
        }
    }

    /// <summary>
    /// One registry value: Produkt is the product subkey, Name the value name and Filename the
    /// stored path.
    /// </summary>
    public class DokuEintrag
    {
        public string Produkt { get; set; }
        public string Name { get; set; }
        public string Filename { get; set; }
    }

    public class DokuCollection:List<DokuEintrag>
    {
        /// <summary>
        /// Wraps the three strings in a DokuEintrag and appends it, so duplicates are kept and
        /// entries stay in the order they were read.
        /// </summary>
        public void Add(string produkt, string name, string filename)
        {
            var eintrag = new DokuEintrag()
            {
                Produkt = produkt,
                Name = name,
                Filename = filename
            };
            Add(eintrag);
        }
    }
}
