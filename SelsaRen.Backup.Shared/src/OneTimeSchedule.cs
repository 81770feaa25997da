using System;
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
    /// <summary>
    /// Fires once at OccursOn. It has no duration and no recurrence.
    /// </summary>
    [DataContract]
    public class OneTimeSchedule : ScheduleInfo
    {
        public OneTimeSchedule(DateTime occursOn) : base()
        {
            this.OccursOn = occursOn;
        }

        /// <summary>
        /// Get a text description of the schedule.
        /// </summary>
        public override string Description
        {
            get
            {
                return string.Format("Occurs on {0} at {1}", OccursOn.Date.ToShortDateString(), OccursOn.ToLongTimeString());
            }
        }

        /// <summary>
        /// On which day should this schedule occur.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime OccursOn { get; private set;}

        /// <summary>
        /// Get next day time interval.
        /// </summary>
        /// <returns>Time interval</returns>
        public override TimeSpan GetNextInterval()
        {
            if (DailySchedule.dateNow > DateTime.Now)
            {
                DailySchedule.dateNow = DailySchedule.dateNow.AddMilliseconds(10);
            }
            else
            {
                DailySchedule.dateNow = DateTime.Now;
            }

            // The value set by the branch above is overwritten straight away, so the result is
            // always measured from the real current time.
            DailySchedule.dateNow = DateTime.Now;
            // The result is negative once OccursOn has passed.
            return OccursOn - DailySchedule.dateNow;
        }
    }
}
