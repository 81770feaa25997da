/*
 * Works out when, within a single day, a schedule fires: either once at a fixed time, or
 * repeatedly at a fixed interval inside a start/end window. The constructor used decides Type, and
 * Type decides which Time properties are filled and read. DailySchedule.GetNextInterval calls
 * GetTimeIntervalForDate for each candidate date and moves to a later date for as long as it
 * returns true. When it returns false, the out time becomes the run's time of day. Each check
 * reads and advances the static DailySchedule.dateNow, which is shared with DailySchedule itself.
 */
using System;
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
    [DataContract]
    public class DailyOccurance
    {
        #region contructors
        /// <summary>
        /// Fixed-time form: only OnceAt is set, so the interval and window properties stay null.
        /// </summary>
        public DailyOccurance(Time onceAt)
        {
            OnceAt = onceAt;
            Type = DailyOccuranceType.OnceAt;
        }

        /// <summary>
        /// Recurring form. A null start becomes midnight. A null end, or an end of exactly
        /// 00:00:00, becomes 23:59:59, so a window such as 08:00 to 00:00:00 runs to the end of the
        /// day.
        /// </summary>
        public DailyOccurance(Time everyCountTime, Time startAtTime, Time endAtTime)
        {
            EveryCountTime = everyCountTime;

            if(startAtTime == null)
            {
                StartAtTime = new Time(0, 0, 0);
            }
            else
            {
                StartAtTime = startAtTime;
            }
            
            if(endAtTime == null || endAtTime.Equals(new Time(0,0,0)))
            {
                EndAtTime = new Time(23, 59, 59);
            }
            else
            {
                EndAtTime = endAtTime;
            }

            Type = DailyOccuranceType.EveryTime;
        }
        #endregion

        #region properties
        /// <summary>
        /// Human-readable text, for example "at 9:00:00 AM" or "every 2 hour(s) between 8:00:00 AM
        /// and 6:00:00 PM"; the time format follows the current culture.
        /// </summary>
        public string Description
        {
            get
            {
                string description = string.Empty;
                if(Type == DailyOccuranceType.OnceAt)
                {
                    description = string.Format("at {0}", OnceAt.ToLongTimeString());
                }
                else
                {
                    description = string.Format("{0} between {1} and {2}",
                        EveryCountTime.ToSentenceTimeString(),
                        StartAtTime.ToLongTimeString(), EndAtTime.ToLongTimeString());

                }

                return description;
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public Time EndAtTime
        {
            get; private set;
        }

        [DataMember(EmitDefaultValue = false)]
        public Time EveryCountTime
        {
            get; private set;
        }

        [DataMember(EmitDefaultValue = false)]
        public Time OnceAt
        {
            get; private set;
        }

        [DataMember(EmitDefaultValue = false)]
        public Time StartAtTime
        {
            get; private set;
        }

        [DataMember(EmitDefaultValue = false)]
        public DailyOccuranceType Type
        {
            get; private set;
        }
        #endregion


        #region public methods
        /// <summary>
        /// Returns true when the given date can no longer host a run, so the caller should try a
        /// later date. On false, time is the time of day of the next run on that date.
        /// </summary>
        public bool GetTimeIntervalForDate(DateTime date, out TimeSpan time)
        {
            // Check if fixed or recurring is selected
            if (Type == DailyOccuranceType.OnceAt)
            {
                return GetFixedTimeInterval(date, out time);
            }
            else
            {
                return GetRecurringTimeInterval(date, out time);
            }
        }
        #endregion

        #region private methods

        private bool GetFixedTimeInterval(DateTime date, out TimeSpan time)
        {
            // The fixed run time is reported whatever the result, so the caller simply adds it to
            // the date it settles on.
            time = OnceAt.ToTimeSpan();

            //Check if this is the first scheduled job
            if (DailySchedule.dateNow <= DateTime.Now)
            {
                // Resynchronise the shared clock with the real time when it has fallen behind.
                DailySchedule.dateNow = DateTime.Now;
            }
            else
            {
                // Otherwise nudge it forward 10 ms so each repeated check sees a strictly later
                // "now".
                DailySchedule.dateNow = DailySchedule.dateNow.AddMilliseconds(10);
            }

            // Check if a backup has happened on that date
            if (date < DailySchedule.dateNow.Date)
            {
                // The whole date is in the past.
                return true;               
            }

            // Check if the time has passed on that same date
            else if (date == DailySchedule.dateNow.Date && time < DailySchedule.dateNow.TimeOfDay)
            {
                // Same day, but the slot has already gone. For example, OnceAt 09:00 checked at
                // 14:30 gives true, and the caller moves on by EveryCountDays.
                return true;
            }

            // A future date, or today before the slot: the run can go ahead at OnceAt.
            return false;
        }

        private bool GetRecurringTimeInterval(DateTime date, out TimeSpan time)
        {

            // Dates after today keep this first slot of the window.
            time = StartAtTime.ToTimeSpan();

            //Check if this is the first scheduled job
            if (DailySchedule.dateNow <= DateTime.Now)
            {
                DailySchedule.dateNow = DateTime.Now;
            }
            else
            {
                // Step the shared clock by one second here, not by the 10 ms used for fixed times.
                DailySchedule.dateNow = DailySchedule.dateNow.AddSeconds(1);
            }

            // Check if a backup has happened on that date
            if (date < DailySchedule.dateNow.Date)
            {
                return true;
            }

            // For today, step from the window start by the interval until reaching a slot that is
            // not earlier than now.
            if (date == DailySchedule.dateNow.Date)
            {
                //To set the next hour for a recurring task
                while (time < DailySchedule.dateNow.TimeOfDay)
                {
                    if (EveryCountTime.ToTimeSpan() <= TimeSpan.Zero)
                    {
                        // A zero interval can never advance past now, so the day is given up
                        // instead of looping forever.
                        return true;
                    }
                    // Example: start 08:00, every 2h, now 13:15 gives 08:00, 10:00, 12:00, 14:00,
                    // so 14:00 is the next run.
                    time = time + EveryCountTime.ToTimeSpan();
                }

                // Check if the interval has passed the end date or the end time
                if (time > TimeSpan.FromDays(1) || time > EndAtTime.ToTimeSpan())
                {
                    // A slot beyond the window end counts as a used-up day. With end 18:00, a
                    // check at 17:30 still yields 18:00 (equal is allowed), while one at 18:30
                    // yields 20:00 and returns true.
                    return true;
                }
            }

            // The slot fits today's window, or the date is in the future.
            return false;
        }

        #endregion

    }
}
