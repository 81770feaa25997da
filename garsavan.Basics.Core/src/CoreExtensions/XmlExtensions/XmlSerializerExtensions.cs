/*
 * Writes an object to a file as XML and reads one back, with a serializer built for the static
 * type T in both directions.
 */
using System.IO;
using System.Xml.Serialization;
using garsavan.Basics.Core.Helpers.Streams;

namespace garsavan.Basics.Core.CoreExtensions.XmlExtensions
{
    public static class XmlSerializerExtensions
    {
        public static void SerializeToFile<T>(this T obj, string filePath)
        {
            var serializer = new XmlSerializer(typeof(T));
            // The whole XML is built in memory before File.WriteAllText replaces the file, so an
            // exception during serialization leaves an existing file untouched.
            using (var writer = new Utf8StringWriter())
            {
                serializer.Serialize(writer, obj);
                File.WriteAllText(filePath, writer.ToString());
            }
        }

        /// <summary>
        /// The instance it is called on is never read; it only fixes T, so a null variable of the
        /// right type can be used.
        /// </summary>
        public static T DeserializeFromFile<T>(this T obj, string filePath)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (TextReader textReader = new StringReader(File.ReadAllText(filePath)))
                return (T)serializer.Deserialize(textReader);
        }
    }
}
