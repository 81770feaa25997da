/*
 * Alert table row that CentralRepository maps field by field to and from the shared Alert type.
 */
using System;

namespace SelsaRen.Backup.CentralRepositoryDatabase
{
    public class alert
    {
        public int alert_id { get; set; }
        public int result { get; set; }
        public string database_name { get; set; }
        public string action { get; set; }
        public string server_instance { get; set; }
        public System.DateTime time { get; set; }
        /// <summary>
        /// Duration in whole seconds; null means no duration was recorded.
        /// </summary>
        public Nullable<int> duration { get; set; }
        public string message { get; set; }
        public string user { get; set; }
        public Nullable<int> job_info_id { get; set; }
    }
}
