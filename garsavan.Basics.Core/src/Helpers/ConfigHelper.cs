/*
 * Loads an XML configuration file, decrypted with 3DES when a key is given, into the static
 * dynamic Config object. Each child of /config becomes a ConfigSection that shares the root's
 * XmlDocument, file path and key, and its child elements become members parsed by
 * SerialObject.FromString. If no /config node can be read, an existing file is logged and backed
 * up, and nothing else is loaded. With a key, Default.Serial and Default.Machine are regenerated
 * whenever the stored machine name differs from the current one.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using garsavan.Basics.Core.Data;
using garsavan.Basics.Core.Wrappers.Encryption;
using Microsoft.Win32;
using garsavan.Logging;

namespace garsavan.Basics.Core.Helpers
{
    public static class ConfigHelper
    {
        public static dynamic Config;

        public static void Init(string configFile, string key)
        {
            Config = new ConfigObject();
            Config.__configFile = configFile;
            Config.__key = key;
            Config.__xmlDoc = new XmlDocument();

            var exists = File.Exists(configFile);
            var tries = 0;
            // Runs only when the file exists and allows up to ten attempts; tries++ is compared
            // before it increments, so the values 0 to 9 pass. A failed open, decrypt or parse
            // waits 100 ms before the next attempt, while a document that loads without a /config
            // root is retried at once.
            while (tries++ < 10 & exists)
            {
                try
                {
                    var fStream = new FileStream(configFile, FileMode.Open);
                    var memStream = new MemoryStream();
                    fStream.CopyTo(memStream);
                    fStream.Close();
                    fStream.Dispose();

                    memStream.Seek(0, SeekOrigin.Begin);
                    // A null key means the file is read as plain XML.
                    if (key != null)
                    {
                        var buffer = memStream.ToArray();
                        memStream.Dispose();
                        var encrypt = new Crypt3Des(String.Format("KEY_PREFIX{0}KEY_SUFFIX", key), "SALT_PLACEHOLDER");
                        var decrypted = encrypt.DecryptData(buffer);
                        memStream = new MemoryStream();
                        memStream.Write(decrypted, 0, decrypted.Length);
                        memStream.Seek(0, SeekOrigin.Begin);
                    }
                    Config.__xmlDoc.Load(memStream);
                    memStream.Dispose();
                    if (Config.__xmlDoc.SelectSingleNode("/config") != null)
                        break;
                }
                catch
                {
                    System.Threading.Thread.Sleep(100);
                }
            }

            // If every attempt failed, __xmlDoc has no /config node and configNode is null.
            XmlNode configNode = Config.__xmlDoc.SelectSingleNode("/config");
            if (configNode == null)
            {
                if (exists)
                {
                    var msg = "Die existierende Konfigurationsdatei " + configFile +
                              " konnte nicht geöffnet werden oder ist korrupt";
                    Log.Error(msg);
                    LogHelper.WriteAppError(msg);

                    //Kopie mit UID erstellen
                    var backName = configFile + "." + Guid.NewGuid() + ".bak";
                    // A failed backup copy is silently ignored.
                    try
                    {
                        File.Copy(configFile, backName);
                        msg = "Die Konfiguration wurde nach " + backName + " kopiert";
                        Log.Info(msg);
                        LogHelper.WriteAppInformation(msg);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // A missing file leaves Config without loaded sections; with a key, it still
                    // receives a fresh Serial and the current machine name.
                    if (key != null)
                    {
                        Config.Default.Serial = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
                        Config.Default.Machine = Environment.MachineName;
                    }
                }
                return;
            }

            foreach (XmlNode sectionNode in configNode.ChildNodes)
            {
                dynamic section = new ConfigSection();
                section.__SectionName = sectionNode.Name;
                section.__xmlDoc = Config.__xmlDoc;
                section.__configFile = Config.__configFile;
                section.__key = Config.__key;
                Config.SetMember(sectionNode.Name, section);

                foreach (XmlNode element in sectionNode.ChildNodes)
                {
                    // An element with no child node is stored as null, and otherwise the value of
                    // its first child is parsed.
                    section.SetMember(element.Name, element.FirstChild != null ? SerialObject.FromString(element.FirstChild.Value) : null);
                }
            }

            // A machine name that does not match the current one, for example from a file copied
            // from another computer, triggers a new Serial.
            if (key != null && Convert.ToString(Config.Default.Machine) != Environment.MachineName)
            {
                Config.Default.Serial = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
                Config.Default.Machine = Environment.MachineName;
            }
        }
    }
}
