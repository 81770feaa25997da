using System.Xml.Serialization;

namespace DevExpress.Xpf.Previews.Data
{
    /// <summary>
    /// One entry of Countries.xml, listed by the editor previews.
    /// </summary>
    public class Country
    {
        [XmlAttribute]
        public string Name { get; set; }
        public override string ToString()
        {
            return Name;
        }
    }
}
