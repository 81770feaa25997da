using System;
using System.Collections.Generic;
using SelsaRen.Common;
using System.Linq;

using SelsaRen.Backup.Shared;
using System.IO;
using System.Xml.Serialization;

namespace SelsaRen.Backup.UI.Upgrade
{
    /// <summary>
    /// Step 5 to 6: imports templates as policies, turns on agent pooling and resets the locally
    /// stored export options.
    /// </summary>
    class UpgradeCentralRepository_v6
    {
        public const int UPGRADE_VERSION = 6;

        private const string PASSPHRASE = "<templates-passphrase>";

        /// <summary>
        /// Upgrade the repository to version 6
        /// </summary>
        public void DoUpgrade()
        {
            //Templates.dat file was not used before 1.1 release.
            //From 1.1 release Templates.dat should be used and only data from it should be migrated.
            string templatesPath = Path.Combine(Directory.GetCurrentDirectory(), "Templates.dat");
            // Without the templates file no policies are imported; the pooling and settings steps
            // below still run.
            if (File.Exists(templatesPath))
            {
                List<BackupPolicy> oldPolicies = SelsaRen.Backup.UI.XController.Instance.GetPolicies();
                // New policy ids continue after the highest existing one; with no policies the
                // first imported template gets id 1.
                int id = 0;
                if (oldPolicies.Count != 0)
                {
                    id = oldPolicies.Max(p => p.Id);
                }

                List<byte[]> templatesAsByteArray = new List<byte[]>();
                try
                {
                    // An unreadable or undecryptable file is only logged; the list stays empty and
                    // the upgrade goes on.
                    using (StringReader stringReader = new StringReader(StringCipher.Decrypt(File.ReadAllBytes(templatesPath), PASSPHRASE)))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(List<byte[]>));
                        templatesAsByteArray = (List<byte[]>)serializer.Deserialize(stringReader);
                    }
                }
                catch (Exception ex)
                {
                    SelsaRen.Common.Logging.Logger.Warning("Cannot load templates.\r\n{0}", ex);
                }

                foreach (byte[] templateAsByteArray in templatesAsByteArray)
                {
                    id++;
                    CentralRepositoryDatabase.policy policy = new CentralRepositoryDatabase.policy();
                    policy.@object = templateAsByteArray;
                    BackupPolicy template = EncryptedSerializer<BackupPolicy>.FromEncryptedByteArray(policy.@object);
                    template.Id = id;
                    XController.Instance.AddOrUpdatePolicy(template);
                    
                }
            }

            //Enable connection pool for every agent to start using connection pool.
            foreach (KeyValuePair<SqlInstanceAddress, SqlConnectionInfo> pair in XController.Repository.GetAllAgents())
            {
                SqlConnectionInfo info = pair.Value;
                info.SqlParameters.Pooling = true;
                SelsaRen.Backup.UI.XController.Repository.AddOrUpdateAgent(info);
            }

            //From 1.1 release all export options are stored in CentralRepository, not in Settings.xml file.
            //Because of that the export options in Settings.xml are reset to their defaults.
            string agentSettingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SelsaRen", "SelsaRen Backup", "Settings.xml");
            // Export options are reset only when the settings file already exists.
            if (File.Exists(agentSettingsPath))
            {
                Settings.Default.SetExportOptionsDefaults();
                Settings.Save(false);
            }

            SelsaRen.Backup.UI.XController.Repository.SetVersion(UPGRADE_VERSION);
        }
    }
}
