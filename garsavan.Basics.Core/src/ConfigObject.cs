/*
 * Acts as a dynamic root for a sectioned configuration. Reading any unknown member name creates a
 * ConfigSection on the fly, hands it the shared XmlDocument, file path and key, and caches it, so
 * config.Db.Host resolves through this object to a section. Sections can also be reached by string
 * through Section and listed through SectionList. RemoveSection deletes the matching child of
 * /config and rewrites the whole file. The three internal fields must be filled before the first
 * section is created, because each section copies them once and does not see later changes.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Xml;

namespace garsavan.Basics.Core
{
    public class ConfigObject : DynamicObject
    {
        /// <summary>
        /// Holds both sections and any values or delegates assigned directly; keys are member
        /// names, compared case-sensitively by the default string comparer.
        /// </summary>
        private Dictionary<string, object> __Members = new Dictionary<string, object>();
        /// <summary>
        /// Shared with every section created here; RemoveSection dereferences it, so it must be set
        /// before a section is removed.
        /// </summary>
        internal XmlDocument __xmlDoc = null;
        internal string __configFile = null;
        /// <summary>
        /// When null the file is written as plain XML; otherwise it is formatted into the Crypt3Des
        /// key string and the file holds the encrypted bytes.
        /// </summary>
        internal string __key = null;
        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            if (!__Members.ContainsKey(binder.Name))
                __Members.Add(binder.Name, value);
            else
                __Members[binder.Name] = value;
            return true;
        }
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            // Any unknown name becomes a new empty section, so reading a member never fails; a
            // misspelled name such as config.Databse yields a fresh section rather than an error.
            if (!__Members.ContainsKey(binder.Name))
            {
                ConfigSection cs = new ConfigSection();
                cs.__SectionName = binder.Name;
                cs.__xmlDoc = __xmlDoc;
                cs.__configFile = __configFile;
                cs.__key = __key;
                SetMember(binder.Name, cs);
            }
            if (__Members.ContainsKey(binder.Name))
            {
                result = __Members[binder.Name];
                return true;
            }
            base.TryGetMember(binder, out result);
            return true;
        }
        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            if (__Members.ContainsKey(binder.Name) && __Members[binder.Name] is Delegate)
            {
                result = (__Members[binder.Name] as Delegate).DynamicInvoke(args);
                return true;
            }
            return base.TryInvokeMember(binder, args, out result);
        }
        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return __Members.Keys;
        }
        /// <summary>
        /// Stores in memory only; unlike dynamic assignments on a ConfigSection, nothing here
        /// touches the XML document or the file.
        /// </summary>
        public void SetMember(string membername, object value)
        {
            if (!__Members.ContainsKey(membername))
                __Members.Add(membername, value);
            else
                __Members[membername] = value;
        }
        public object Section(string membername)
        {
            if (!__Members.ContainsKey(membername))
            {
                ConfigSection cs = new ConfigSection();
                cs.__SectionName = membername;
                cs.__xmlDoc = __xmlDoc;
                cs.__configFile = __configFile;
                cs.__key = __key;
                SetMember(membername, cs);
            }
            if (__Members.ContainsKey(membername))
                return __Members[membername];
            return null;
        }
        /// <summary>
        /// Returns a new list, so callers may change it; the section named Default is hidden unless
        /// All is true, and Remove does nothing when no such key exists.
        /// </summary>
        public List<string> SectionList(bool All = false)
        {
            List<string> sections = __Members.Keys.ToList();
            if (!All)
                sections.Remove("Default");
            return sections;
        }
        public void RemoveSection(string membername)
        {
            if (!__Members.ContainsKey(membername))
                return;
            // The in-memory entry is dropped first, so a missing /config or section node still
            // removes the section from this object but leaves the file untouched.
            __Members.Remove(membername);
            XmlNode xmlConfig = __xmlDoc.SelectSingleNode("/config");
            if (xmlConfig == null)
                return;
            // The section name is used as a relative XPath step, so it must be a valid XML element
            // name.
            XmlNode xmlSection = xmlConfig.SelectSingleNode(membername);
            if (xmlSection == null)
                return;
            xmlConfig.RemoveChild(xmlSection);
            MemoryStream vmsm = new MemoryStream();
            // FileMode.Create truncates an existing file, so the whole document is rewritten
            // rather than patched.
            FileStream fs = new FileStream(__configFile, FileMode.Create);
            if (__key == null)
                __xmlDoc.Save(fs);
            else
            {
                // With a key, the XML is serialized to memory first so the complete byte image can
                // be encrypted in one call before writing.
                __xmlDoc.Save(vmsm);
                byte[] decry = vmsm.ToArray();
                vmsm.Dispose();
                Crypt3Des crypt = new Crypt3Des(String.Format("KEY_PREFIX{0}KEY_SUFFIX", __key), "SALT_PLACEHOLDER");
                byte[] crydata = crypt.EncryptData(decry);
                fs.Write(crydata, 0, crydata.Length);
            }
            fs.Flush();
            fs.Close();
            fs.Dispose();
        }
    }
}
