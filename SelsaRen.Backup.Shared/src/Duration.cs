using System;
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
    /// <summary>
    /// Start and optional end of a schedule. A null EndDate means the schedule never expires.
    /// </summary>
    [DataContract]
    public class Duration
    {
        /// <summary>
        /// Construct schedule duration never expiring.
        /// </summary>
        public Duration()
        {
            // The default start is the moment of construction, time of day included. The monthly
            // schedules only use its Date part.
            StartDate = DateTime.Now;
            EndDate = null;
        }

        /// <summary>
        /// Construct schedule duration which can expire
        /// </summary>
        public Duration(DateTime startDate, Nullable<DateTime> endDate = null)
        {
            StartDate = startDate;
            EndDate = endDate;
        }

        /// <summary>
        /// Get a text description of the duration.
        /// </summary>
        public string Description
        {
            get
            {
                string result = string.Empty;
                if (EndDate != null)
                {
                    // Only the date parts are shown, so an EndDate time of day is not visible in
                    // the description.
                    result = string.Format("Schedule will be used between {0} and {1}.", StartDate.ToShortDateString(), EndDate.Value.ToShortDateString());
                }
                else
                {
                    result = string.Format("Schedule will be used starting on {0}.", StartDate.ToShortDateString());
                }

                return result;
            }
        }

        /// <summary>
        /// Get/Set duration schedule end if specified.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Nullable<DateTime> EndDate { get; set; }

        /// <summary>
        ///  Get/Set duration schedule start.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime StartDate { get; set; }
    }
}
