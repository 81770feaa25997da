/*
 * Keeps plugin definitions grouped under a key and runs them on demand. Definitions come from a
 * file, keyed by each entry's ContextName, or from a DataBasePluginStore, keyed by the
 * definition's Name. RegisterPluginCall adds each one unless an identical definition is already
 * under that key. Call takes the enabled definitions for a key in ascending Priority, loads each
 * one's assembly from the application directory, creates the named type and passes it the context.
 * A failure in one plugin is logged and does not stop the others.
 */
using garsavan.Basics.Core.CoreExtensions.XmlExtensions;
using garsavan.Basics.Core.Helpers.FileSystem;
using garsavan.Logging;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;

namespace garsavan.Basics.Core.Modules.PluginSystem
{
    public class GarsavanPluginManager
    {
        /// <summary>
        /// Each key maps to its definitions in registration order; Call sorts them with a stable
        /// sort, so this order only decides between equal priorities.
        /// </summary>
        private Dictionary<string, List<PluginDefinition>> _pluginDictionary = new Dictionary<string, List<PluginDefinition>>();

        /// <summary>
        /// Duplicates are judged by GetUniqueIdentifier, which ignores IsEnabled, so a later copy
        /// differing only in that flag is dropped and the first one's flag wins.
        /// </summary>
        public void RegisterPluginCall(string definitionkey, PluginDefinition def)
        {
            Log.Verbose("GarsavanPluginManager.RegisterPluginCall Beginn");
            if (_pluginDictionary.ContainsKey(definitionkey))
            {
                if (_pluginDictionary[definitionkey].All(x => x.GetUniqueIdentifier() != def.GetUniqueIdentifier()))
                {
                    _pluginDictionary[definitionkey].Add(def);
                    Log.Verbose("GarsavanPluginManager.RegisterPluginCall Definition wurde registriert");
                }
            }
            else
            {
                _pluginDictionary.Add(definitionkey, new List<PluginDefinition> { def });
                Log.Verbose("GarsavanPluginManager.RegisterPluginCall Definition wurde registriert");
            }
        }

        /// <summary>
        /// Removes every match under the key; an unknown key or definition is ignored, and the key
        /// stays even if its list becomes empty.
        /// </summary>
        public void DeregisterPluginCall(string definitionkey, PluginDefinition def)
        {
            Log.Verbose("GarsavanPluginManager.DeregisterPluginCall Beginn");
            if (_pluginDictionary.ContainsKey(definitionkey) &&
                _pluginDictionary[definitionkey].Any(x => x.GetUniqueIdentifier() == def.GetUniqueIdentifier()))
            {
                _pluginDictionary[definitionkey].RemoveAll(x => x.GetUniqueIdentifier() == def.GetUniqueIdentifier());
                Log.Verbose("GarsavanPluginManager.RegisterPluginCall Definition wurde deregistriert");
            }
        }

        /// <summary>
        /// A missing file or a deserialization error is logged instead of thrown.
        /// </summary>
        public void LoadDefinitionsFromFile(ManagedFile file)
        {
            try
            {
                Log.Verbose("GarsavanPluginManager.LoadDefinitionsFromFile Beginn");
                if (file.FileInfo.Exists)
                {
                    var list = new List<DefinitionsFileContainer>().DeserializeFromFile<List<DefinitionsFileContainer>>(file.FileInfo.FullName);
                    Log.Verbose($"GarsavanPluginManager.LoadDefinitionsFromFile Datalist geladen mit {list.Count} einträgen");
                    list.ForEach(x => RegisterPluginCall(x.ContextName, x.Definition));
                }
                else
                {
                    Log.Error("GarsavanPluginManager.LoadDefinitionsFromFile Die Datei " + file.FileInfo.FullName + " existiert nicht!");
                }
            }
            catch (Exception ex)
            {
                Log.Error("GarsavanPluginManager.LoadDefinitionsFromFile Fehler beim Laden aus Datei", ex);
            }
        }

