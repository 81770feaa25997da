/*
 * Holds the Amazon S3 settings a backup command uses to upload its file: bucket, region, an on/off
 * flag and the access keys. It is serialized as a data contract, and any member left at its type
 * default is left out.
 */
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
    [DataContract]
    public class AwsData
    {
        [DataMember(EmitDefaultValue = false)] public string Bucket { get; set; }

        [DataMember(EmitDefaultValue = false)] public string Region { get; set; }

        [DataMember(EmitDefaultValue = false)] public bool IsAmazon { get; set; }

        [DataMember(EmitDefaultValue = false)] public string AccessKey { get; set; }

        [DataMember(EmitDefaultValue = false)] public string SecretKey { get; set; }
    }
}
