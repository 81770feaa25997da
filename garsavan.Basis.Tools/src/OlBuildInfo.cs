/*
 * Holds build information that XmlSerializer reads from or writes as XML. The root element is
 * Main, and each property maps to an attribute of the same name on it. All values are kept as
 * strings, so no number or date is parsed or checked. An attribute absent from the XML leaves its
 * property null.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace garsavan.Basis.Tools
{
    /// <summary>
    /// Without this attribute, XmlSerializer would expect a root element named OlBuildInfo.
    /// </summary>
    [XmlRoot(ElementName = "Main")]
    public class OlBuildInfo
    {
        [XmlAttribute(AttributeName = "Projectname")]
        public string Projectname { get; set; }

        [XmlAttribute(AttributeName = "Buildname")]
        public string Buildname { get; set; }

        [XmlAttribute(AttributeName = "FixVersion")]
        public string FixVersion { get; set; }

        [XmlAttribute(AttributeName = "TimeStamp")]
        public string TimeStamp { get; set; }

        [XmlAttribute(AttributeName = "Version")]
        public string Version { get; set; }

        [XmlAttribute(AttributeName = "Major")]
        public string Major { get; set; }

        [XmlAttribute(AttributeName = "Minor")]
        public string Minor { get; set; }

        [XmlAttribute(AttributeName = "Revision")]
        public string Revision { get; set; }

        [XmlAttribute(AttributeName = "Year")]
        public string Year { get; set; }

        [XmlAttribute(AttributeName = "Month")]
        public string Month { get; set; }

        [XmlAttribute(AttributeName = "Day")]
        public string Day { get; set; }

        [XmlAttribute(AttributeName = "Hour")]
        public string Hour { get; set; }

        [XmlAttribute(AttributeName = "Minute")]
        public string Minute { get; set; }

        [XmlAttribute(AttributeName = "Second")]
        public string Second { get; set; }
    }
}
