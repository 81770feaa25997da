/*
 * Converts objects to and from Base64 text through BinaryFormatter, which is how ConfigSection
 * stores values as XML text; null maps to null in both directions.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace garsavan.Basics.Core
{
    public class SerialObject
    {
        /// <summary>
        /// Input must be Base64 produced by ToString; Convert.FromBase64String throws
        /// FormatException otherwise.
        /// </summary>
        public static Object FromString(string s)
        {
            // erzeugt aus einen Base64-String ein Objekt
            if (s == null)
                return null;
            MemoryStream stream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            byte[] data = Convert.FromBase64String(s);
            stream.Write(data, 0, data.Length);
            stream.Position = 0;
            object obj = formatter.Deserialize(stream);
            stream.Close();
            return obj;
        }

        public static string ToString(Object obj)
        {
            // erzeugt aus einen Objekt ein Base64-String
            if (obj == null)
                return null;
            MemoryStream stream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            // BinaryFormatter requires the object's type to be marked serializable, otherwise
            // Serialize throws.
            formatter.Serialize(stream, obj);
            stream.Position = 0;
            // The buffer is sized to the whole stream after rewinding, so the Base64 text covers
            // every serialized byte.
            byte[] buffer = new byte[stream.Length];
            stream.Read(buffer, 0, Convert.ToInt32(stream.Length));
            stream.Close();
            return Convert.ToBase64String(buffer);
        }
    }
}
