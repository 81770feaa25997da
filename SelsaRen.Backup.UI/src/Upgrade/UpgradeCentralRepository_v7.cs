/*
 * Brings the repository to version 7 by clearing the predefined mark on policies that match no
 * template in the encrypted Templates.dat file in the current directory. If that file is missing,
 * no policy is touched and only the version is stored.
 */
using SelsaRen.Backup.CentralRepositoryDatabase;
using System.Collections.Generic;
using SelsaRen.Common;
using System.IO;
using System.Xml.Serialization;
using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Upgrade
{
    class UpgradeCentralRepository_v7
    {
        public const int UPGRADE_VERSION = 7;

        private const string PASSPHRASE = "<templates-passphrase>";

        public void DoUpgrade()
        {
            List<BackupPolicy> existingPolicies = XController.Instance.GetPolicies();
            string path = Path.Combine(Directory.GetCurrentDirectory(), "Templates.dat");
            if (File.Exists(path))
            {
                //Templates.dat file is not used from version 7
                //Predefined policies that are not among its templates are no longer marked as predefined
                List<byte[]> templatesAsByteArray = new List<byte[]>();
                // If the file cannot be decrypted or deserialized, the warning is logged and the
                // list stays empty. Every predefined policy then fails the match below and loses
                // its mark.
                try
                {
                    using (StringReader stringReader = new StringReader(StringCipher.Decrypt(File.ReadAllBytes(path), PASSPHRASE)))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(List<byte[]>));
                        templatesAsByteArray = (List<byte[]>)serializer.Deserialize(stringReader);
                    }
                }
                catch (System.Exception ex)
                {
                    SelsaRen.Common.Logging.Logger.Warning("Cannot load templates.\r\n{0}", ex);
                }

                foreach (var existingPolicy in existingPolicies)
                {
                    if (!existingPolicy.Predefined)
                    {
                        existingPolicy.Predefined = false;
                        XController.Instance.AddOrUpdatePolicy(existingPolicy);
                    }
                    else
                    {
                        // A predefined policy keeps its mark only when some template has the same
                        // name and description.
                        bool isAmongPredefinedTemplates = FindIndex(templatesAsByteArray, existingPolicy) >= 0;
                        if (!isAmongPredefinedTemplates)
                        {
                            existingPolicy.Predefined = false;
                            XController.Instance.AddOrUpdatePolicy(existingPolicy);
                        }
                    }
                }
            }

            XController.Repository.SetVersion(UPGRADE_VERSION);
        }

        /// <summary>
        /// Decrypts each template in turn and returns the index of the first one whose Name and
        /// Description both equal the policy's. It returns -1 when none matches or the list is
        /// empty.
        /// </summary>
        private int FindIndex(List<byte[]> templates, BackupPolicy policy)
        {
            for (int i = 0; i < templates.Count; i++)
            {
                CentralRepositoryDatabase.policy t = new CentralRepositoryDatabase.policy();
                t.@object = templates[i];
                BackupPolicy th = EncryptedSerializer<BackupPolicy>.FromEncryptedByteArray(t.@object);
                if (th.Name == policy.Name && th.Description == policy.Description)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
