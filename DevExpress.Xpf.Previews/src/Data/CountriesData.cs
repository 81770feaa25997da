/*
 * Loads the country list once from an XML resource embedded in this assembly and keeps it in a
 * static field for later reads.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;

namespace DevExpress.Xpf.Previews.Data
{
    /// <summary>
    /// The root name Countries lets the serializer read the resource's top element as this list
    /// type.
    /// </summary>
    [XmlRoot("Countries")]
    public class CountriesData : List<Country>
    {
        static List<Country> dataSource;
        public static List<Country> DataSource
        {
            get
            {
                if (dataSource != null) return dataSource;
                XmlSerializer ser = new XmlSerializer(typeof(CountriesData));
                Assembly curAssembly = Assembly.GetExecutingAssembly();
                // The deserialized CountriesData can be stored as a plain List<Country> because
                // the class derives from it.
                dataSource = (List<Country>)ser.Deserialize(curAssembly.GetManifestResourceStream("DevExpress.Xpf.Previews.Data.Countries.xml"));
                return dataSource;
            }
        }

    }
}
