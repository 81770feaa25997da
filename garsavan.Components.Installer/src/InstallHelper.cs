/*
 * Installs and removes the product by unpacking an embedded zip archive, copying each of its
 * subfolders to a fixed folder under Program Files or under the olPath folder read from the
 * registry, and logging every copied path in a DataSet saved as InstallLog.xml. Install and
 * UnInstall are the public entry points; each stores the message callback, checks for the
 * application-server service, stops it, does its work and restarts it in a finally block.
 * Per-folder post-processing (regasm, installutil, external tools, help registration) is done by
 * attaching a handler to the static OnFileCopied event just around one Copy or Remove call, so it
 * fires only for that folder's files. Uninstall replays the saved log through Remove with the
 * matching removal handlers and then deletes the Uninstall registry entry.
 */
using garsavan.Basics.Core.Helpers;
using Ionic.Zip;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Windows.Forms;

namespace garsavan.Components.Installer
{
    /// <summary>
    /// Hilfsmethoden für den Installer.
    /// </summary>
    public static class InstallHelper
    {
        /// <summary>
        /// Also used as the Uninstall registry subkey, the display name and the prefix of embedded
        /// resource names; LoadBasicsCore.Execute overwrites this default at startup, so every
        /// later use sees the replaced value.
        /// </summary>
        internal static string productName = "garsavan.Components";                         //Name des Produktes
        /// <summary>
        /// Besides selecting the registry subkey in GetOlPath, this string is passed as the only
        /// command-line argument to the config update tool.
        /// </summary>
        private static string versionKey = "8.1";                                 //Versionskey der Office Line-Version für den registry-Zugriff
        private static string versionSubKey = "OL81Abf";                          //Subkey der Pfadangabe Office Line-Version für den registry-Zugriff

        /// <summary>
        /// CheckServer sets serverinstall when a Windows service with exactly this name exists.
        /// </summary>
        private static string appServer = "SagedeApplicationServerService81";     //Service-Name des AppServer für den registry-Zugriff

        /// <summary>
        /// Name of the embedded archive resource (prefixed with productName and ".Installer.") and
        /// of the copy written into the install folder before extraction.
        /// </summary>
        private static string zipfile = "FileRess.zip";                           //Enthält alle zu installierenden Ressourcen.

        /// <summary>
        /// Assigned by Install and UnInstall before any other work; every helper below calls it
        /// without a null check, so it must be set before they run.
        /// </summary>
        private static Action<MsgTyp, string> SendMessage;                        //Nachrichtenmethode

        /// <summary>
        /// Each table has one string column "File" holding full destination paths; the set is
        /// serialized to InstallLog.xml after install and read back by unInstall, so table names
        /// must match between the two.
        /// </summary>
        private static DataSet ds;                                                //Dataset mit den verschiedenen Installations-TypeN
        private static DataTable dtOLShared;                                      //Datatable mit den zu installierenden Shared-Dateien
        private static DataTable dtOLRegister;                                    //Datatable mit den zu installierenden Registrier-Dateien
        private static DataTable dtOLService;                                     //Datatable mit den zu installierenden Service-Dateien
        private static DataTable dtOLInstaller;                                   //Datatable mit den zu installierenden Installer-Dateien
        private static DataTable dtOLAddin;                                       //Datatable mit den zu installierenden Addin-Dateien
        private static DataTable dtProgram;                                       //Datatable mit den zu installierenden Programm-Dateien
        private static DataTable dtService;                                       //Datatable mit den zu installierenden Service-Dateien
        private static DataTable dtMetaData;                                      //Datatable mit den zu installierenden Metadaten-Dateien
        private static DataTable dtDoku;                                          //Datatable mit den zu installierenden Dokumentations-Dateien

        /// <summary>
        /// Ends with a backslash; Copy and the path building in Install append file and folder
        /// names directly to it.
        /// </summary>
        private static string installDestinationPath;                             //Zielverzeichnis für die Installation
        /// <summary>
        /// Both paths point into the directory of the running CLR and must be set before the
        /// register or service handlers fire; Install and UnInstall set them before calling Copy or
        /// unInstall.
        /// </summary>
        private static string regasmPath;                                         //Pfad für regasm.exe im Runtime-Verzeichnis
        private static string installUtilPath;                                    //Pfad für installutil.exe im Runtime-Verzeichnis

        /// <summary>
        /// Null until GetOlPath first reads the registry; afterwards the cached value is reused for
        /// every call in the process.
        /// </summary>
        private static string olPath;                                             //Pfad zur Office Line

        /// <summary>
        /// Only set by CheckServer; Install copies and imports the metadata folder only when it is
        /// true.
        /// </summary>
        private static bool serverinstall;                                        //gibt an ob es sich um eine Serverinstallation handelt.

        /// <summary>
        /// Delegate für das Kopieren einer Datei.
        /// </summary>
        /// <param name="sender">Aufrufer.</param>
        /// <param name="file">Kopierte Datei.</param>
        public delegate void EventFileCopied(object sender, string file);

