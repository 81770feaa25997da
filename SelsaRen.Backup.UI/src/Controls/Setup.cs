using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Controls
{
    /// <summary>
    /// Standard .NET date and time format specifiers offered as display choices; each entry is
    /// passed to DateTime.ToString, so only valid specifiers belong here.
    /// </summary>
    static class HelpsArrays
    {
        public static readonly string[] DatesFormats = new string[]
        {
                     "f", //  Long date, short time
                     "F", //  Long date, long time
 
                     "g", //  Short date, short time
                     "G",//  Shortdate, long time
 
                     "d", // Shortdate
                     "D", // Long date
 
                     "R", // RFC1123
 
                     "u",//UniversalSortableDateTimePattern
                     "U",//Universal full date, long time
 
                     "y",//YearMonth 
                     "t",//ShortTime
                     "T"//LongTime
        };
    }
    /// <summary>
    /// One selectable date format entry for a list or combo box.
    /// </summary>
    public class DateFormatItem
    {
        //Gets or sets the displayed format
        public string Display { get; set; }

        //Gets or sets the value of the format
        public string Value { get; set; }
    }
}