        public void LoadDefinitionsFromDataBaseStore(DataBasePluginStore store, SqlConnection conn)
        {
            Log.Verbose("GarsavanPluginManager.LoadDefinitionsFromDataBaseStore Beginn");
            var res = store.GetPluginDefinitionsFromStore(conn);
            Log.Verbose($"GarsavanPluginManager.LoadDefinitionsFromDataBaseStore Laden abgeschlossen. Es wurden {res.Count} Defintionen geladen. Registriere.");
            // Database definitions register under their own Name, so Call must be given that name
            // as the key.
            res.ForEach(x => RegisterPluginCall(x.Name, x));
            Log.Verbose("GarsavanPluginManager.LoadDefinitionsFromDataBaseStore Plugin Registrierung abgeschlossen");
        }

        /// <summary>
        /// An unknown key does nothing. Example: enabled priorities 5, 1 and 3 run in the order 1,
        /// 3, 5, each finishing before the next starts.
        /// </summary>
        public void Call(string definitionkey, IPluginContext context, string contextname = "")
        {
            Log.Verbose("GarsavanPluginManager.Call. Neuer Plugincall über Definitionkey " + definitionkey + " und ContextName " + contextname);
            if (_pluginDictionary.ContainsKey(definitionkey))
            {
                List<PluginDefinition> tmp = _pluginDictionary[definitionkey];
                tmp.Where(x => x.IsEnabled)
                    .OrderBy(x => x.Priority)
                    .ToList()
                    .ForEach(x => {
                        // A blank contextname is replaced by the key at the first plugin and keeps
                        // that value for the rest.
                        if (string.IsNullOrWhiteSpace(contextname))
                        {
                            contextname = definitionkey;
                        }
                        Log.Verbose("GarsavanPluginManager.Call. Gültige, aktive Pluginregistrierung für " + definitionkey + " und ContextName " + contextname
                        + " vorhanden. Lade Assemblyzuweisung");
                        try
                        {
                            // Prefers the entry assembly's directory and falls back to this
                            // library's assembly when no entry assembly location is available.
                            var startDir = Assembly.GetEntryAssembly()?.Location ?? "";
                            if (string.IsNullOrEmpty(startDir))
                            {
                                startDir = Assembly.GetExecutingAssembly()?.Location ?? "";
                            }
                            if (string.IsNullOrEmpty(startDir))
                            {
                                Log.Warning("GarsavanPluginManager.Call. Ungültige AssemblyLocation");
                                // This return leaves only the current lambda, so the loop moves on
                                // to the next definition.
                                return;
                            }
                            var dirinfo = new FileInfo(startDir).Directory;
                            if (dirinfo == null)
                            {
                                Log.Warning("GarsavanPluginManager.Call. Ungültiges AssemblyLocation-Directory");
                                return;
                            }
                            // Path.Combine returns AssemblyIdentifier unchanged if it is an
                            // absolute path; otherwise it is resolved against that directory.
                            var path = Path.Combine(dirinfo.FullName, x.AssemblyIdentifier);
                            var assembly = Assembly.LoadFrom(path);
                            // Matches on the simple type name, not the namespace-qualified one.
                            // The first match that implements IGarsavanPluginBase is used, so a
                            // type of the same name without the interface is skipped.
                            var type = assembly.GetTypes().Where(z => z.Name == x.TypeName).FirstOrDefault(t => t.GetInterfaces().Any(i => i == typeof(IGarsavanPluginBase)));
                            if (type != null)
                            {
                                // Needs a public parameterless constructor; a new instance is
                                // created for every call.
                                var entryType = Activator.CreateInstance(type);
                                Log.Verbose("GarsavanPluginManager.Call. Plugincall-aufruf erfolgreich Validiert. Calle Pluginassembly " + path + " an "
                                    + type.FullName + " mit Context " + contextname);
                                ((IGarsavanPluginBase)entryType).Entry(context, contextname);
                                entryType = null;
                            }
                            else
                            {
                                Log.Warning("GarsavanPluginManager.Call. Es wurde kein Gültiges IisalesPluginBase Interface an der Zielmethode gefunden! "
                                    + "Plugincall wird abgebrochen");
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error("GarsavanPluginManager.Call Fehler in Plugincall", ex);
                        }
                    });
            }
        }

    }
}
