/*
 * An immutable time of day with whole-second precision, validated to 00:00:00 through 23:59:59. It
 * compares and hashes by value, converts to TimeSpan, and formats either by culture or as a phrase
 * such as "every 2 hour(s)". Its members are serialized under the short names a, b and c.
 */
using System;
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
    [DataContract]
    public class Time
    {
        /// <summary>
        /// Each part is range-checked separately. 24:00:00 and 12:60:00 both throw.
        /// </summary>
        public Time(Int32 hour, Int32 minute, Int32 second)
        {
            if (hour < 0 || hour > 23)
            {
                throw new ArgumentOutOfRangeException("hour", "Hours must be between 0 and 23 inclusive");
            }
            if (minute < 0 || minute > 59)
            {
                throw new ArgumentOutOfRangeException("minute", "Minutes must be between 0 and 59 inclusive");
            }
            if (second < 0 || second > 59)
            {
                throw new ArgumentOutOfRangeException("second", "Seconds must be between 0 and 59 inclusive");
            }

            Hour = hour;
            Minute = minute;
            Second = second;
        }

        public Time(Time time) : this(time.Hour, time.Minute, time.Second) { }

        /// <summary>
        /// Only the hour, minute and second components are used, so days are dropped: 1.02:03:04
        /// becomes 02:03:04. A negative span has negative components and throws.
        /// </summary>
        public Time(TimeSpan time) : this(time.Hours, time.Minutes, time.Seconds) { }

        /// <summary>
        /// Get the hours for this time
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "a")]
        public Int32 Hour { get; private set; }

        /// <summary>
        /// Get the minutes for this time
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "b")]
        public Int32 Minute { get; private set; }

        /// <summary>
        /// Get the seconds for this time
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "c")]
        public Int32 Second { get; private set; }

        #region EqualsGetHashCode

        public override bool Equals(Object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            // Exact type match, so an instance of a derived type never equals a Time.
            if (obj.GetType() != typeof(Time))
            {
                return false;
            }
            return Equals((Time)obj);
        }

        public bool Equals(Time other)
        {
            return other.Hour == Hour && 
                   other.Minute == Minute && 
                   other.Second == Second;
        }

        /// <summary>
        /// Built from the same three fields Equals compares, so equal times hash alike. unchecked
        /// lets the multiplication wrap instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var result = Hour;
                result = (result*397) ^ Minute;
                result = (result*397) ^ Second;
                return result;
            }
        }

        #endregion EqualsGetHashCode

        #region Stringifications
        public string ToLongTimeString()
        {
            // The date part is a placeholder so the time can be formatted through the current
            // culture.
            return new DateTime(1, 1, 1, Hour, Minute, Second).ToLongTimeString();
        }

        /// <summary>
        /// Example: 01:30:00 gives "every 1 hour(s) 30 minute(s)". 00:00:00 gives an empty string.
        /// </summary>
        public string ToSentenceTimeString()
        {
            string resultTime = string.Empty;

            if (Hour != 0 || Minute != 0 || Second != 0)
                resultTime = resultTime + "every";
            if (Hour != 0)
                resultTime = resultTime + string.Format(" {0} hour(s)", Hour);
            if (Minute != 0)
                resultTime = resultTime + string.Format(" {0} minute(s)", Minute);
            if( Second != 0)
                resultTime = resultTime + string.Format(" {0} second(s)", Second); 

            return resultTime;
        }

        public string ToShortTimeString()
        {
            return new DateTime(1, 1, 1, Hour, Minute, Second).ToShortTimeString();
        }

        public override string ToString()
        {
            // Zero-padded 24-hour form, for example 07:05:09.
            return string.Format("{0:00}:{1:00}:{2:00}", Hour, Minute, Second);
        }

        public TimeSpan ToTimeSpan()
        {
            return new TimeSpan(Hour,Minute,Second);
        }

        #endregion Stringifications
    }
}
