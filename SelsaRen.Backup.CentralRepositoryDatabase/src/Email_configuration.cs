/*
 * Row holding the email configuration as a serialized blob.
 */
namespace SelsaRen.Backup.CentralRepositoryDatabase
{
    public class email_configuration
    {
        public int email_configuration_id { get; set; }
        public byte[] @object { get; set; }
    }
}
