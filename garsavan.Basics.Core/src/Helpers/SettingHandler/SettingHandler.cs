/*
 * Keeps an object of type T in sync with an XML settings file through the SerializeToFile and
 * DeserializeFromFile extensions. The constructor writes a fresh T when the file is missing or
 * empty, loads it, and writes the loaded object straight back. Save and Reload then write or
 * re-read the same file. Failures are logged and added to Errors instead of being thrown, so
 * callers check the bool results or Errors.
 */
using garsavan.Basics.Core.CoreExtensions.XmlExtensions;
using garsavan.Logging;
using System;
using System.Collections.Generic;
using System.IO;

namespace garsavan.Basics.Core.Helpers.SettingHandler
{
    public class SettingHandler<T> where T : new()
    {

        #region PrivateProps

        private readonly FileInfo _path;

        #endregion

        #region PublicProps
        public T LoadedSettings { get; set; }

        /// <summary>
        /// Collects every exception caught by the constructor, Save and Reload; it is never
        /// cleared.
        /// </summary>
        public readonly List<Exception> Errors;
        #endregion

        #region CTOR

        public SettingHandler(FileInfo path)
        {
            Errors = new List<Exception>();
            try
            {
                Log.Verbose("SettingHandler Initialize.");
                _path = path;
                // The || short-circuits, so Length, which would throw for a missing file, is read
                // only when the file exists.
                if (!File.Exists(path.FullName) || path.Length == 0)
                {
                    Log.Verbose("SettingHandler: Setting Datei existiert noch nicht. Initialisiere.");
                    new T().SerializeToFile(path.FullName);
                }

                Log.Verbose("SettingHandler: Setting Datei wird geladen.");
                LoadedSettings = new T().DeserializeFromFile(path.FullName);

                Log.Verbose("SettingHandler: Setting Datei wird serialisiert.");
                // Writes the just-loaded object back, so the file holds whatever the serializer
                // now produces from it.
                LoadedSettings.SerializeToFile(path.FullName);
            }
            catch (Exception e)
            {
                // After a failure here LoadedSettings may not have been set, so later Save calls
                // can fail and add further errors.
                Log.Error("SettingHandler: Fehler im SettingHandler.Fehler wurde in ErrorCollection eingefügt", e);
                Errors.Add(e);
            }
        }

        #endregion

        public bool Save()
        {
            try
            {
                Log.Verbose("SettingHandler: Speichere Settings. Serialisierung.");
                LoadedSettings.SerializeToFile(_path.FullName);
                return true;
            }
            catch (Exception e)
            {
                Log.Error("SettingHandler: Fehler im SettingHandler.Save. Fehler wurde in ErrorCollection eingefügt", e);
                Errors.Add(e);
                return false;
            }
        }

        public bool Reload()
        {
            try
            {
                Log.Verbose("SettingHandler: Lade Settings. Deserialisierung.");
                // A null result from deserialization replaces LoadedSettings and returns false;
                // exceptions are logged, added to Errors and also return false.
                LoadedSettings = new T().DeserializeFromFile(_path.FullName);
                if (LoadedSettings != null)
                {
                    Log.Verbose("SettingHandler: Laden der Settings erfolgreich.");
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                Log.Error("SettingHandler: Fehler im SettingHandler.Reload wurde in ErrorCollection eingefügt", e);
                Errors.Add(e);
                return false;
            }
        }
    }
}
