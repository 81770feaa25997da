/*
 * StringWriter reporting UTF-8, so an XmlWriter writing into it declares encoding="utf-8" instead
 * of utf-16.
 */
using System.IO;
using System.Text;

namespace garsavan.Basics.Core.Helpers.Streams
{
    public class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }
}
