using System;
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
    /// <summary>
    /// Every concrete schedule must be listed as a KnownType. Otherwise serialization through the
    /// base type, as in Copy, fails for it.
    /// </summary>
    [DataContract]
    [KnownType(typeof(OneTimeSchedule))]
    [KnownType(typeof(RecurringSchedule))]
    [KnownType(typeof(DailySchedule))]
    [KnownType(typeof(WeeklySchedule))]
    [KnownType(typeof(MonthlySchedule))]
    public abstract class ScheduleInfo
    {
        /// <summary>
        /// Get a text description of the schedule.
        /// </summary>
        public abstract string Description
        {
            get;
        }

        /// <summary>
        /// Get next day time interval.
        /// </summary>
        /// <returns>Time interval.</returns>
        /// <exception cref="System.InvalidOperationException">Schedule duration has expired.</exception>
        public abstract TimeSpan GetNextInterval();
    }
}
