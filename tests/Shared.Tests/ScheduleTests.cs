/*
 * Checks the next-run time of one-time, daily, weekly and monthly schedules. GetNextInterval
 * returns a span from now, and AssertNextRun adds that span to DateTime.Now and allows five
 * seconds either way, since the two readings of the clock differ slightly. Expected times are
 * derived from DateTime.Today, so the tests hold on any day they run.
 */
using System;
using System.Threading.Tasks;
using SelsaRen.Backup.Shared;
using Xunit;

namespace Shared.Tests
{
    public class ScheduleTests
    {
        /// <summary>
        /// One run a day at 00:00:00, shared by the daily and weekly cases.
        /// </summary>
        private static readonly DailyOccurance AtMidnight = new DailyOccurance(new Time(0, 0, 0));

        private static void AssertNextRun(DateTime expected, ScheduleInfo schedule)
        {
            DateTime next = DateTime.Now + schedule.GetNextInterval();
            Assert.InRange(next, expected.AddSeconds(-5), expected.AddSeconds(5));
        }

        [Fact]
        public void OneTimeScheduleRunsAtItsTime()
        {
            DateTime occursOn = DateTime.Now.AddHours(2);
            AssertNextRun(occursOn, new OneTimeSchedule(occursOn));
        }

        [Fact]
        public void DailyScheduleMovesAPassedTimeToTheNextDay()
        {
            // The schedule starts ten days back and runs every day. Today's midnight has passed,
            // so the next run is tomorrow's.
            var schedule = new DailySchedule(1, AtMidnight, new Duration(DateTime.Today.AddDays(-10)));
            AssertNextRun(DateTime.Today.AddDays(1), schedule);
        }

        [Fact]
        public void DailyScheduleEveryZeroTimeRunsOnceADayAtItsStart()
        {
            // A daily occurrence from 00:00 to 00:00 with null. Its next run must still be
            // tomorrow's midnight.
            var everyZero = new DailyOccurance(new Time(0, 0, 0), new Time(0, 0, 0), null);
            var schedule = new DailySchedule(1, everyZero, new Duration(DateTime.Today));
            // A hang must fail the test rather than block it.
            var next = Task.Run(() => AssertNextRun(DateTime.Today.AddDays(1), schedule));
            Assert.True(next.Wait(5000), "GetNextInterval did not return");
        }

        [Fact]
        public void WeeklyScheduleSkipsToTheNextScheduledWeek()
        {
            // (DayOfWeek + 6) % 7 counts days since Monday: Sunday 0 gives 6, Monday 1 gives 0,
            // Wednesday 3 gives 2.
            DateTime monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
            // Every second week on Monday: this week's Monday midnight has passed, the next
            // week is skipped, so the next run is Monday two weeks on.
            var schedule = new WeeklySchedule(2, WeekDay.Monday, AtMidnight, new Duration(monday));
            // Even when today is Monday, its midnight has passed, so the expected run is still
            // fourteen days on.
            AssertNextRun(monday.AddDays(14), schedule);
        }

        [Fact]
        public void MonthlyScheduleRunsOnTheLastFriday()
        {
            var lastSecond = new DailyOccurance(new Time(23, 59, 59));
            DateTime firstOfMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // Last Friday of every month at 23:59:59, starting this month.
            var schedule = new MonthlySchedule(MonthlySegment.Last, WeekDay.Friday, 1, lastSecond, new Duration(firstOfMonth));

            DateTime expected = LastFriday(firstOfMonth);
            // The last Friday moves to next month only when it is before today. On that Friday
            // itself, 23:59:59 is still ahead.
            if (expected < DateTime.Today)
            {
                expected = LastFriday(firstOfMonth.AddMonths(1));
            }
            AssertNextRun(expected.Add(new TimeSpan(23, 59, 59)), schedule);

            // With all seven weekday flags, the last of their days is the month's last day.
            var anyDay = WeekDay.Monday | WeekDay.Tuesday | WeekDay.Wednesday | WeekDay.Thursday | WeekDay.Friday | WeekDay.Saturday | WeekDay.Sunday;
            // This month's last day at 23:59:59 is never in the past, so no next-month case is
            // needed.
            AssertNextRun(firstOfMonth.AddMonths(1).AddDays(-1).Add(new TimeSpan(23, 59, 59)),
                new MonthlySchedule(MonthlySegment.Last, anyDay, 1, lastSecond, new Duration(firstOfMonth)));
        }

        [Fact]
        public void MonthlyScheduleOnDay31RunsOnTheLastDayOfAShorterMonth()
        {
            // Any three consecutive months include one with fewer than 31 days.
            var lastSecond = new DailyOccurance(new Time(23, 59, 59));
            DateTime firstOfMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // Day 31 every month, starting three months back. The expected run is this month's
            // last day, whether that is the 31st or earlier.
            var schedule = new MonthlySchedule(31, 1, lastSecond, new Duration(firstOfMonth.AddMonths(-3)));
            AssertNextRun(firstOfMonth.AddMonths(1).AddDays(-1).Add(new TimeSpan(23, 59, 59)), schedule);
        }

        private static DateTime LastFriday(DateTime month)
        {
            // One month on from the first, minus a day, is the month's last day. The loop then
            // steps back at most six days to a Friday.
            DateTime day = month.AddMonths(1).AddDays(-1);
            while (day.DayOfWeek != DayOfWeek.Friday)
            {
                day = day.AddDays(-1);
            }
            return day;
        }
    }
}
