/*
 * Holds the SMTP sender settings for alert e-mails as a data contract, serialized through
 * EncryptedSerializer.
 */
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared.Alerts
{
    /// <summary>
    /// The SMTP account alert e-mails are sent from.
    /// </summary>
    [DataContract]
    public class EmailConfiguration : EncryptedSerializer<EmailConfiguration>
    {
        /// <summary>
        /// With EmitDefaultValue off, null members are left out of the serialized form.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public string EmailAddress { get; set; }
        [DataMember(EmitDefaultValue = false)] public string Password { get; set; }
        [DataMember(EmitDefaultValue = false)] public string SmtpServerAddress { get; set; }
        /// <summary>
        /// The port and SSL flag are nullable, so an unset value is omitted instead of being
        /// written as 0 or false.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public int? SmtpServerPort { get; set; }
        [DataMember(EmitDefaultValue = false)] public bool? EnableSsl { get; set; }
        [DataMember(EmitDefaultValue = false)] public string Subject { get; set; }
    }
}
