/*
 * Policy row: an id and the serialized BackupPolicy blob.
 */
namespace SelsaRen.Backup.CentralRepositoryDatabase
{
    public class policy
    {
        public int policy_id { get; set; }
        public byte[] @object { get; set; }
    }
}
