/*
 * Finds installer classes in the garsavan.*.dll files beside this assembly, merges their menu,
 * class menu, menu button, common method and DCM entries into this instance's inherited lists,
 * then writes everything out through InstallToXml and InstallToAppDb and reloads the DCM
 * dispatcher. Each DLL is first inspected in a throwaway AppDomain and only loaded for real when
 * it holds a direct subclass of AppInstallerBase; if that inspection throws, the DLL is loaded for
 * real at once. Execute must register the reflection-only resolver before scanning, and all
 * merging must finish before the XML and database steps read the lists.
 */
using garsavan.Basics.Sage.Install.AppDb;
using garsavan.Basics.Sage.Install.ClassMenu;
using garsavan.Basics.Sage.Install.CommonMethod;
using garsavan.Basics.Sage.Install.Dcm;
using garsavan.Basics.Sage.Install.Menu;
using garsavan.Basics.Sage.Install.MenuButtons;
using garsavan.Basics.Sage.Install.Xml;
using garsavan.Logging;
using Sagede.OfficeLine.Engine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace garsavan.Basics.Sage.Install
{
    /// <summary>
    /// Class AppInstaller
    /// </summary>
    /// <seealso cref="AppInstallerBase" />
    public class AppInstaller : AppInstallerBase
    {
        /// <summary>
        /// Executes the specified mandant.
        /// </summary>
        /// <param name="mandant">The mandant.</param>
        public void Execute(Mandant mandant, bool onlyDcm = false)
        {
            Log.Verbose($"AppInstaller Execute Beginn");

            var m_dirThisAssembly = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // If the assembly's directory cannot be determined, nothing is installed and the
            // method returns silently.
            if (string.IsNullOrEmpty(m_dirThisAssembly))
            {
                return;
            }

            var dir = new DirectoryInfo(m_dirThisAssembly);

            Log.Verbose($"AppInstaller PrepareReflectionOnlyLoad");
            // The resolver must be in place before any reflection-only load, so that dependencies
            // of the scanned DLLs can be found in the same directory.
            PrepareReflectionOnlyLoad(dir);

            // Only the top-level directory is searched; this assembly's own DLL also matches the
            // pattern and is skipped in ProcessGarsavanFiles.
            var dllPaths = Directory.GetFiles(dir.FullName, "garsavan.*.dll");

            foreach (var dllPath in dllPaths)
            {
                Log.Verbose($"ProcessGarsavanFiles {dllPath}");
                ProcessGarsavanFiles(new FileInfo(dllPath));
            }

            Log.Verbose($"AppInstaller InstallToXml");
            InstallToXml.Execute(mandant, this, dir.FullName);

            Log.Verbose($"AppInstaller InstallToAppDb");
            // onlyDcm is passed through unchanged to InstallToAppDb.
            InstallToAppDb.Execute(mandant, dir.FullName, onlyDcm);

            // The reload comes last so the dispatcher picks up the DCM entries that were just
            // written.
            Sagede.OfficeLine.Shared.Customizing.DcmDispatcher.Instance.Reload();
        }

        /// <summary>
        /// Verarbeitet alle Dlls im GarsaVan für die Installation
        /// </summary>
        /// <param name="file">File Info</param>
        private void ProcessGarsavanFiles(FileInfo file)
        {
            try
            {
                if (file.FullName.Contains(Path.GetFileName(Assembly.GetExecutingAssembly().Location)))
                {
                    // eigene Assembly nicht einlesen
                    return;
                }

                // Inspection comes first so DLLs without an installer class are never loaded into
                // the running domain.
                ProcessInternalReflectionOnly(file);
            }
            catch (Exception ex)
            {
                Log.Info($"Fehler beim Initialisieren des CustomAppInstallers in Execute. Die Datei {file.FullName} konnte nicht im ReflectionOnlyLoad Context geladen werden.", ex);

                try
                {
                    // The fallback skips inspection entirely; if it also fails, the error is
                    // logged and Execute goes on with the next file.
                    ProcessInternalRealLoad(file);
                }
                catch (Exception ex2)
                {
                    Log.Error($"Fehler beim Initialisieren des CustomAppInstallers in Execute. Die Datei {file.FullName} konnte weder im ReflectionOnlyLoad noch im Normalen AssemblyLoad Context geladen werden.", ex2);
                }
            }
        }

        private void ProcessInternalReflectionOnly(FileInfo file)
        {
            var fileBytes = File.ReadAllBytes(file.FullName);
            // A separate domain lets the inspected assembly be dropped again through
            // AppDomain.Unload; an assembly cannot be unloaded from the current domain.
            var appDomainReflectionOnly = AppDomain.CreateDomain("ReflectionOnlyDomain");

            try
            {
                var reflectionOnlyLoader = (Helpers.ReflectionOnlyLoader)appDomainReflectionOnly.CreateInstanceAndUnwrap(typeof(Helpers.ReflectionOnlyLoader).Assembly.FullName, typeof(Helpers.ReflectionOnlyLoader).FullName);
                var garsavanDll = reflectionOnlyLoader.LoadAssembly(fileBytes);
                // Types are compared by AssemblyQualifiedName because reflection-only types are
                // not equal to their runtime Type objects. Only a direct base type counts, so a
                // class deriving from a subclass of AppInstallerBase is not detected.
                var isInherit = garsavanDll.GetTypes().Where(x => x.BaseType != null).Any(x => x.BaseType.AssemblyQualifiedName == Type.ReflectionOnlyGetType(typeof(AppInstallerBase).AssemblyQualifiedName, false, false).AssemblyQualifiedName);

                if (isInherit)
                {
                    // The real load happens in the current domain, not in the inspection domain.
                    ProcessInternalRealLoad(file);
                }
            }
            finally
            {
                // The finally unloads the inspection domain even when loading or type scanning
                // throws.
                AppDomain.Unload(appDomainReflectionOnly);
            }
        }

        private void ProcessInternalRealLoad(FileInfo file)
        {
            var garsavanDll2 = Assembly.LoadFrom(file.FullName);
            var types = garsavanDll2.GetTypes();

            foreach (var item in types)
            {
                // As in the inspection, only direct subclasses are taken. Activator.CreateInstance
                // needs a public parameterless constructor.
                if (item.BaseType != null && item.BaseType == typeof(AppInstallerBase))
                {
                    var loader = Activator.CreateInstance(item);
                    var installer = (AppInstallerBase)loader;
                    // Init fills the installer's lists; it must run before their contents are
                    // appended to this instance.
                    installer.Init();

                    this.Menu.AddRange(installer.Menu);
                    this.ClassMenu.AddRange(installer.ClassMenu);
                    this.MenuButtons.AddRange(installer.MenuButtons);
                    this.CommonMethod.AddRange(installer.CommonMethod);
                    this.Dcm.AddRange(installer.Dcm);
                }
            }
        }

        private void PrepareReflectionOnlyLoad(DirectoryInfo path)
        {
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += (s, e) =>
            {
                // When we ask to reflect check if we already reflect the assembly
                // If yes just return the assembly
                var foundAssamply = AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies().FirstOrDefault(x => x.GetName().FullName == e.Name);
                // Assemblies already reflection-loaded are returned directly.
                if (foundAssamply != null)
                {
                    return foundAssamply;
                }
                else
                {       
                    // If it doesn't exist in the range of ralection assamplys
                    // Read the full file to a byte and load the assembly with reflection
                    var ass = new AssemblyName(e.Name);
                    // Example: a request for "Foo, Version=…" looks for Foo.dll in the install
                    // directory.
                    var fileInMemberPath = Path.Combine(path.FullName, ass.Name + ".dll");

                    // in some cases the name of the dll don't match exact
                    // than try to find the file automatically
                    if (File.Exists(fileInMemberPath))
                    {
                        var fileBytes = File.ReadAllBytes(fileInMemberPath);
                        return Assembly.ReflectionOnlyLoad(fileBytes);
                    }
                    else
                    {
                        // If the exact path is missing, the directory is scanned for a
                        // case-insensitive file name match.
                        var fileInfo = path.EnumerateFiles().FirstOrDefault(x => x.Name.ToLower() == ass.Name.ToLower() + ".dll");
                        if (fileInfo != null && fileInfo.Exists)
                        {
                            var fileBytes = File.ReadAllBytes(fileInfo.FullName);
                            return Assembly.ReflectionOnlyLoad(fileBytes);
                        }
                        else
                        {
                            // As a last resort, the assembly is loaded by its full display name.
                            return Assembly.ReflectionOnlyLoad(e.Name);
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Initializes this instance
        /// </summary>
        public override void Init()
        {
        }
    }
}
