using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace SelsaRen.Backup.Shared
{
    /// <summary>
    /// Generic serializer and deserializer
    /// </summary>
    public static class GenericDataContractSerializer
    {
        /// <summary>
        /// Deserializes a generic object from the specified file
        /// </summary>
        /// <typeparam name="T">The type of object to be deserialized.</typeparam>
        /// <param name="path">The path to the file containing the stored data.</param>
        /// <returns>A generic object deserialized from the selected file.</returns>
        public static List<T> DeserializeEncrypted<T>(string path) where T : EncryptedSerializer<T>
        {
            // The file holds one BinaryFormatter-serialized List<byte[]>, with one encrypted blob
            // per entity. Each blob is decrypted on its own. This empty list is always replaced by
            // the deserialized one.
            List<byte[]> items = new List<byte[]>();
            using (Stream stream = File.Open(path, FileMode.Open))
            {
                BinaryFormatter bf = new BinaryFormatter();
                // The binder resolves only byte-array container types. Any other type named in the
                // stream raises SerializationException before an object of that type is built.
                bf.Binder = new ByteArrayBinder();
                items = (List<byte[]>)bf.Deserialize(stream);
            }

            List<T> entities = new List<T>();
            foreach (byte[] item in items)
            {
                // Entities come back in the order SerializeEncrypted wrote them. If one blob fails
                // to decrypt or deserialize, the whole call throws and no partial list is
                // returned.
                entities.Add((T)EncryptedSerializer<T>.FromEncryptedByteArray(item));
            }

            return entities;
        }

        /// <summary>
        /// Deserializes a single generic object from the specified file
        /// </summary>
        /// <typeparam name="T">The type of the object to be deserialized.</typeparam>
        /// <param name="path">The path to the file containing the stored data.</param>
        /// <returns>A single generic object deserialized from the selected file.</returns>
        public static T DeserializeEncryptedSingle<T>(string path) where T : EncryptedSerializer<T>
        {
            using (Stream stream = File.Open(path, FileMode.Open))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new ByteArrayBinder();
                // The file must hold a single byte[] as written by SerializeEncryptedSingle. A
                // file written by SerializeEncrypted holds a List<byte[]>, so this cast throws
                // InvalidCastException.
                return (T)EncryptedSerializer<T>.FromEncryptedByteArray((byte[])bf.Deserialize(stream));
            }
        }

        /// <summary>
        /// Serializes the specified <see cref="IEnumerable{t}"/> objects 
        /// </summary>
        /// <typeparam name="T">The type of object to be serialized</typeparam>
        /// <param name="configurations">The <see cref="IEnumerable{t}"/> object to be serialized.</param>
        /// <param name="path">The path of the output file.</param>
        public static void SerializeEncrypted<T>(IEnumerable<T> configurations, string path) where T : EncryptedSerializer<T>
        {
            // Every item is encrypted before the file is opened, so an exception during encryption
            // leaves any existing file untouched.
            List<byte[]> items = new List<byte[]>();
            foreach (T item in configurations)
            {
                items.Add(EncryptedSerializer<T>.ToEncryptedByteArray(item));
            }

            string directory = Path.GetDirectoryName(path);
            // An empty directory means a bare file name in the current directory, so there is
            // nothing to create. CreateDirectory also creates any missing parent folders.
            if (!String.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // FileMode.Create truncates an existing file. An exception during the write leaves a
            // partial file behind.
            using (Stream stream = File.Open(path, FileMode.Create))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(stream, items);
            }
        }

        /// <summary>
        /// Serializes the specified <see cref="IEnumerable{t}"/> objects 
        /// </summary>
        /// <typeparam name="T">The type of object to be serialized</typeparam>
        /// <param name="obj">The object to be serialized.</param>
        /// <param name="path">The path of the output file.</param>
        public static void SerializeEncryptedSingle<T>(T obj, string path) where T : EncryptedSerializer<T>
        {
            byte[] item = EncryptedSerializer<T>.ToEncryptedByteArray(obj); 

            string directory = Path.GetDirectoryName(path);
            if (!String.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            using (Stream stream = File.Open(path, FileMode.Create))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(stream, item);
            }
        }

        /// <summary>
        /// Deserializes a generic object from the specified file
        /// </summary>
        /// <typeparam name="T">The type of object to be deserialized.</typeparam>
        /// <param name="path">The path to the file containing the stored data.</param>
        /// <returns>A generic object deserialized from the selected file.</returns>
        public static List<T> Deserialize<T>(string path)
        {
            using (var stream = File.Open(path, FileMode.Open))
            {
                // This is the plain XML counterpart of the encrypted methods. It uses no binder
                // and no decryption.
                return (List<T>) new DataContractSerializer(typeof(List<T>)).ReadObject(stream);
            }
        }

        /// <summary>
        /// Serializes the specified <see cref="IEnumerable{t}"/> objects 
        /// </summary>
        /// <typeparam name="T">The type of object to be serialized</typeparam>
        /// <param name="configurations">The <see cref="IEnumerable{t}"/> object to be serialized.</param>
        /// <param name="path">The path of the output file.</param>
        public static void Serialize<T>(IEnumerable<T> configurations, string path)
        {
            // Unlike the encrypted variants, this does not create the directory. A missing folder
            // makes File.Open throw DirectoryNotFoundException.
            using (var stream = File.Open(path, FileMode.Create))
            {
                new DataContractSerializer(typeof(List<T>)).WriteObject(stream, configurations);
            }
        }

        /// <summary>
        /// Restricts binary deserialization to the byte array containers written by this class.
        /// </summary>
        private sealed class ByteArrayBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Type.GetType returns null for a name it cannot resolve. Null matches none of the
                // allowed types, so that case also throws.
                Type type = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
                if (type == typeof(List<byte[]>) || type == typeof(byte[]) || type == typeof(byte[][]))
                {
                    return type;
                }

                throw new SerializationException("Unexpected type in stored data.");
            }
        }
    }
}
