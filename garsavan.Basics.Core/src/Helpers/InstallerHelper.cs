/*
 * Reads an XML resource embedded in an assembly with a <config> root, picks the child element
 * whose name matches a division case-insensitively, and turns its text into key/value entries.
 * LoadConfig locates the section and hands it to ScanNode, which splits node text into lines.
 * DataNode and DataNodeCollection form the list that comes back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace garsavan.Basics.Core.Helpers
{
    public static class InstallerHelper
    {
        public static DataNodeCollection LoadConfig(Assembly assembly, string resourcepath, string division, bool childs)
        {
            division = division.ToLower();
            DataNodeCollection children = null;

            using (Stream stream = assembly.GetManifestResourceStream(resourcepath))
            {
                var xmlDoc = new XmlDocument();
                // A missing resource leaves the stream null and the document empty, so the /config
                // lookup below finds nothing and null is returned.
                if (stream != null) xmlDoc.Load(stream);

                XmlNode xmlNode = xmlDoc.SelectSingleNode("/config");
                if (xmlNode == null) return null;

                foreach (XmlNode child in xmlNode.ChildNodes)
                {
                    if (child.NodeType == XmlNodeType.Comment) continue;

                    string name = null;
                    try
                    {
                        name = child.Name.ToLower();
                    }
                    catch
                    {
                    }

                    // Each matching section replaces the previous result, so the last match wins.
                    // If no section matches, null is returned.
                    if (name != division) continue;
                    children = ScanNode(child, childs);
                }
                return children;
            }
        }

        /// <summary>
        /// With childs true, the text of each child element's first child is split into lines, and
        /// each line becomes an entry keyed by the element name. With childs false, the child's own
        /// Value is split, and each line becomes a key with a null value. An element's Value is
        /// null, so in that mode only text lying directly inside the section yields entries.
        /// </summary>
        private static DataNodeCollection ScanNode(XmlNode parent, bool childs)
        {
            var n = new DataNodeCollection();
            foreach (XmlNode child in parent.ChildNodes)
            {
                if (childs)
                {
                    string[] hilfslisteChilds = null;
                    try
                    {
                        // An element with no first child, or whose first child has no value,
                        // throws here. It is then skipped by the null check below. Only "\r\n"
                        // separates lines.
                        hilfslisteChilds = child.FirstChild.Value.Trim().Split(new[] { "\r\n" },
                          StringSplitOptions.RemoveEmptyEntries);
                    }
                    catch
                    {
                    }

                    if (hilfslisteChilds == null) continue;
                    foreach (string value in hilfslisteChilds)
                    {
                        // Example: <item> holding "\r\n  a\r\n  b\r\n" adds (item, "a") and (item,
                        // "b").
                        string wert = value.Trim();
                        n.Add(child.Name, wert);
                    }
                }
                else
                {
                    string[] hilfslisteNo = null;
                    try
                    {
                      hilfslisteNo = child.Value.Trim().Split(new[] { "\r\n" },
                        StringSplitOptions.RemoveEmptyEntries);
                    }
                    catch
                    {
                    }

                    if (hilfslisteNo == null) continue;
                    foreach (string value in hilfslisteNo)
                    {
                        string wert = value.Trim();
                        n.Add(wert, null);
                    }
                }
            }
            return n;
        }
    }

    public class DataNode
    {
        public string Key { get; set; }
        public string Value { get; set; }

        public DataNode()
        {
        }

        public DataNode(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }

    /// <summary>
    /// Plain list of pairs. Duplicate keys are kept in insertion order.
    /// </summary>
    public class DataNodeCollection : List<DataNode>
    {
        public void Add(string key, string value)
        {
            Add(new DataNode(key, value));
        }
    }
}
