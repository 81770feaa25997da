/*
 * Adds a week rule to a recurring schedule: a day qualifies when its week, counted in whole weeks
 * from the Monday of Duration.StartDate's week, is a multiple of EveryCountWeeks and its weekday
 * is in EveryWeekOnDays. GetNextInterval steps one day at a time from the later of the start date
 * and today until GetTimeIntervalForDate also returns false for that day, then returns the span
 * from now to that day plus the time it gave.
 */
using System;
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
    /// <summary>
    /// Runs on the chosen weekdays of every EveryCountWeeks-th week, counted from the week of
    /// Duration.StartDate (weeks start on Monday).
    /// </summary>
    [DataContract]
    public class WeeklySchedule : RecurringSchedule
    {
        #region constructors
        public WeeklySchedule(int everyCountWeeks, WeekDay everyWeekOnDays, DailyOccurance dailyOccurance, Duration duration) :
            base(dailyOccurance, duration)
        {
            // A zero here would make the modulo in GetNextInterval divide by zero.
            if (everyCountWeeks < 1)
            {
                throw new ArgumentOutOfRangeException("EveryCountWeeks parameter must be greater then zero.");
            }

            // With no day flag set, the day search in GetNextInterval would never end.
            if (everyWeekOnDays == WeekDay.None)
            {
                throw new ArgumentOutOfRangeException("EveryWeekOnDays parameter must name at least one day.");
            }

            EveryCountWeeks = everyCountWeeks;
            EveryWeekOnDays = everyWeekOnDays;
        }

        #endregion

        #region properties
        [DataMember(EmitDefaultValue = false)]
        public int EveryCountWeeks { get; private set; }

        [DataMember(EmitDefaultValue = false)]
        public WeekDay EveryWeekOnDays { get; private set; }

        #endregion
        public override string Description
        {
            get
            {
                return string.Format("Occurs every {0} week(s) on{1} {2}. {3}",
                    EveryCountWeeks, EveryWeekOnDays.ToString(','), DailyOccurance.Description, Duration.Description);
            }
        }

        #region methods

        public static WeekDay ToWeekDay(DayOfWeek dayOfWeek)
        {
            // DayOfWeek counts from Sunday (0); WeekDay flags count from Monday.
            return (WeekDay)(1 << (((int)dayOfWeek + 6) % 7));
        }

        public override TimeSpan GetNextInterval()
        {
            // DailySchedule.dateNow is shared static state; when it already lies ahead of the
            // clock, it moves one second further instead of back to now.
            if (DailySchedule.dateNow <= DateTime.Now)
            {
                DailySchedule.dateNow = DateTime.Now;
            }
            else
            {
                DailySchedule.dateNow = DailySchedule.dateNow.AddSeconds(1);
            }

            DateTime firstMonday = StartOfWeek(Duration.StartDate.Date);
            DateTime date = Duration.StartDate.Date;
            if (date < DailySchedule.dateNow.Date)
            {
                date = DailySchedule.dateNow.Date;
            }

            // Move day by day to the first day of a scheduled week and weekday that can still run.
            TimeSpan time;
            // With EveryCountWeeks 2 and a Wednesday start, firstMonday is two days earlier; a
            // date in the next week gives 7 / 7 = 1, odd, so it is skipped; the week after gives 2
            // and qualifies.
            while (((StartOfWeek(date) - firstMonday).Days / 7) % EveryCountWeeks != 0
                || !EveryWeekOnDays.HasFlag(ToWeekDay(date.DayOfWeek))
                || DailyOccurance.GetTimeIntervalForDate(date, out time))
            {
                date = date.AddDays(1);
            }

            date = date + time;

            DailySchedule.dateNow = DateTime.Now;

            return (date - DailySchedule.dateNow);
        }

        /// <summary>
        /// A Sunday (0) goes back (0 + 6) % 7 = 6 days, a Wednesday (3) back 2.
        /// </summary>
        private static DateTime StartOfWeek(DateTime date)
        {
            return date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
        }

        #endregion
    }
}
