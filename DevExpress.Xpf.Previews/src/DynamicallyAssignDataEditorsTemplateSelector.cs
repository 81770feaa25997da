/*
 * Chooses an editor template for a property. It looks up a resource whose key is the property's
 * DisplayAttribute description, or its name if there is no description. If no DataTemplate is
 * found under that key, the base selector is used.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews {
    public class DynamicallyAssignDataEditorsTemplateSelector : DataTemplateSelector {
        public override DataTemplate SelectTemplate(object item, DependencyObject container) {
            // The item must be a PropertyDescriptor and the container a FrameworkElement, or these
            // casts throw.
            var el = (FrameworkElement)container;
            var template = el.TryFindResource(GetTemplateName((PropertyDescriptor)item)) as DataTemplate;
            return template ?? base.SelectTemplate(item, container);
        }

        public static string GetTemplateName(PropertyDescriptor property) {
            // The property must carry a DisplayAttribute, because att is used without a null
            // check.
            var att = (DisplayAttribute)property.Attributes[typeof(DisplayAttribute)];
            return att.GetDescription() ?? att.GetName();
        }
    }
}
