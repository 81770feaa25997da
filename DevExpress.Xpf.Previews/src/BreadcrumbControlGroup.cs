/*
 * Defines a Breadcrumb group with a single preview whose Control getter returns a new breadcrumb
 * module view.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews;
class BreadcrumbControlGroup : PreviewGroupBase {
    public BreadcrumbControlGroup() {
        Previews.Add(new BreadcrumbControlControlPreview());
    }
    public override string Header { get { return "Breadcrumb"; } }
}
class BreadcrumbControlControlPreview : PreviewBase {
    public override string Header => "Breadcrumb";
    /// <summary>
    /// Expression-bodied, so each read creates a separate control instance.
    /// </summary>
    public override UserControl Control => new BreadcrumbPreview();
}
