/*
 * Maintains a registry catalogue of documentation files under
 * HKEY_LOCAL_MACHINE\Software\garsavan.Service\Doku, with one subkey per product and one value per
 * document whose name is the file name without extension and whose data is the full path.
 * RegisterDoku and UnregisterDoku write and delete those values, ReadDokus flattens the whole tree
 * into a DokuCollection, and ReadDoku looks up a single path. ShowDokus ties the pieces together:
 * DokuViewer lists what ReadDokus returns, and the chosen entry's file is opened through Explorer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace garsavan.Basics.Core
{
    public static class DokuHelper
    {

        /// <summary>
        /// OpenSubKey with true requests write access to Software under HKEY_LOCAL_MACHINE, and
        /// each CreateSubKey opens the level or creates it when absent.
        /// </summary>
        public static void RegisterDoku(string productName, string fileName)
        {
            using (RegistryKey rkey = Registry.LocalMachine)
            {
                // Software	
                using (RegistryKey skey = rkey.OpenSubKey("Software", true))
                {
                    // Software/garsavan.Service
                    using (RegistryKey garsavanKey2 = skey.CreateSubKey("garsavan.Service"))
                    {
                        // Software/garsavan.Service/Doku
                        using (RegistryKey dokuKey = garsavanKey2.CreateSubKey("Doku"))
                        {
                            // Software/garsavan.Service/Doku/ProductName
                            // hier muss Produktname rein!
                            using (RegistryKey produktKey = dokuKey.CreateSubKey(productName))
                            {
                                // For fileName C:\Docs\Manual.pdf the value name is Manual and its
                                // data the full path, so two files with the same base name in one
                                // product overwrite each other.
                                produktKey.SetValue(Path.GetFileNameWithoutExtension(fileName), fileName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses CreateSubKey along the path, so unregistering for an unknown product leaves an
        /// empty product key behind.
        /// </summary>
        public static void UnregisterDoku(string productName, string fileName)
        {
            using (RegistryKey rkey = Registry.LocalMachine)
            {
                // Software	
                using (RegistryKey skey = rkey.OpenSubKey("Software", true))
                {
                    // Software/garsavan.Service
                    using (RegistryKey garsavanKey2 = skey.CreateSubKey("garsavan.Service"))
                    {
                        // Software/garsavan.Service/Doku
                        using (RegistryKey dokuKey = garsavanKey2.CreateSubKey("Doku"))
                        {
                            // Software/garsavan.Service/Doku/ProductName
                            // hier muss Produktname rein!
                            using (RegistryKey produktKey = dokuKey.CreateSubKey(productName))
                            {
                                // The value name is derived the same way as in RegisterDoku;
                                // passing false means a missing value is ignored rather than
                                // raising an error.
                                produktKey.DeleteValue(Path.GetFileNameWithoutExtension(fileName), false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens keys read-only; if the garsavan.Service or Doku key is absent the empty collection
        /// is returned.
        /// </summary>
        public static DokuCollection ReadDokus()
        {
            DokuCollection collection = new DokuCollection();
            using (RegistryKey rk = Registry.LocalMachine)
            {
                using (RegistryKey sk = rk.OpenSubKey("Software"))
                {
                    using (RegistryKey ik = sk.OpenSubKey("garsavan.Service"))
                    {
                        if (ik == null)
                            return collection;
                        using (RegistryKey dk = ik.OpenSubKey("Doku"))
                        {
                            if (dk == null)
                                return collection;
                            foreach (string k in dk.GetSubKeyNames())
                            {
                                using (RegistryKey pk = dk.OpenSubKey(k))
                                {
                                    foreach (string v in pk.GetValueNames())
                                    {
                                        // The cast requires string data; a value of another
                                        // registry type would throw here.
                                        string p = (string)pk.GetValue(v, null);
                                        collection.Add(k, v, p);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return collection;
        }

        /// <summary>
        /// Returns null at the first missing level, or when the product has no value named
        /// dokuName.
        /// </summary>
        public static string ReadDoku(string productName, string dokuName)
        {
            using (RegistryKey rk = Registry.LocalMachine)
            {
                using (RegistryKey sk = rk.OpenSubKey("Software"))
                {
                    using (RegistryKey ik = sk.OpenSubKey("garsavan.Service"))
                    {
                        if (ik == null)
                            return null;
                        using (RegistryKey dk = ik.OpenSubKey("Doku"))
                        {
                            if (dk == null)
                                return null;
                            using (RegistryKey pk = dk.OpenSubKey(productName))
                            {
                                if (pk == null)
                                    return null;
                                return (string)pk.GetValue(dokuName, null);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ShowDialog blocks until the form closes; SelectedDokuEintrag is set only by a
        /// double-click in the grid, so closing the window any other way opens nothing.
        /// </summary>
        public static void ShowDokus()
        {
            DokuViewer dv = new DokuViewer();
            dv.ShowDialog();
            if (dv.SelectedDokuEintrag != null)
            {
                System.Diagnostics.Process exep = new System.Diagnostics.Process();
                // Quotes inside the path are stripped and the result wrapped in quotes so Explorer
                // gets one argument, e.g. C:\My Docs\a.pdf becomes "C:\My Docs\a.pdf"; a null
                // Filename yields an empty quoted argument.
                System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo("explorer.exe", "\"" + (dv.SelectedDokuEintrag.Filename ?? String.Empty).Replace("\"", String.Empty) + "\"");
                info.UseShellExecute = false;
                info.RedirectStandardOutput = true;
                exep.StartInfo = info;
                exep.Start();
            }
            dv.Dispose();
        }

    }

    /// <summary>
    /// One catalogue row: product subkey name, value name and stored file path; the property names
    /// are the field names bound by DokuViewer's grid columns.
    /// </summary>
    public class DokuEintrag
    {
        public string Produkt { get; set; }
        public string Name { get; set; }
        public string Filename { get; set; }
    }

    public class DokuCollection : List<DokuEintrag>
    {
        /// <summary>
        /// Overload used by ReadDokus to append one registry value as an entry.
        /// </summary>
        public void Add(string produkt, string name, string filename)
        {
            DokuEintrag doku = new DokuEintrag();
            doku.Produkt = produkt;
            doku.Name = name;
            doku.Filename = filename;
            Add(doku);
        }
    }
}
