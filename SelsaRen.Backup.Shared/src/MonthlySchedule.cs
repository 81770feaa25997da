using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
    /// <summary>
    /// Monthly recurrence, set either by a fixed day of the month or by a weekday's position in the
    /// month. Type records which constructor was used, and every later method branches on it.
    /// </summary>
    [DataContract]
    public class MonthlySchedule : RecurringSchedule
    {
        /// <summary>
        /// Construct monthly schedule.
        /// </summary>
        /// <param name="onMonthDay">The day in month.</param>
        /// <param name="everyCountMonths">The recurrence factor.</param>
        /// <param name="dailyOccurance">Daily occurrence to use for a recurring schedule.</param>
        /// <param name="duration">Schedule duration.</param>
        public MonthlySchedule(int onMonthDay, int everyCountMonths, DailyOccurance dailyOccurance, Duration duration)
            : base(dailyOccurance, duration)
        {
            // This only checks the 1-31 range, not the real month length. Day 31 passes here, and
            // is later moved to the last day of any month that has fewer days.
            if (onMonthDay < 1 || onMonthDay > 31)
            {
                throw new ArgumentOutOfRangeException("OnDay parameter value must be between 1 and 31.");
            }

            // Zero or a negative value would make the month-advancing loops stand still or run
            // backwards.
            if (everyCountMonths < 1)
            {
                throw new ArgumentOutOfRangeException("EveryCountMonth parameter must be greater than 1.");
            }

            OnMonthDay = onMonthDay;
            EveryCountMonths = everyCountMonths;
            // Type has to be set here because Description and GetNextInterval choose their path
            // from it rather than from which fields are filled in.
            Type = MonthlySheduleType.OnMonthDay;
        }

        public MonthlySchedule(MonthlySegment onMonthSegment, WeekDay onMonthWeekDay, int everyCountMonths, DailyOccurance dailyOccurance, Duration duration)
            : base(dailyOccurance, duration)
        {
            if (everyCountMonths < 1)
            {
                throw new ArgumentOutOfRangeException("EveryCountMonth parameter must be greater than 1.");
            }

            // The segment and weekday are stored as given. With several weekday flags,
            // GetNextIntervalDayInMonth counts the days of any of them.
            OnMonthSegment = onMonthSegment;
            OnMonthWeekDay = onMonthWeekDay;
            EveryCountMonths = everyCountMonths;
            Type = MonthlySheduleType.OnMonthSegmentWeekDay;
        }

        /// <summary>
        /// Get a text description of the schedule.
        /// </summary>
        public override string Description
        {
            get
            {
                string result = string.Empty;
                if (Type == MonthlySheduleType.OnMonthDay)
                {
                    // every day-monthly recurrence
                    result = string.Format("Occurs every {0} month(s) on day {1} of that month {2}. {3}",
                        EveryCountMonths, OnMonthDay, DailyOccurance.Description, Duration.Description);
                }
                else
                {
                    // every weekday-monthly recurrence
                    result = string.Format("Occurs every {0} {1} of every {2} month(s) {3}. {4}",
                        OnMonthSegment.ToString(','), OnMonthWeekDay.ToString(','), EveryCountMonths, DailyOccurance.Description, Duration.Description);
                }

                return result;
            }
        }

        /// <summary>
        ///  Every count months factor.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int EveryCountMonths { get; private set; }

        /// <summary>
        /// On month day.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int OnMonthDay { get; private set; }

        /// <summary>
        /// On month segment flag.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public MonthlySegment OnMonthSegment { get; private set; }

        /// <summary>
        /// On month week flag.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public WeekDay OnMonthWeekDay { get; private set; }

        /// <summary>
        /// Monthly schedule type.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public MonthlySheduleType Type { get; private set; }

        /// <summary>
        /// Get next day time interval exceeding the duration ranges will throw exception.
        /// </summary>
        /// <returns>Time interval.</returns>
        /// <exception cref="System.InvalidOperationException">Schedule duration has expired.</exception>
        public override TimeSpan GetNextInterval()
        {
            // If the type is unrecognised, the weekday-position path is used.
            if (Type == MonthlySheduleType.OnMonthDay)
            {
                return GetFixedTimeInterval();
            }
            else
            {
                return GetRecurringTimeInterval();
            }
        }

        private TimeSpan GetFixedTimeInterval()
        {
            DateTime checkDate = Duration.StartDate.Date;

            // When the shared clock in DailySchedule is ahead of real time, it is nudged forward
            // 10 ms instead of being reset. This keeps successive readings strictly increasing.
            if (DailySchedule.dateNow > DateTime.Now)
            {
                DailySchedule.dateNow = DailySchedule.dateNow.AddMilliseconds(10);
            }
            else
            {
                DailySchedule.dateNow = DateTime.Now;
            }

            // adjust the start date by the schedule interval
            // if the year has already passed
            // increment and add the year 
            if (checkDate.Year < DailySchedule.dateNow.Year && checkDate.Month < DailySchedule.dateNow.Month)
            {
                // This advances only when both the year and the month of the start date are
                // earlier than now. For example, a start date of March 2022 checked in May 2024
                // moves once, by EveryCountMonths months, to a date that can still be in the past.
                checkDate = checkDate.AddMonths(EveryCountMonths);
            }

            // are we passed the day in month
            // forward to the next interval
            checkDate = GetOnMonthDayDate(checkDate);
            // If the chosen day has already passed this month, the date moves forward by one
            // recurrence step. Days are compared, not times.
            if (checkDate.Date < DailySchedule.dateNow.Date)
            {
                checkDate = checkDate.AddMonths(EveryCountMonths);
                // The day is rebuilt because AddMonths clamps to the month's last day. For
                // example, day 31 plus one month lands on 30 April, and this line restores the
                // wanted day where the month allows it.
                checkDate = GetOnMonthDayDate(checkDate);
            }

            // advance the intervals until we find the next one matching criteria
            TimeSpan timeSpan;
            // The loop keeps advancing whole recurrence steps while DailyOccurance reports true
            // for the date. When it exits, timeSpan holds that day's time offset.
            while (DailyOccurance.GetTimeIntervalForDate(checkDate, out timeSpan))
            {
                checkDate = checkDate.AddMonths(EveryCountMonths);
                checkDate = GetOnMonthDayDate(checkDate);
            }

            // comupte the timespan from now to the target date
            checkDate += timeSpan;

            // check if we have expired
            if (Duration.EndDate != null && checkDate > Duration.EndDate)
            {
                throw new InvalidOperationException("Schedule duration has expired.");
            }

            // The result is measured from a fresh DateTime.Now, so the nudged value set above does
            // not affect it.
            DailySchedule.dateNow = DateTime.Now;
            return checkDate - DailySchedule.dateNow;
        }

        private DateTime GetOnMonthDayDate(DateTime date)
        {
            return new DateTime(date.Year, date.Month, Math.Min(OnMonthDay, DateTime.DaysInMonth(date.Year, date.Month)));
        }

        /// <summary>
        /// Returns the date in targetDateTime's month that matches OnMonthWeekDay at the first
        /// flagged position. The checks run First, Second, Third, Fourth, and Last is used
        /// otherwise.
        /// </summary>
        private DateTime GetNextIntervalDayInMonth(DateTime targetDateTime)
        {
            DateTime startOfMonth = new DateTime(targetDateTime.Year, targetDateTime.Month, 1);
            DateTime endOfMonth = new DateTime(targetDateTime.Year, targetDateTime.Month, DateTime.DaysInMonth(targetDateTime.Year, targetDateTime.Month));

            DateTime runDate = startOfMonth;
            List<DateTime> daysInMonth = new List<DateTime>();
            // Every day of the month is collected when its weekday is one of OnMonthWeekDay's. Any
            // month has four or five days of each weekday.
            while (runDate <= endOfMonth)
            {
                if(OnMonthWeekDay.HasFlag(WeeklySchedule.ToWeekDay(runDate.DayOfWeek)))
                {
                    daysInMonth.Add(runDate);
                }

                runDate = runDate.AddDays(1);
            }

            // If several segment flags are set, only the earliest one takes effect.
            if(OnMonthSegment.HasFlag(MonthlySegment.First))
            {
                targetDateTime = daysInMonth.First();
            }
            else if(OnMonthSegment.HasFlag(MonthlySegment.Second))
            {
                targetDateTime = daysInMonth[1];
            }
            else if(OnMonthSegment.HasFlag(MonthlySegment.Third))
            {
                targetDateTime = daysInMonth[2];
            }
            else if(OnMonthSegment.HasFlag(MonthlySegment.Fourth))
            {
                targetDateTime = daysInMonth[3];
            }
            else
            {
                targetDateTime = daysInMonth.Last();
            }

            return targetDateTime;
        }

        /// <summary>
        /// Unlike GetFixedTimeInterval, this does not refresh the DailySchedule clock first. It
        /// relies on whatever value that clock already holds.
        /// </summary>
        private TimeSpan GetRecurringTimeInterval()
        {
            DateTime checkDate = Duration.StartDate.Date;

            // adjust the start date by the schedule interval
            // if the year has already passed
            // increment and add the year 
            if (checkDate.Year < DailySchedule.dateNow.Year && checkDate.Month < DailySchedule.dateNow.Month)
            {
                checkDate = checkDate.AddMonths(EveryCountMonths);
            }

            // Find the targetDate
            checkDate = GetNextIntervalDayInMonth(checkDate);
           
            // advance the intervals until we find the next one matching criteria
            TimeSpan timeSpan;
            while (DailyOccurance.GetTimeIntervalForDate(checkDate, out timeSpan))
            {
                checkDate = checkDate.AddMonths(EveryCountMonths);
                checkDate = GetNextIntervalDayInMonth(checkDate);
            }

            // comupte the timespan from now to the target date
            checkDate += timeSpan;

            // check if we have expired
            if (Duration.EndDate != null && checkDate > Duration.EndDate)
            {
                // The fixed-day path makes the same expiry check.
                throw new InvalidOperationException("Schedule duration has expired.");
            }

            return checkDate - DailySchedule.dateNow;
        }
    }
}
