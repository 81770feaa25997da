/*
 * Registers two property grid previews, in-place editors first and then the tabbed view, through
 * the generic Add helper, each with a header-like string label.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.PropertyGrid;
using DevExpress.Xpf.PropertyGrid.SearchControl;
using DevExpress.Xpf.Previews.Modules;
using System.Windows;

namespace DevExpress.Xpf.Previews;
class PropertyGridGroup : PreviewGroupBase2 {
    public PropertyGridGroup() {
        Add<PropertyGridInplaceEditors>("PropertyGrid Control");
        Add<PropertyGridTabbedView>("Tabbed View");
    }
    public override string Header => "Property Grid";
}