        /// <summary>
        /// Events die aufgelöst werden, wenn eine Datei kopiert wird. Dient der Nachbearbeitung von kopierten Dateien, in Bezug auf registrieren von TLLs und installieren von Services.
        /// </summary>
        public static event EventFileCopied OnFileCopied;

        /// <summary>
        /// Resolver damit alle Assemblies im ausführenden Assembly gefunden werden
        /// </summary>
        public static void RegisterAssemblyResolver()
        {
            // The handler runs only when normal probing fails, so it must be registered before any
            // method referencing Ionic.Zip or garsavan.Basics.Core is compiled; Program.Main
            // registers it first. Both assemblies are loaded from resources embedded in this
            // executable.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                AssemblyName assemblyName = new AssemblyName(args.Name);
                if (assemblyName.Name == "Ionic.Zip")
                {
                    // This resource name is built from productName as it is at resolution time, so
                    // it follows whatever LoadBasicsCore.Execute has set, whereas the Basics.Core
                    // resource below uses the fixed namespace.
                    string resourceName = productName + ".Installer.Ionic.Zip.dll";
                    using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                    {
                        if (stream != null)
                        {
                            // The whole resource is read into a buffer sized by the stream length
                            // and loaded from memory, so no DLL file is needed next to the
                            // executable.
                            Byte[] assemblyData = new Byte[stream.Length];
                            stream.Read(assemblyData, 0, assemblyData.Length);
                            return Assembly.Load(assemblyData);
                        }
                    }
                }

                if (assemblyName.Name == "garsavan.Basics.Core")
                {
                    string resourceName = typeof(InstallHelper).Namespace + ".garsavan.Basics.Core.dll";
                    using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                    {
                        if (stream != null)
                        {
                            Byte[] assemblyData = new Byte[stream.Length];
                            stream.Read(assemblyData, 0, assemblyData.Length);
                            return Assembly.Load(assemblyData);
                        }
                    }
                }

                // Returning null for any other name, or when the resource is missing, leaves the
                // load failure to the runtime.
                return null;
            };
        }

        /// <summary>
        /// Prüft, ob das System eine x64-Plattform ist.
        /// </summary>
        private static bool IsX64 
        {
            get { return Environment.Is64BitOperatingSystem; }
        }

        /// <summary>
        /// Prüft auf vorhandensein eines AppServer-Dienstes für die Unterscheidung von Client- oder Serverinstallation.
        /// </summary>
        private static void CheckServer()
        {
            // Enumerates all installed services and compares names with ==, so the match is exact
            // and case-sensitive.
            if(ServiceController.GetServices().FirstOrDefault(x => x.ServiceName == appServer) != null)
            {
                serverinstall = true;
                return;
            }
            serverinstall = false;
        }

