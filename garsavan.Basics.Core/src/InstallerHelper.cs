/*
 * Reads a named section of an XML configuration embedded as a manifest resource and turns its text
 * into a list of key/value pairs. LoadConfig opens the resource, finds the root config element and
 * passes the child element whose name matches division, ignoring case, to ScanNode. ScanNode
 * splits that element's text content into lines. DataNodeCollection keeps the pairs in document
 * order and allows repeated keys.
 */
using System;
using System.IO;
using System.Xml;

namespace garsavan.Basics.Core
{
    public static class InstallerHelper
    {
        /// <summary>
        /// Returns null when there is no /config root or no child matches division; if several
        /// children match, the last one scanned wins. division must not be null, because ToLower is
        /// called on it at once.
        /// </summary>
        public static DataNodeCollection LoadConfig(System.Reflection.Assembly assembly, string resourcepath, string division, bool childs)
        {
            division = division.ToLower();
            DataNodeCollection result = null;

            Stream receptorsplittersstream = assembly.GetManifestResourceStream(resourcepath);
            XmlDocument receptorsplittersconfig = new XmlDocument();
            // With XmlResolver set to null, external entities and DTD references are not fetched
            // while loading.
            receptorsplittersconfig.XmlResolver = null;
            receptorsplittersconfig.Load(receptorsplittersstream);

            XmlNode config = receptorsplittersconfig.SelectSingleNode("/config");
            if (config == null)
                return result;

            foreach (XmlNode subnode in config.ChildNodes)
            {
                if (subnode.NodeType == XmlNodeType.Comment)
                    continue;

                string name = null;
                try
                {
                    name = subnode.Name.ToLower();
                }
                catch { }

                if (name == division)
                {
                    result = ScanNode(subnode, childs);
                    continue;
                }
            }

            return result;
        }

        /// <summary>
        /// With childs true, each child element's first child text is split on CRLF and every
        /// trimmed line is added with the element's name as key: for text "a", CRLF, " b" under an
        /// element named path, it adds (path, a) and (path, b). With childs false, each text node
        /// directly under parent is split the same way, and every line becomes a key with a null
        /// value.
        /// </summary>
        private static DataNodeCollection ScanNode(XmlNode parent, bool childs)
        {
            DataNodeCollection result = new DataNodeCollection();

            foreach (XmlNode node in parent.ChildNodes)
            {
                if (childs)
                {
                    string[] lines = null;
                    try
                    {
                        // An element with no child makes FirstChild null; the exception is
                        // swallowed, lines stays null and that element adds nothing.
                        lines = node.FirstChild.Value.Trim().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    }
                    catch { }
                    if (lines != null)
                        foreach (var line in lines)
                        {
                            // RemoveEmptyEntries drops empty pieces before trimming, so a line of
                            // only spaces still adds an empty string.
                            var text = line.Trim();

                            if (text != null)
                                result.Add(node.Name, text);
                        }
                }
                else
                {
                    string[] lines = null;
                    try
                    {
                        // An element's Value is null, so the exception here is swallowed and only
                        // text-bearing nodes contribute. This includes comments, which are not
                        // filtered out at this level.
                        lines = node.Value.Trim().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    }
                    catch { }
                    if (lines != null)
                        foreach (var line in lines)
                        {
                            var text = line.Trim();

                            if (text != null)
                                result.Add(text, null);
                        }
                }
            }

            return result;
        }
    }

    public class DataNode
    {
        public String Key { get; set; }
        public String Value { get; set; }

        public DataNode() { }

        public DataNode(String key, String value)
        {
            Key = key;
            Value = value;
        }
    }

    /// <summary>
    /// Add(key, value) wraps the pair in a DataNode and does not check for duplicate keys.
    /// </summary>
    public class DataNodeCollection : System.Collections.Generic.List<DataNode>
    {
        public void Add(String key, String value)
        {
            base.Add(new DataNode(key, value));
        }
    }
}
