/*
 * Describes one named report parameter. The value is stored as text, and DataType says which
 * simple type that text stands for.
 */
using System;


namespace garsavan.Basics.Sage.Helpers.Printing
{
	[Obsolete("Seit Sage 9.0.8 gibt es in der garsavan.Basics.Sage im Namespace PrintingV2 die neueste, stabilste Version des PrintHelpers; bitte diesen verwenden!")]
	public class ReportParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public SimpleDataType DataType { get; set; }

        /// <summary>
        /// Undefined is 0, so a new ReportParameter whose DataType is never set reads as Undefined.
        /// </summary>
        public enum SimpleDataType
        {
            Undefined = 0,
            Boolean = 1,
            Integer = 2,
            Decimal = 3,
            Date = 4,
            String = 5,
            DateTime = 6,
            Time = 7,
            Duration = 8,
        }
    }
}
