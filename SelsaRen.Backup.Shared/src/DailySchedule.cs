using System;
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
    [DataContract]
    public class DailySchedule : RecurringSchedule
    {
        /// <summary>
        /// Shared across all schedules so that times worked out in quick succession still move
        /// forward from each other.
        /// </summary>
        public static DateTime dateNow;

        #region constructors
        public DailySchedule(Int32 everyCountDays, DailyOccurance dailyOccurance, Duration duration) :
            base(dailyOccurance, duration)
        {
            if(everyCountDays < 1)
            {
                throw new ArgumentOutOfRangeException("EveryCountDay parameter must be greater then zero.");
            }

            EveryCountDays = everyCountDays;
        }

        #endregion

        #region properties
        [DataMember(EmitDefaultValue = false)]
        public Int32 EveryCountDays
        {
            get; private set;
        }

        #endregion
        public override string Description
        {
            get 
            {
                return 
                    string.Format("Occurs every {0} day(s) {1}. {2}",
                    EveryCountDays,DailyOccurance.Description ,Duration.Description);
            }
        }

        #region methods

        /// <summary>
        /// Returns how long to wait until the next run, counting from now.
        /// </summary>
        public override TimeSpan GetNextInterval()
        {
            //Check if this is the first scheduled job
            if (dateNow <= DateTime.Now)
            {
                dateNow = DateTime.Now;
            }
            else
            {
                dateNow = dateNow.AddSeconds(1);
            }

            /* Get the date of the next task run */

            // Get the start date of the task
            DateTime date = Duration.StartDate.Date;


            // Check if this is the first run of the task.
            // If the start date is less then now, it means the task won't run today.
            while (date.Date < dateNow.Date)
            {
                date = date + TimeSpan.FromDays(EveryCountDays);
            }


            /* Get the time of the next task run */

            TimeSpan time;
            // Check if the task has to be run more then once in the day.
            // If so, then get the next time that the task should be run.
            while (DailyOccurance.GetTimeIntervalForDate(date, out time))
            {
                // Set the next scheduled task run for the next day.
                date = date + TimeSpan.FromDays(EveryCountDays);
            }
            

            /* Get the total of the next task run */

            // Combine the date and time to get the next task run
            date = date + time;

            dateNow = DateTime.Now;

            return (date - dateNow);
        }

        #endregion
    }
}
