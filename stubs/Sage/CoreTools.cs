// Stands in for Sage 100 (Office Line), Sagede.Core.Tools: the conversion, SQL literal, rounding,
// date and bit helpers 020 calls. Each computes its result.
using System;
using System.Globalization;

namespace Sagede.Core.Tools
{
    public static class ConversionHelper
    {
        private static bool Empty(object value) => value == null || value is DBNull;

        /// <summary>Text of a value as SQL takes it (invariant culture; a date ISO 8601).</summary>
        public static string ToString(object value)
        {
            if (Empty(value)) return "";
            if (value is DateTime d) return d.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>A number as SQL takes it; with round, to at most four places (money).</summary>
        public static string ToString(decimal value, bool round) => (round ? Math.Round(value, 4, MidpointRounding.AwayFromZero) : value).ToString(CultureInfo.InvariantCulture);

        /// <summary>A boolean as Sage stores it (smallint: true -1, false 0).</summary>
        public static short ToDBBoolean(bool value) => (short)(value ? -1 : 0);

        public static bool ToBoolean(this object value)
        {
            if (Empty(value)) return false;
            if (value is string s) return bool.TryParse(s, out var b) ? b : ToDecimal(s) != 0;
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        public static int ToInt32(this object value) => Empty(value) ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        public static short ToInt16(this object value) => Empty(value) ? (short)0 : Convert.ToInt16(value, CultureInfo.InvariantCulture);
        public static decimal ToDecimal(this object value) => Empty(value) ? 0m : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        public static double ToDouble(this object value) => Empty(value) ? 0d : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        public static float ToSingle(this object value) => Empty(value) ? 0f : Convert.ToSingle(value, CultureInfo.InvariantCulture);
        public static DateTime ToDateTime(this object value) => Empty(value) ? DateTime.MinValue : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
    }

    public static class SqlStrings
    {
        /// <summary>A T-SQL string literal (quotes doubled); null gives NULL.</summary>
        public static string ToSqlString(object value) =>
            value == null || value is DBNull ? "NULL" : "'" + ConversionHelper.ToString(value).Replace("'", "''") + "'";
    }

    public static class Mathematic
    {
        /// <summary>Commercial rounding (halves away from zero).</summary>
        public static decimal Round(decimal value, int decimals) => Math.Round(value, decimals, MidpointRounding.AwayFromZero);
    }

    public static class DateTimeHelper
    {
        /// <summary>A T-SQL date literal: the day alone (midnight), or with its time.</summary>
        public static string DateToAdo(DateTime value, bool withTime = false) =>
            "'" + (withTime ? value : value.Date).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";

        /// <summary>Whether SQL Server's datetime holds the date.</summary>
        public static bool IsValidDate(DateTime value) => value >= new DateTime(1753, 1, 1);
    }

    public static class BitOperations
    {
        public static int SetBit(int value, int bit, bool set) => set ? value | bit : value & ~bit;
    }

    /// <summary>The calendar week after DIN 1355 (ISO 8601): weeks start on Monday, week 1 holds the year's first Thursday.</summary>
    public struct CalendarWeekDIN1355
    {
        public int Year { get; }
        public int Week { get; }
        private CalendarWeekDIN1355(int year, int week) { Year = year; Week = week; }

        /// <summary>year * 100 + week, e.g. 201721</summary>
        public int ToInt32 => Year * 100 + Week;

        public static CalendarWeekDIN1355 FromDate(DateTime date)
        {
            var thursday = date.Date.AddDays(3 - ((int)date.DayOfWeek + 6) % 7);
            return new CalendarWeekDIN1355(thursday.Year, (thursday.DayOfYear - 1) / 7 + 1);
        }
    }
}
