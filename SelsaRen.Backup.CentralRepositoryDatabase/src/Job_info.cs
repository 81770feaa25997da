/*
 * Job row: a serialized JobInfo blob, with machine and instance columns for per-agent lookup.
 */
namespace SelsaRen.Backup.CentralRepositoryDatabase
{
    public class job_info
    {
        public int job_info_id { get; set; }
        public string machine_address { get; set; }
        public string sql_server_instance { get; set; }
        public byte[] @object { get; set; }
    }
}
