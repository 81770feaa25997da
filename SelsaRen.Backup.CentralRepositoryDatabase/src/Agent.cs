/*
 * Agent row: lookup columns for machine and instance, a serialized connection blob, and an
 * optional Azure VM flag.
 */
using System;

namespace SelsaRen.Backup.CentralRepositoryDatabase
{
    public class agent
    {
        public int agent_id { get; set; }
        public string machine_address { get; set; }
        public string sql_server_instance { get; set; }
        public byte[] @object { get; set; }
        public Nullable<bool> IsAzureVM { get; set; }
    }
}
