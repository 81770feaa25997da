/*
 * Picks a template for an employee detail from the item's runtime type. Job, contact and address
 * details get their own templates. Anything else, null included, gets EmployeePersonalTemplate. If
 * the matching template property was never set, the result is null.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Previews.Data;

namespace DevExpress.Xpf.Previews.Modules {
    public class EmployeeDetailsTemplateSelector : DataTemplateSelector {
        public DataTemplate EmployeeJobTemplate { get; set; }
        public DataTemplate EmployeeContactTemplate { get; set; }
        public DataTemplate EmployeeAddressTemplate { get; set; }
        public DataTemplate EmployeePersonalTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container) {
            if(item is JobDetail)
                return EmployeeJobTemplate;
            if(item is ContactDetail)
                return EmployeeContactTemplate;
            if(item is AddressDetail)
                return EmployeeAddressTemplate;
            return EmployeePersonalTemplate;
        }
    }
}