        /// <summary>
        /// Ermittelt Zielpfad für das Kopieren von Office Line-Komponenten
        /// </summary>
        /// <param name="zielordner">Enthält den lokalen Pfad innerhalb des Office Line-Verzeichnis</param>
        /// <returns>Komplette Pfadangabe</returns>
        private static string GetOlPath(string zielordner)
        {
            // After the first lookup the cached root is reused; zielordner must end with a
            // backslash because Copy appends file names directly.
            if(olPath != null)
            {
                return olPath + zielordner;
            }

            RegistryKey local = Registry.LocalMachine;
            RegistryKey software = local.OpenSubKey("Software");
            RegistryKey sage;
            // The key is looked up under Wow6432Node first; if Wow6432Node is missing (wow is
            // null, so the call throws) or lacks that key (the explicit throw), the catch opens it
            // directly under Software instead.
            try
            {
                RegistryKey wow = software.OpenSubKey("Wow6432Node");
                sage = wow.OpenSubKey("Sage");
                if(sage == null)
                {
                    throw new Exception();
                }
                wow.Close();
            }
            catch
            {
                sage = software.OpenSubKey("Sage");
            }
            RegistryKey olKey = sage.OpenSubKey("Office Line");
            RegistryKey olVersionKey = olKey.OpenSubKey(versionKey);
            // A missing subkey for versionKey throws with a readable message; inside Install this
            // ends in the catch there and is reported via SendMessage.
            if(olVersionKey == null)
            {
                throw new Exception(string.Format("Office Line {0} nicht vorhanden!", versionKey));
            }
            RegistryKey options = olVersionKey.OpenSubKey("Options");
            RegistryKey trustedLocations = options.OpenSubKey("Trusted Locations");

            RegistryKey olKeyAbf = trustedLocations.OpenSubKey(versionSubKey);
            // If the Path value is absent the default is used. The last four characters are cut
            // off, so a path ending in a three-letter folder plus backslash becomes its parent:
            // the default C:\Abf\ (7 chars) becomes C:\, and a later call with Shared\ yields
            // C:\Shared\.
            olPath = (string)olKeyAbf.GetValue("Path", @"C:\Abf\");
            olPath = olPath.Substring(0, olPath.Length - 4);

            olKeyAbf.Close();
            trustedLocations.Close();
            options.Close();
            olVersionKey.Close();
            olKey.Close();

            sage.Close();
            software.Close();
            local.Close();

            return olPath + zielordner;
        }

        /// <summary>
        /// Ermittelt Zielpfad für das Kopieren von Programm-Komponenten
        /// </summary>
        /// <param name="zielordner">Enthält den Zielpfad</param>
        /// <returns>Komplette Pfadangabe</returns>
        private static string GetPath(string zielordner)
        {
            // Returns the folder unchanged, giving the program-side Copy calls the same deferred
            // Func shape as the GetOlPath ones.
            return zielordner;
        }

        /// <summary>
        /// Prüft anhand der Registry ob das Produkt installiert ist.
        /// </summary>
        private static bool IsInstalled(ref string uninstall, ref int major, ref int minor, ref int build, ref int revision)
        {
            // Walks HKLM\Software\Microsoft\Windows\CurrentVersion\Uninstall down to the
            // productName subkey, all read-only; a missing product subkey is the only case that
            // returns false, and the ref outputs are then left unchanged.
            using (RegistryKey local = Registry.LocalMachine)
            using (RegistryKey software = local.OpenSubKey("Software"))
            using (RegistryKey microsoft = software.OpenSubKey("Microsoft"))
            using (RegistryKey windows = microsoft.OpenSubKey("Windows"))
            using (RegistryKey currentversion = windows.OpenSubKey("CurrentVersion"))
            using (RegistryKey uninstallkey = currentversion.OpenSubKey("Uninstall"))
            using (RegistryKey isalessolution = uninstallkey.OpenSubKey(productName))
            {
                if (isalessolution == null)
                {
                    return false;
                }
                uninstall = (string)isalessolution.GetValue("UninstallString");
                // SetInstalled stores the version parts as DWORDs, so GetValue returns boxed ints;
                // a missing value falls back to 0.
                major = (int)isalessolution.GetValue("Major", 0);
                minor = (int)isalessolution.GetValue("Minor", 0);
                build = (int)isalessolution.GetValue("Build", 0);
                revision = (int)isalessolution.GetValue("Revision", 0);
            }
            return true;
        }

        /// <summary>
        /// Schreibt die Installation des Produktes in die Registry
        /// </summary>
        /// <param name="uninstall">Pfad des Installers.</param>
        /// <param name="major">Hauptversion</param>
        /// <param name="minor">Unterversion</param>
        /// <param name="build">Build</param>
        /// <param name="revision">Revision</param>
        private static void SetInstalled(string uninstall, int major, int minor, int build, int revision)
        {
            // Only the Uninstall key is opened writable; CreateSubKey creates the product subkey
            // or opens an existing one, so reinstalling overwrites the values in place.
            using (RegistryKey local = Registry.LocalMachine)
            using (RegistryKey software = local.OpenSubKey("Software"))
            using (RegistryKey microsoft = software.OpenSubKey("Microsoft"))
            using (RegistryKey windows = microsoft.OpenSubKey("Windows"))
            using (RegistryKey currentversion = windows.OpenSubKey("CurrentVersion"))
            using (RegistryKey uninstallkey = currentversion.OpenSubKey("Uninstall", true))
            using (RegistryKey isalessolution = uninstallkey.CreateSubKey(productName))
            {
                isalessolution.SetValue("UninstallString", uninstall);
                isalessolution.SetValue("DisplayName", productName);
                isalessolution.SetValue("DisplayVersion", String.Format("{0}.{1}.{2}", major, minor, build));
                isalessolution.SetValue("Publisher", "garsavan.service GmbH");
                isalessolution.SetValue("Major", major);
                isalessolution.SetValue("Minor", minor);
                isalessolution.SetValue("Build", build);
                isalessolution.SetValue("Revision", revision);
            }
        }

        /// <summary>
        /// Löscht die Deinstallations-Einstellungen in der Registry
        /// </summary>
        private static void ResetInstalled()
        {
            using (RegistryKey local = Registry.LocalMachine)
            using (RegistryKey software = local.OpenSubKey("Software"))
            using (RegistryKey microsoft = software.OpenSubKey("Microsoft"))
            using (RegistryKey windows = microsoft.OpenSubKey("Windows"))
            using (RegistryKey currentversion = windows.OpenSubKey("CurrentVersion"))
            using (RegistryKey uninstallkey = currentversion.OpenSubKey("Uninstall", true))
            {
                // Passing false means a missing product subkey is not treated as an error.
                uninstallkey.DeleteSubKeyTree(productName, false);
            }
        }

        /// <summary>
        /// Löst Event-Methoden auf, wenn eine Datei kopiert wird.
        /// </summary>
        private static void FileCopied(string file)
        {
            // Raised with a null sender; with no handler attached, as outside the attach/detach
            // pairs in Install and unInstall, it does nothing. Remove reuses it to fire the
            // removal handlers.
            if(OnFileCopied != null)
            {
                OnFileCopied(null, file);
            }
        }

        /// <summary>
        /// Kopiert Dateien anhand Quell-Zielkombination
        /// </summary>
        /// <param name="quellordner">Quellverzeichnis</param>
        /// <param name="zielordnerfunc">Zielverzeichnis</param>
        /// <param name="overwrite">gibt an, ob Dateien überschrieben werden sollen</param>
        /// <param name="uninstallTable">Datatable in die der aktuellen Dateipfad zwecks Deinstallation protokolliert wird.</param>
        private static void Copy(string quellordner, Func<string> zielordnerfunc, bool overwrite, DataTable uninstallTable)
        {
            // A missing or empty source folder returns before zielordnerfunc is called, so the
            // registry lookup in GetOlPath runs only when that folder actually has files to copy.
            if (!Directory.Exists(quellordner))
            {
                return;
            }
            List<string> fileslist = Directory.EnumerateFiles(quellordner).ToList();
            if (fileslist.Count == 0)
            {
                return;
            }
            // The destination must end with a backslash, because file names are appended by plain
            // concatenation below.
            string destinationdir = zielordnerfunc();
            if (!Directory.Exists(destinationdir))
            {
                Directory.CreateDirectory(destinationdir);
            }
            foreach (string file in fileslist)
            {
                // With overwrite false an existing file is left as it is, is not logged for
                // uninstall and raises no event.
                if (!overwrite && File.Exists(destinationdir + Path.GetFileName(file)))
                {
                    continue;
                }
                // Overwrite is forced here because the check above already handled the
                // no-overwrite case.
                File.Copy(file, destinationdir + Path.GetFileName(file), true);
                SendMessage(MsgTyp.msgLevel1, string.Format("File {0} nach {1} kopiert.", Path.GetFileName(file), destinationdir));
                // A null table means the copied file is not recorded and therefore stays in place
                // on uninstall.
                if (uninstallTable != null)
                {
                    DataRow datarow = uninstallTable.NewRow();
                    datarow["File"] = destinationdir + Path.GetFileName(file);
                    uninstallTable.Rows.Add(datarow);
                }
                // The event fires after the file is in place, so attached handlers such as regasm
                // or installutil act on the destination path.
                FileCopied(destinationdir + Path.GetFileName(file));
            }
        }

        /// <summary>
        /// Registriert Assemblies anhand regasm.exe
        /// </summary>
        /// <param name="sender">Aufrufer</param>
        /// <param name="file">Datei die mit regasm.exe registriert werden soll.</param>
        public static void OLRegisterCopied(object sender, string file)
        {
            // Runs regasm with /tlb /codebase on the copied file and blocks until it exits;
            // standard output is read to the end before WaitForExit, so the child cannot stall on
            // a full output pipe. The output is passed on as a level-3 message.
            Process process = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo(regasmPath, "/tlb /codebase \"" + file + "\"");
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            process.StartInfo = startInfo;
            process.Start();
            string message = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            SendMessage(MsgTyp.msgLevel2, string.Format("Assembly {0} mit {1} installiert.", file, regasmPath));
            SendMessage(MsgTyp.msgLevel3, string.Format("Meldung: {0}", message));
        }

        /// <summary>
        /// Installiert Service-Assemblies anhand InstallUtil.
        /// </summary>
        /// <param name="sender">Aufrufer</param>
        /// <param name="file">Datei die mit InstallUtil.exe registriert werden soll.</param>
        public static void OLServiceCopied(object sender, string file)
        {
            // Same pattern as OLRegisterCopied with installutil /install; Install attaches it for
            // both the olservice folder and the program-side service folder.
            Process process = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo(installUtilPath, "/install \"" + file + "\"");
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            process.StartInfo = startInfo;
            process.Start();
            string message = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            SendMessage(MsgTyp.msgLevel2, string.Format("Service {0} mit {1} installiert.", file, installUtilPath));
            SendMessage(MsgTyp.msgLevel3, string.Format("Meldung: {0}", message));
        }

        /// <summary>
        /// Installiert Konfigurationsdateien anhand Sagede.Shared.UpdateConfigTool.
        /// </summary>
        /// <param name="sender">Aufrufer</param>
        /// <param name="file">Kopierte Konfigurationsdatei.</param>
        public static void OLConfigUpdatesCopied(object sender, string file)
        {
            // Starts the update tool from the olPath Shared folder with versionKey as its only
            // argument; the copied file appears only in the message, and the tool runs once per
            // copied file.
            Process process = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo(GetOlPath(@"Shared\") + @"Sagede.Shared.UpdateConfigTool.exe", versionKey);
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            process.StartInfo = startInfo;
            process.Start();
            string message = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            SendMessage(MsgTyp.msgLevel2, string.Format("{0}", "Installation Addin via UpdateConfigTool"));
            SendMessage(MsgTyp.msgLevel2, string.Format("ConfigUpdate {0} mit {1} installiert.", file, GetOlPath(@"Shared\") + @"Sagede.Shared.UpdateConfigTool.exe " + versionKey));
            SendMessage(MsgTyp.msgLevel3, string.Format("{0}", message));
        }

        /// <summary>
        /// Importiert Metadaten anhand Sagede.Shared.RealTimeData.Metadata.Exchange.exe
        /// </summary>
        /// <param name="sender">Aufrufer</param>
        /// <param name="file">Metadaten-Datei die importiert werden soll.</param>
        public static void OLMetaDataCopied(object sender, string file)
        {
            Process process = new Process();
            // Imports the copied file through the metadata exchange tool in the olPath Shared
            // folder with /action=import; Install attaches it only on a server installation.
            ProcessStartInfo startInfo = new ProcessStartInfo(GetOlPath(@"Shared\") + @"Sagede.Shared.RealTimeData.Metadata.Exchange.exe", "/action=import /inputfile=\"" + file + "\"");
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            process.StartInfo = startInfo;
            process.Start();
            string message = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            SendMessage(MsgTyp.msgLevel2, string.Format("{0}", "Import Metadaten"));
            SendMessage(MsgTyp.msgLevel2, string.Format("Datei {0} in Metadaten importiert.", file));
            SendMessage(MsgTyp.msgLevel3, string.Format("{0}", message));
        }

        /// <summary>
        /// Registriert die mitgelieferte Dokumentation (HTM-Dateien) im Common Help.
        /// </summary>
        /// <param name="sender">Aufrufer</param>
        /// <param name="file">Dokumentations-Datei die registriert werden soll</param>
        public static void DokuCopied(object sender, string file)
        {
            // Hands productName and the copied destination path to DokuHelper.RegisterDoku;
            // DokuRemoved is the counterpart during uninstall.
            DokuHelper.RegisterDoku(productName, file);
            SendMessage(MsgTyp.msgLevel2, string.Format("Dokumentation {0} registriert.", file));
        }

        /// <summary>
        /// Löscht im Datatable gespeicherte Dateien.
        /// </summary>
        /// <param name="uninstallTable">Datatable mit den zu deinstallierenden Dateien.</param>
        private static void Remove(DataTable uninstallTable)
        {
            // A null table, as when the log has no such table, means there is nothing to remove.
            if(uninstallTable == null)
            {
                return;
            }
            foreach(DataRow datarow in uninstallTable.Rows)
            {
                string file = datarow["File"].ToString();
                // The event is raised before the file is deleted, so removal handlers such as
                // regasm /u and installutil /uninstall still find the assembly on disk.
                FileCopied(file);
                // A file that is already gone does not throw as long as its folder still exists.
                File.Delete(file);
                SendMessage(MsgTyp.msgLevel1, string.Format("File {0} gelöscht.", file));
            }
        }

        /// <summary>
        /// Deregistriert Assemblies anhand regasm.exe
        /// </summary>
        /// <param name="sender">Aufrufer</param>
        /// <param name="file">Datei die mit regasm.exe deregistriert werden soll.</param>
        public static void OLRegisterRemoved(object sender, string file)
        {
            // Counterpart of OLRegisterCopied: regasm /u unregisters the file that Remove is about
            // to delete.
            Process process = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo(regasmPath, "/u \"" + file + "\"");
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            process.StartInfo = startInfo;
            process.Start();
            string message = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            SendMessage(MsgTyp.msgLevel2, string.Format("Assembly {0} mit {1} deinstalliert.", file, regasmPath));
            SendMessage(MsgTyp.msgLevel3, string.Format("Meldung: {0}", message));
        }

        /// <summary>
        /// Deinstalliert Service-Assemblies anhand InstallUtil.
        /// </summary>
        /// <param name="sender">Aufrufer</param>
        /// <param name="file">Datei die mit InstallUtil.exe deinstalliert werden soll.</param>
        public static void OLServiceRemoved(object sender, string file)
        {
            // Runs installutil /uninstall on the service assembly; unInstall attaches it for both
            // service tables.
            Process process = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo(installUtilPath, "/uninstall \"" + file + "\"");
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            process.StartInfo = startInfo;
            process.Start();
            string message = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            SendMessage(MsgTyp.msgLevel2, string.Format("Service {0} mit {1} deinstalliert.", file, installUtilPath));
            SendMessage(MsgTyp.msgLevel3, string.Format("Meldung: {0}", message));
        }

        /// <summary>
        /// Löscht Metadaten anhand Sagede.Shared.RealTimeData.Metadata.Exchange.exe
        /// </summary>
        /// <param name="sender">Aufrufer</param>
        /// <param name="file">Metadaten-Datei die gelöscht werden soll.</param>
        public static void OLMetaDataRemoved(object sender, string file)
        {
            // Calls the metadata exchange tool with /action=delete for each logged metadata file.
            Process process = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo(GetOlPath(@"Shared\") + @"Sagede.Shared.RealTimeData.Metadata.Exchange.exe", "/action=delete /inputfile=\"" + file + "\"");
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            process.StartInfo = startInfo;
            process.Start();
            string message = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            SendMessage(MsgTyp.msgLevel2, string.Format("{0}", "Löschen Metadaten"));
            SendMessage(MsgTyp.msgLevel2, string.Format("Datei {0} aus Metadaten gelöscht.", file));
            SendMessage(MsgTyp.msgLevel3, string.Format("{0}", message));
        }

        /// <summary>
        /// De-Registriert die mitgelieferte Dokumentation (HTM-Dateien) im Common Help.
        /// </summary>
        /// <param name="sender">Aufrufer</param>
        /// <param name="file">Dokumentations-Datei die de-registriert werden soll</param>
        public static void DokuRemoved(object sender, string file)
        {
            // Receives the path recorded in the log, i.e. the same destination path that
            // DokuCopied registered.
            DokuHelper.UnregisterDoku(productName, file);
            SendMessage(MsgTyp.msgLevel2, string.Format("Dokumentation {0} deregistriert.", file));
        }

        /// <summary>
        /// Führt ausgehend von dieser Assemby die Installation durch.
        /// </summary>
        /// <param name="sendMessage">Nachrichtenmethode</param>
        /// <returns>Returnwert der Installation.</returns>
        public static bool Install(Action<MsgTyp, string> sendMessage)
        {
            // The callback and the server flag are set first because every helper and the metadata
            // step read these static fields.
            SendMessage = sendMessage;
            CheckServer();
            try
            {
                // The application server stays stopped for the whole operation; the outer finally
                // restarts it even after an exception or an early return false.
                ServiceHelper.StopAppServer(sendMessage);
                try
                {
                    // The running executable's version is compared with the one recorded by
                    // SetInstalled.
                    int vMajor = Assembly.GetExecutingAssembly().GetName().Version.Major;
                    int vMinor = Assembly.GetExecutingAssembly().GetName().Version.Minor;
                    int vBuild = Assembly.GetExecutingAssembly().GetName().Version.Build;
                    int vRevision = Assembly.GetExecutingAssembly().GetName().Version.Revision;
                    string srcExePath = Assembly.GetExecutingAssembly().Location;

                    // A fixed subfolder plus productName under Program Files, ending with a
                    // backslash.
                    installDestinationPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\garsavan.service\" + productName + @"\";
                    string dsPath = installDestinationPath + "InstallLog.xml";
                    string dstExePath = installDestinationPath + Path.GetFileName(srcExePath);

                    // regasm and installutil are taken from the directory of the CLR running this
                    // installer.
                    regasmPath = RuntimeEnvironment.GetRuntimeDirectory() + "regasm.exe";
                    installUtilPath = RuntimeEnvironment.GetRuntimeDirectory() + "installutil.exe";

                    string regVersionInstalled = null;
                    int majorInstalled = 0, minorInstalled = 0, buildInstalled = 0, revisionInstalled = 0;

                    if(IsInstalled(ref regVersionInstalled, ref majorInstalled, ref minorInstalled, ref buildInstalled, ref revisionInstalled))
                    {
                        if(majorInstalled > vMajor || (majorInstalled == vMajor && minorInstalled > vMinor) || (majorInstalled == vMajor && minorInstalled == vMinor && buildInstalled > vBuild) || (majorInstalled == vMajor && minorInstalled == vMinor && buildInstalled == vBuild && revisionInstalled > vRevision))
                        {
                            SendMessage(MsgTyp.msgLevel1, "Installation abgebrochen!");
                            SendMessage(MsgTyp.msgLevel2, string.Format("{3} ist bereits in der höheren Version {0}.{1}.{2} installiert.", majorInstalled, minorInstalled, buildInstalled, productName));
                            SendMessage(MsgTyp.msgLevel1, "Deinstallieren Sie erst die bereits installierte Version.");
                            return false;
                        }
                        // A modal Yes/No dialog; No returns false without changing anything, and
                        // the finally block still restarts the app server.
                        if(MessageBox.Show(string.Format("{3} ist bereits in der Version {0}.{1}.{2} installiert.\r\nSoll die Version aktualisiert werden?", majorInstalled, minorInstalled, buildInstalled, productName), "Sicherheitsfrage", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            SendMessage(MsgTyp.msgLevel1, "Installation vom Benutzer abgebrochen!");
                            SendMessage(MsgTyp.msgLevel2, string.Format("{3} ist bereits in der Version {0}.{1}.{2} installiert.", majorInstalled, minorInstalled, buildInstalled, productName));
                            return false;
                        }
                        // unInstall reads the previous InstallLog.xml, so it must run before the
                        // new DataSet replaces the static tables and before the subfolders are
                        // deleted; if the log is missing it throws and the catch below ends the
                        // install.
                        unInstall();
                        SendMessage(MsgTyp.msgLevel1, "\r\n");
                    }

                    // Table names become the element names in InstallLog.xml and are looked up by
                    // these names in unInstall.
                    ds = new DataSet();
                    dtOLShared = ds.Tables.Add("olshared");
                    dtOLShared.Columns.Add("File", typeof(string));
                    dtOLRegister = ds.Tables.Add("olregister");
                    dtOLRegister.Columns.Add("File", typeof(string));
                    dtOLService = ds.Tables.Add("olservice");
                    dtOLService.Columns.Add("File", typeof(string));
                    dtOLInstaller = ds.Tables.Add("olinstaller");
                    dtOLInstaller.Columns.Add("File", typeof(string));
                    dtOLAddin = ds.Tables.Add("oladdin");
                    dtOLAddin.Columns.Add("File", typeof(string));
                    dtProgram = ds.Tables.Add("program");
                    dtProgram.Columns.Add("File", typeof(string));
                    dtService = ds.Tables.Add("service");
                    dtService.Columns.Add("File", typeof(string));
                    dtMetaData = ds.Tables.Add("metadata");
                    dtMetaData.Columns.Add("File", typeof(string));
                    dtDoku = ds.Tables.Add("doku");
                    dtDoku.Columns.Add("File", typeof(string));
                    SendMessage(MsgTyp.msgLevel1, string.Format("{0} {1}", "Installationzeitpunkt: ", DateTime.Now));
                    FileStream fsOutput;

                    // Only subfolders are deleted, so files directly in the folder (executable,
                    // archive, InstallLog.xml) stay until overwritten, while extracted folders
                    // from an earlier run are cleared before extraction.
                    if (Directory.Exists(installDestinationPath))
                    {
                        foreach (string pathlevel in Directory.EnumerateDirectories(installDestinationPath))
                        {
                            Directory.Delete(pathlevel, true);
                        }
                    }
                    Directory.CreateDirectory(installDestinationPath);
                    // The executable copies itself here because the uninstall command registered
                    // by SetInstalled points to this copy.
                    File.Copy(srcExePath, dstExePath, true);
                    // The archive is written to disk and extracted in place, overwriting existing
                    // files; each Copy below reads one extracted subfolder and skips folders the
                    // archive does not contain.
                    Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(productName + ".Installer." + zipfile);
                    fsOutput = new FileStream(installDestinationPath + zipfile, FileMode.Create, FileAccess.Write);
                    s.CopyTo(fsOutput);
                    fsOutput.Flush();
                    fsOutput.Dispose();
                    s.Dispose();
                    SendMessage(MsgTyp.msgLevel1, string.Format("Ressource {0} nach {1} kopiert.", zipfile, installDestinationPath));
                    ZipFile zip = new ZipFile(installDestinationPath + zipfile);
                    zip.ExtractAll(installDestinationPath, ExtractExistingFileAction.OverwriteSilently);
                    zip.Dispose();
                    SendMessage(MsgTyp.msgLevel1, string.Format("Ressource {0} entpackt.", zipfile));

                    // The destination lambdas defer GetOlPath until a folder has files. Each
                    // handler is attached for exactly one Copy, so for example only olregister
                    // files go through regasm.
                    Copy(installDestinationPath + @"olshared\", () => { return GetOlPath(@"Shared\"); }, true, dtOLShared);
                    OnFileCopied += OLRegisterCopied;
                    Copy(installDestinationPath + @"olregister\", () => { return GetOlPath(@"Shared\"); }, true, dtOLRegister);
                    OnFileCopied -= OLRegisterCopied;
                    OnFileCopied += OLServiceCopied;
                    Copy(installDestinationPath + @"olservice\", () => { return GetOlPath(@"Shared\"); }, true, dtOLService);
                    OnFileCopied -= OLServiceCopied;
                    // overwrite false and no log table: existing files are kept and none of these
                    // files are deleted on uninstall.
                    Copy(installDestinationPath + @"olconfig\", () => { return GetOlPath(@"Shared\"); }, false, null);
                    Copy(installDestinationPath + @"olinstaller\", () => { return GetOlPath(@"Shared\garsavanInstaller\"); }, true, dtOLInstaller);
                    // The add-in files go to two folders and both sets of paths go into the same
                    // table, so uninstall deletes both copies.
                    Copy(installDestinationPath + @"oladdin\", () => { return GetOlPath(@"Addin\"); }, true, dtOLAddin);
                    Copy(installDestinationPath + @"oladdin\", () => { return GetOlPath(@"Addin\Work\"); }, true, dtOLAddin);
                    OnFileCopied += OLConfigUpdatesCopied;
                    // Config update files are not logged, so uninstall neither deletes them nor
                    // runs the tool again.
                    Copy(installDestinationPath + @"olconfigupdates\", () => { return GetOlPath(@"Shared\ConfigUpdates\"); }, true, null);
                    OnFileCopied -= OLConfigUpdatesCopied;

                    // Program-side folders are copied into the install folder itself, next to the
                    // extracted subfolders.
                    Copy(installDestinationPath + @"program\", () => { return GetPath(installDestinationPath); }, true, dtProgram);
                    OnFileCopied += OLServiceCopied;
                    Copy(installDestinationPath + @"service\", () => { return GetPath(installDestinationPath); }, true, dtService);
                    OnFileCopied -= OLServiceCopied;
                    Copy(installDestinationPath + @"config\", () => { return GetPath(installDestinationPath); }, false, null);

                    // The metadata table stays empty unless the app server service was found.
                    if (serverinstall)
                    {
                        OnFileCopied += OLMetaDataCopied;
                        Copy(installDestinationPath + @"metadata\", () => { return GetPath(installDestinationPath); }, true, dtMetaData);
                        OnFileCopied -= OLMetaDataCopied;
                    }

                    OnFileCopied += DokuCopied;
                    Copy(installDestinationPath + @"doku\", () => { return GetPath(installDestinationPath); }, true, dtDoku);
                    OnFileCopied -= DokuCopied;

                    // The log and the registry entry are written only after every Copy has
                    // succeeded; an earlier exception skips both.
                    ds.WriteXml(dsPath);
                    // The uninstall command is the copied executable plus UNINSTALL, the argument
                    // Program.Main checks for.
                    SetInstalled(dstExePath + " UNINSTALL", vMajor, vMinor, vBuild, vRevision);
                    LogHelper.CreateEventSource();
                    LogHelper.CreateEventSource("garsavan");
                    return true;
                }
                catch (Exception ex)
                {
                    // Any exception ends the install with false and its message at level 2; the
                    // finally block still runs.
                    SendMessage(MsgTyp.msgLevel1, "Fehler:");
                    SendMessage(MsgTyp.msgLevel2, ex.Message);
                    return false;
                }
            }
            finally
            {
                ServiceHelper.StartAppServer(sendMessage);
                SendMessage(MsgTyp.msgLevel1, "Installation beendet");
            }
        }

        /// <summary>
        /// Führt die Deinstallation der Produktes auf Basis der gespeicherten Datasets durch.
        /// </summary>
        /// <returns>Returnwert der Deinstallation.</returns>
        private static bool unInstall()
        {
            // Needs SendMessage, regasmPath and installUtilPath set by its callers, because the
            // removal handlers use them.
            SendMessage(MsgTyp.msgLevel1, string.Format("{0} {1}", "Deinstallationzeitpunkt: ", DateTime.Now));

            // Built exactly as in Install, so both find the same folder and InstallLog.xml.
            installDestinationPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\garsavan.service\" + productName + @"\";

            ds = new DataSet();
            string dsPath = installDestinationPath + "InstallLog.xml";
            // ReadXml throws when InstallLog.xml is missing; both callers catch it.
            ds.ReadXml(dsPath);
            // A table absent from the XML yields null here, which Remove treats as empty.
            dtOLShared = ds.Tables["olshared"];
            dtOLRegister = ds.Tables["olregister"];
            dtOLService = ds.Tables["olservice"];
            dtOLInstaller = ds.Tables["olinstaller"];
            dtOLAddin = ds.Tables["oladdin"];
            dtProgram = ds.Tables["program"];
            dtService = ds.Tables["service"];
            dtMetaData = ds.Tables["metadata"];
            dtDoku = ds.Tables["doku"];

            // Removal follows the installation order, each handler attached only around its table
            // so it fires just before that table's files are deleted.
            Remove(dtOLShared);
            OnFileCopied += OLRegisterRemoved;
            Remove(dtOLRegister);
            OnFileCopied -= OLRegisterRemoved;
            OnFileCopied += OLServiceRemoved;
            Remove(dtOLService);
            OnFileCopied -= OLServiceRemoved;
            Remove(dtOLInstaller);
            Remove(dtOLAddin);

            Remove(dtProgram);
            OnFileCopied += OLServiceRemoved;
            Remove(dtService);
            OnFileCopied -= OLServiceRemoved;

            // Attached regardless of serverinstall; after a client install this table has no rows
            // or is null.
            OnFileCopied += OLMetaDataRemoved;
            Remove(dtMetaData);
            OnFileCopied -= OLMetaDataRemoved;

            OnFileCopied += DokuRemoved;
            Remove(dtDoku);
            OnFileCopied -= DokuRemoved;

            // The registry entry is deleted last, so if removal throws earlier the entry remains
            // and IsInstalled still reports the product.
            ResetInstalled();
            return true;
        }

        /// <summary>
        /// Führt ausgehend von dieser Assemby die Deinstallation anhand Aufruf der Methode "unInstall" durch.
        /// </summary>
        /// <param name="sendMessage">Nachrichtenmethode</param>
        /// <returns>Returnwert der Deinstallation.</returns>
        public static bool UnInstall(Action<MsgTyp, string> sendMessage)
        {
            // Same frame as Install: callback and server flag set first, app server stopped here
            // and restarted in finally.
            SendMessage = sendMessage;
            CheckServer();
            try
            {
                ServiceHelper.StopAppServer(sendMessage);
                try
                {
                    string regVersionInstalled = null;
                    int majorInstalled = 0, minorInstalled = 0, buildInstalled = 0, revisionInstalled = 0;

                    // Without a registry entry nothing is removed and false is returned.
                    if (!IsInstalled(ref regVersionInstalled, ref majorInstalled, ref minorInstalled, ref buildInstalled, ref revisionInstalled))
                    {
                        SendMessage(MsgTyp.msgLevel1, productName + " ist bereits deinstalliert.");
                        return false;
                    }

                    // Set here because unInstall's handlers need them and Install has not run in
                    // this process.
                    regasmPath = RuntimeEnvironment.GetRuntimeDirectory() + "regasm.exe";
                    installUtilPath = RuntimeEnvironment.GetRuntimeDirectory() + "installutil.exe";

                    unInstall();
                    return true;
                }
                catch (Exception ex)
                {
                    SendMessage(MsgTyp.msgLevel1, "Fehler:");
                    SendMessage(MsgTyp.msgLevel2, ex.Message);
                    return false;
                }
            }
            finally
            {
                ServiceHelper.StartAppServer(sendMessage);
                SendMessage(MsgTyp.msgLevel1, "Deinstallation beendet");
            }
        }
    }
}
