/*
 * Reads, writes and deletes string values under one registry path in the current user hive. The
 * constructor joins the given node names into the path; every access opens a key through
 * GetRegistryKey, read-only for reads and created or opened writable for writes, and closes it in
 * a finally block. Read lets exceptions propagate, while TryRead, TryReadAll and TryWrite turn
 * failures into a default value, a partial dictionary or false. ClearAll deletes the last node of
 * the path with its whole subtree.
 */
using garsavan.Logging;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;

namespace garsavan.Basics.Core.Helpers.Registry
{
    public class RegistryHelper
    {

        #region PrivateProps

        private readonly RegistryLocation _location;
        private readonly string _basePath;

        #endregion

        #region CTOR

        /// <summary>
        /// Example: baseNodes "Software", "MyApp" give the path Software\MyApp.
        /// </summary>
        public RegistryHelper(RegistryLocation location, params string[] baseNodes)
        {
            _location = location;
            _basePath = string.Join("\\", baseNodes);
        }
        /// <summary>
        /// Splits the path into parent and last node, e.g. Software\MyApp\Sub opens Software\MyApp
        /// writable and deletes Sub with everything below it. It always works in the current user
        /// hive, does nothing for a single-node path or a missing parent, and lets exceptions from
        /// the delete propagate after closing the key.
        /// </summary>
        public void ClearAll()
        {
            RegistryKey key = null;
            try
            {
                Log.Verbose("Beginn RegistryHelper.ClearAll");

                string[] parts = _basePath.Split('\\');
                if (parts.Length <= 1)
                    return; // nichts löschen, wenn Pfad wirklich nur ein Knoten ist (z.B. "Software")

                string parentPath = string.Join("\\", parts.Take(parts.Length - 1));
                string nodeToDelete = parts.Last();

                key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(parentPath, true);
                if (key == null)
                    return;

                key.DeleteSubKeyTree(nodeToDelete);
            }
            finally
            {
                try
                {
                    key?.Close();
                    Log.Verbose("RegistryHelper.ClearAll abgeschlossen");
                }
                catch (Exception e)
                {
                    Log.Error("Fehler in RegistryHelper.ClearAll", e);
                }
            }
        }




        #endregion

        #region PublicStuff

        /// <summary>
        /// Any exception, including the one raised when the key is missing and OpenSubKey gives
        /// null, reaches the caller after the key is closed.
        /// </summary>
        public string Read(string keyName, string defaultValue = "")
        {
            RegistryKey registryKey = null;
            try
            {
                Log.Verbose("Beginn RegistryHelper.Read");
                registryKey = GetRegistryKey(true);

                // A missing value yields defaultValue, and a value that is not a string, such as a
                // DWORD, fails the as-cast and also yields defaultValue.
                var value = registryKey.GetValue(keyName, defaultValue) as string ?? defaultValue;
                Log.Verbose(value);

                return value;
            }
            finally
            {
                try
                {
                    registryKey?.Close();
                    Log.Verbose("RegistryHelper.Read abgeschlossen");
                }
                catch (Exception e)
                {
                    Log.Error("Fehler in RegistryHelper.Read", e);
                }
            }
        }

        /// <summary>
        /// Same lookup as Read, but any failure, including a missing key, returns defaultValue
        /// instead of throwing.
        /// </summary>
        public string TryRead(string keyName, string defaultValue = "")
        {
            RegistryKey registryKey = null;
            try
            {
                Log.Verbose("Beginn RegistryHelper.TryRead");
                registryKey = GetRegistryKey(true);

                var value = registryKey.GetValue(keyName, defaultValue) as string ?? defaultValue;
                Log.Verbose(value);

                return value;
            }
            catch
            {
                return defaultValue;
            }
            finally
            {
                try
                {
                    registryKey?.Close();
                    Log.Verbose("RegistryHelper.TryRead abgeschlossen");
                }
                catch (Exception e)
                {
                    Log.Error("Fehler in RegistryHelper.TryRead", e);
                }
            }
        }

        /// <summary>
        /// Collects every value under the key by name; non-string values are stored as null. Keys
        /// compare case-insensitively, as registry value names do. Any failure is swallowed and
        /// returns whatever was gathered so far, which is empty if the key could not be opened.
        /// </summary>
        public Dictionary<string, string> TryReadAll()
        {
            var settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            RegistryKey registryKey = null;
            try
            {
                Log.Verbose("Beginn RegistryHelper.TryRead");
                registryKey = GetRegistryKey(true);


                foreach (string name in registryKey.GetValueNames())
                {
                    var value = registryKey.GetValue(name) as string;

                    Log.Verbose(value);

                    if (settings.ContainsKey(name))
                    {
                        settings[name] = value;
                    }
                    else
                    {
                        settings.Add(name, value);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                try
                {
                    registryKey?.Close();
                    Log.Verbose("RegistryHelper.TryReadAll abgeschlossen");
                }
                catch (Exception e)
                {
                    Log.Error("Fehler in RegistryHelper.TryReadAll", e);
                }
            }
            return settings;
        }

        /// <summary>
        /// Errors are logged, not thrown, so the caller cannot tell whether the value was written.
        /// </summary>
        public void Write(string keyName, string value)
        {
            RegistryKey registryKey = null;
            try
            {
                Log.Verbose("Beginn RegistryHelper.Write");

                registryKey = GetRegistryKey(false);
                registryKey.SetValue(keyName, value);
            }
            catch (Exception e)
            {
                Log.Error("Fehler in RegistryHelper.Write", e);
            }
            finally
            {
                Log.Verbose("RegistryHelper.TryReadAll abgeschlossen");
                registryKey?.Close();
            }
        }


        /// <summary>
        /// Returns false when opening or writing fails, when no key was obtained, or when closing
        /// the key throws; true only when all steps succeeded.
        /// </summary>
        public bool TryWrite(string keyName, string value)
        {
            bool result;
            RegistryKey registryKey = null;
            try
            {
                Log.Verbose("Beginn RegistryHelper.TryWrite");

                registryKey = GetRegistryKey(false);
                registryKey.SetValue(keyName, value);
                result = true;
            }
            catch
            {
                result = false;
            }
            finally
            {
                try
                {
                    Log.Verbose("RegistryHelper.TryReadAll abgeschlossen");
                    if (registryKey == null)
                        result = false;
                    else
                        registryKey.Close();
                }
                catch (Exception e)
                {
                    Log.Error("Fehler in RegistryHelper.TryWrite", e);
                    result = false;
                }
            }
            return result;
        }
        #endregion

        #region Helper
        /// <summary>
        /// For writing, CreateSubKey creates any missing nodes of the path and returns a writable
        /// key; for reading, OpenSubKey opens it read-only and gives null if the path does not
        /// exist. Any location other than CurrentUser is logged and rejected with
        /// ArgumentOutOfRangeException.
        /// </summary>
        RegistryKey GetRegistryKey(bool keyForReading)
        {
            switch (_location)
            {
                case RegistryLocation.CurrentUser:
                    if (!keyForReading)
                        return Microsoft.Win32.Registry.CurrentUser.CreateSubKey(_basePath);
                    return Microsoft.Win32.Registry.CurrentUser.OpenSubKey(_basePath);
                default:
                    var argumentOutOfRangeException = new ArgumentOutOfRangeException();
                    Log.Error("Fehler in RegistryHelper.GetRegistryKey", argumentOutOfRangeException);
                    throw argumentOutOfRangeException;
            }
        }
        #endregion

        #region Subtypen
        public enum RegistryLocation
        {
            CurrentUser
        }

        #endregion
    }
}
