/*
 * Pairs a credential name with its identity for serialization through the encrypted serializer
 * base, and shows only the name when converted to text.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace SelsaRen.Backup.Shared
{
    [DataContract]
    public class SqlCredentialInfo : EncryptedSerializer<SqlCredentialInfo>
    {
        public SqlCredentialInfo(string name, string identiy)
        {
            this.Name = name;
            this.Identity = identiy;
        }
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Identity { get; set; }    

        public override string ToString()
        {
 	         return Name;
        }
    }
}
