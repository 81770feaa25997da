/*
 * Groups five dashboard previews under the Dashboard header. Each entry pairs a fixed header with
 * a getter that builds a new module view on every read. The Add order in the constructor sets the
 * list order, which differs from the order in which the classes are declared.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews;
class DashboardGroup : PreviewGroupBase {
    public DashboardGroup() {
        // Cards comes first; the clustered map entry is added fourth although its class is
        // declared second.
        Previews.Add(new CardsDashboardPreview());
        Previews.Add(new PiePivotDashboardPreview());
        Previews.Add(new MapsDashboardPreview());
        Previews.Add(new ClusterizationMapDashboardPreview());
        Previews.Add(new GaugeGridParametersDashboardPreview());
    }
    public override string Header { get { return "Dashboard"; } }
}
class CardsDashboardPreview : PreviewBase {
    public override string Header { get { return "Cards"; } }
    public override UserControl Control { get { return new CardsDashboardModule(); } }
}
class ClusterizationMapDashboardPreview : PreviewBase {
    public override string Header { get { return "Clustered Map"; } }
    public override UserControl Control { get { return new ClusterizationMapDashboardModule(); } }
}
class GaugeGridParametersDashboardPreview : PreviewBase {
    /// <summary>
    /// Its module type is GaugeGridParametersModule, without the Dashboard suffix that the other
    /// modules use.
    /// </summary>
    public override string Header { get { return "Gauge and Grid with Parameters"; } }
    public override UserControl Control { get { return new GaugeGridParametersModule(); } }
}
class MapsDashboardPreview : PreviewBase {
    public override string Header { get { return "Maps"; } }
    public override UserControl Control { get { return new MapsDashboardModule(); } }
}
class PiePivotDashboardPreview : PreviewBase {
    public override string Header { get { return "Pie and Pivot"; } }
    public override UserControl Control { get { return new PiePivotDashboardModule(); } }
}
