using System;
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
    /// <summary>
    /// Base class for schedules that repeat a daily occurrence within a start-to-end duration.
    /// </summary>
    [DataContract]
    public abstract class RecurringSchedule : ScheduleInfo
    {
        /// <summary>
        /// Construct a daily recurring schedule.
        /// </summary>
        /// <param name="dailyOccurance">Daily occurrence to use for a recurring schedule.</param>
        /// <param name="duration">Schedule duration.</param>
        public RecurringSchedule(DailyOccurance dailyOccurance, Duration duration)
            : base()
        {
            // Both arguments are required because the subclasses dereference them in Description
            // and GetNextInterval without checking.
            if (dailyOccurance == null)
            {
                throw new ArgumentNullException("DailyOccurance parameter null.");
            }

            if (duration == null)
            {
                throw new ArgumentNullException("Duration parameter null.");
            }

            DailyOccurance = dailyOccurance;
            Duration = duration;
        }

        /// <summary>
        /// Daily occurrence for this schedule.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DailyOccurance DailyOccurance { get; private set; }

        /// <summary>
        /// Schedule duration.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Duration Duration { get; private set; }
    }
}
