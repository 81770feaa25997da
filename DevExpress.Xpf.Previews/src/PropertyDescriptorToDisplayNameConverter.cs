/*
 * Converts a PropertyDescriptor into the Name from its DisplayAttribute. Unlike the template
 * selector, it never uses the description. The value must be a PropertyDescriptor that carries a
 * DisplayAttribute, or the casts or the lookup fail. Converting back is not supported.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Windows.Data;

namespace DevExpress.Xpf.Previews {
    public class PropertyDescriptorToDisplayNameConverter : IValueConverter {

        #region IValueConverter Members

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            var property = (System.ComponentModel.PropertyDescriptor)value;
            var displayAtt = (DisplayAttribute)property.Attributes[typeof(DisplayAttribute)];
            return displayAtt.GetName();
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }

        #endregion
    }
}
