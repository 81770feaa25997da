/*
 * Provides extension helpers for the schedule types: a deep copy of any ScheduleInfo made by
 * serializing it to memory and reading it back, and index and text helpers for the MonthlySegment
 * and WeekDay flag enums. The IndexOf methods test flags in a fixed order and return the position
 * of the first one set, or -1 if none of the listed flags is set. The ToString overloads add the
 * name of every flag that is set, in the same order, each followed by the separator, and then
 * strip the trailing separators.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.IO;

namespace SelsaRen.Backup.Shared
{
    public static class ScheduleInfoExtension
    {
        /// <summary>
        /// Deep copy an instance and return a new object.
        /// </summary>
        /// <param name="objSource">Source object to be copied.</param>
        /// <returns></returns>
        public static ScheduleInfo Copy(this ScheduleInfo objSource)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // The serializer is built for the abstract base type. Derived schedules still
                // round-trip because ScheduleInfo lists OneTimeSchedule, DailySchedule,
                // WeeklySchedule and MonthlySchedule as known types, so the copy comes back as the
                // same concrete class.
                DataContractSerializer ser = new DataContractSerializer(typeof(ScheduleInfo));
                ser.WriteObject(stream, objSource);
                // Rewinding is required: after WriteObject the position sits at the end of the
                // written data, so reading without it would find nothing to deserialize.
                stream.Position = 0;
                return (ScheduleInfo)ser.ReadObject(stream);
            }
        }
    }

    public static class MonthlySegmentEnumExtension
    {
        /// <summary>
        /// Index of MonthlySegment single flag.
        /// </summary>
        /// <param name="monthlySegment">MonthlySegment flag.</param>
        /// <returns>MonthlySegment index.</returns>
        public static int IndexOf(this MonthlySegment monthlySegment)
        {
            // When several flags are combined, the earliest in this order wins. For example,
            // First|Last returns 0 and Third|Fourth returns 2.
            if (monthlySegment.HasFlag(MonthlySegment.First))
            {
                return 0;
            }

            if (monthlySegment.HasFlag(MonthlySegment.Second))
            {
                return 1;
            }

            if (monthlySegment.HasFlag(MonthlySegment.Third))
            {
                return 2;
            }

            if (monthlySegment.HasFlag(MonthlySegment.Fourth))
            {
                return 3;
            }

            if (monthlySegment.HasFlag(MonthlySegment.Last))
            {
                return 4;
            }

            // Reached only when none of the five listed flags is set, so callers must handle -1
            // before using the result as a list index.
            return -1;
        }

        /// <summary>
        /// To string with separator extension method.
        /// </summary>
        /// <param name="monthlySegment">MonthlySegment flag.</param>
        /// <param name="separator">The separator.</param>
        /// <returns>String representation ofMonthlySegment flag decorated by paramter separator.</returns>
        public static string ToString(this MonthlySegment monthlySegment, char separator)
        {
            string result = string.Empty;

            if (monthlySegment.HasFlag(MonthlySegment.First))
            {
                result += string.Format("first{0}", separator);
            }

            if (monthlySegment.HasFlag(MonthlySegment.Second))
            {
                result += string.Format("second{0}", separator);
            }

            if (monthlySegment.HasFlag(MonthlySegment.Third))
            {
                result += string.Format("third{0}", separator);
            }

            if (monthlySegment.HasFlag(MonthlySegment.Fourth))
            {
                result += string.Format("fourth{0}", separator);
            }

            if (monthlySegment.HasFlag(MonthlySegment.Last))
            {
                result += string.Format("last{0}", separator);
            }

            // TrimEnd removes the separator left after the last name. For example, First|Last with
            // ',' builds "first,last," and returns "first,last". With no flag set the result stays
            // empty.
            result = result.TrimEnd(separator);
            return result;
        }
    }

    public static class WeekDayEnumExtension
    {
        /// <summary>
        /// Index of week day single flag.
        /// </summary>
        /// <param name="dayOfWeek">WeekDay flag.</param>
        /// <returns>WeekDay index.</returns>
        public static int IndexOf(this WeekDay dayOfWeek)
        {
            // Indexes run from Monday at 0 to Sunday at 6. As with the segment version, the first
            // flag set decides the result, so Wed|Sun returns 2.
            if (dayOfWeek.HasFlag(WeekDay.Mon))
            {
                return 0;
            }

            if (dayOfWeek.HasFlag(WeekDay.Tue))
            {
                return 1;
            }

            if (dayOfWeek.HasFlag(WeekDay.Wed))
            {
                return 2;
            }

            if (dayOfWeek.HasFlag(WeekDay.Thu))
            {
                return 3;
            }

            if (dayOfWeek.HasFlag(WeekDay.Fri))
            {
                return 4;
            }

            if (dayOfWeek.HasFlag(WeekDay.Sat))
            {
                return 5;
            }

            if (dayOfWeek.HasFlag(WeekDay.Sun))
            {
                return 6;
            }

            return -1;
        }

        /// <summary>
        /// To string with separator extension method.
        /// </summary>
        /// <param name="dayOfWeek">WeekDay flag.</param>
        /// <param name="separator">The separator.</param>
        /// <returns>String representation of dayOfweek flag decorated by paramter separator.</returns>
        public static string ToString(this WeekDay dayOfWeek, char separator)
        {
            string result = string.Empty;

            if (dayOfWeek.HasFlag(WeekDay.Mon))
            {
                // Each name starts with a space, and only the end is trimmed afterwards. Mon|Fri
                // with ',' becomes " Monday, Friday", keeping the leading space that
                // MonthlySchedule.Description inserts after the segment text.
                result += string.Format(" Monday{0}", separator);
            }

            if (dayOfWeek.HasFlag(WeekDay.Tue))
            {
                result += string.Format(" Tuesday{0}", separator);
            }

            if (dayOfWeek.HasFlag(WeekDay.Wed))
            {
                result += string.Format(" Wednesday{0}", separator);
            }

            if (dayOfWeek.HasFlag(WeekDay.Thu))
            {
                result += string.Format(" Thursday{0}", separator);
            }

            if (dayOfWeek.HasFlag(WeekDay.Fri))
            {
                result += string.Format(" Friday{0}", separator);
            }

            if (dayOfWeek.HasFlag(WeekDay.Sat))
            {
                result += string.Format(" Saturday{0}", separator);
            }

            if (dayOfWeek.HasFlag(WeekDay.Sun))
            {
                result += string.Format(" Sunday{0}", separator);
            }

            result = result.TrimEnd(separator);
            return result;
        }
    }
}
