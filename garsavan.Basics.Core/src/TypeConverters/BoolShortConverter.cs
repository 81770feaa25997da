/*
 * TypeConverter that turns a bool into a short.
 */
using System;
using System.ComponentModel;

namespace garsavan.Basics.Core.TypeConverters
{
    public class BoolShortConverter : TypeConverter
    {
        public override bool CanConvertFrom(
            ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(bool);
        }

        public override object ConvertFrom(
            ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
            object value)
        {
            // True gives -1 and false gives 0. A non-bool value throws on the unboxing cast, even
            // though CanConvertFrom only accepts bool.
            return ((bool)value ? (short)-1 : (short)0);
        }
    }
}
