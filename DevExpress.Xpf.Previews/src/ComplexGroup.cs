/*
 * Groups five large-control previews (data grid, data form, scheduler, dashboard and office
 * controls) under the Complex header. Each preview's Control getter creates a new module view on
 * every read. ComplexPreviewWindow's ViewModel builds its list from this group, so the Add order
 * below is the order shown there.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews;
class ComplexGroup : PreviewGroupBase {
    public ComplexGroup() {
        // Added first, so it is the entry the window's ViewModel selects on start.
        Previews.Add(new DataGridsPreview());
        Previews.Add(new DataFormPreview());
        Previews.Add(new SchedulersPreview());
        Previews.Add(new DashboardPreview());
        Previews.Add(new OfficeControlsPreview());
    }
    public override string Header { get { return "Complex"; } }
}
class DataGridsPreview : PreviewBase {
    public override string Header { get { return "Data Grid"; } }
    public override UserControl Control { get { return new DataGrids(); } }
}
class OfficeControlsPreview : PreviewBase {
    public override string Header { get { return "Office Controls"; } }
    public override UserControl Control { get { return new OfficeControls(); } }
}
class SchedulersPreview : PreviewBase {
    public override string Header { get { return "Scheduler"; } }
    public override UserControl Control { get { return new Schedulers(); } }
}
class DataFormPreview : PreviewBase {
    public override string Header { get { return "Data Form"; } }
    public override UserControl Control { get { return new DataForm(); } }
}

class DashboardPreview : PreviewBase {
    /// <summary>
    /// The header text differs from the class name; the view it builds is the Dashboard module.
    /// </summary>
    public override string Header { get { return "Charts & Pivot"; } }
    public override UserControl Control { get { return new Dashboard(); } }
}
