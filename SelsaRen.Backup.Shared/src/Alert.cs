/*
 * Holds the result of one job execution: result, database, action, server instance, user, time,
 * duration, message and job ID. The encrypted byte-array round trip comes from
 * EncryptedSerializer<Alert>, which writes the [DataMember] properties with
 * DataContractSerializer. ToCsv turns one alert into a row whose fields follow CSV_HEADER, so a
 * caller can write the header and then one ToCsv line per alert.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Text;

namespace SelsaRen.Backup.Shared
{
    /// <summary>
    /// A class that represent backup job notification - alert. Alert model holds information
    /// about one user backup job execution.
    /// </summary>
    [DataContract]
    public class Alert : EncryptedSerializer<Alert>
    {
        /// <summary>
        /// Column order matches the order in which ToCsv appends fields, so the two must change
        /// together.
        /// </summary>
        public const string CSV_HEADER = "Result,Database,Action,Server,Time,Duration,User,Message";

        private IEnumerable<Alert> enumerable;

        public Alert()
        {
        }

        public Alert(IEnumerable<Alert> enumerable)
        {
            this.enumerable = enumerable;
        }

        /// <summary>
        /// Sets every data member except Id, which stays 0 unless assigned. Duration defaults to
        /// null and jobId to 0.
        /// </summary>
        public Alert(JobResult status, string database, string action, string serverInstance, string user, string message, DateTime time, TimeSpan? duration=null, int jobId = 0)
        {
            this.Result = status;
            this.Database = database;
            this.Action = action;
            this.ServerInstance = serverInstance;
            this.Time = time;
            this.Duration = duration;
            this.User = user;
            this.Message = message;
            this.JobId = jobId;
        }

        /// <summary>
        /// With EmitDefaultValue = false on each member, default values (0, null, the default
        /// DateTime, the enum's zero value) are left out of the serialized form and read back as
        /// those same defaults.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int Id { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public JobResult Result { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Database { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Action { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ServerInstance { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DateTime Time { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public TimeSpan? Duration { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Message { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int JobId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string User { get; set; }

        /// <summary>
        /// Not a data member, so the encrypted round trip neither writes nor restores it; a
        /// deserialized alert has false here.
        /// </summary>
        public bool Checker { get; set; } = false;

        /// <summary>
        /// Database, Action, ServerInstance, User and Message must be non-null, since each one is
        /// dereferenced; fields are not quoted.
        /// </summary>
        public string ToCsv()
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.AppendFormat("{0},", this.Result.ToString());
            stringBuilder.AppendFormat("{0},", this.Database.ToString());
            stringBuilder.AppendFormat("{0},", this.Action.ToString());
            stringBuilder.AppendFormat("{0},", this.ServerInstance.ToString());
            stringBuilder.AppendFormat("{0},", this.Time.ToString());
            // A null Duration formats as an empty string, which leaves an empty field between two
            // commas.
            stringBuilder.AppendFormat("{0},", this.Duration.ToString());
            stringBuilder.AppendFormat("{0},", this.User.ToString());
            // Only CRLF pairs become a space, so a message with Windows line breaks stays on one
            // CSV row. No comma follows this last field.
            stringBuilder.AppendFormat("{0}", this.Message.Replace("\r\n", " ").ToString());

            return stringBuilder.ToString();
        }
    }
}
