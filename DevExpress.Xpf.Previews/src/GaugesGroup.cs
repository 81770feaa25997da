/*
 * Groups the circular and linear gauge previews under one Gauges header, with circular first. Each
 * Control getter builds a new gauge module view.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews;
class GaugesGroup : PreviewGroupBase {
    public GaugesGroup() {
        Previews.Add(new CircularGaugeControlPreview());
        Previews.Add(new LinearGaugeControlPreview());
    }
    public override string Header { get { return "Gauges"; } }
}
class CircularGaugeControlPreview : PreviewBase {
    public override string Header { get { return "Circular Gauge"; } }
    /// <summary>
    /// The module type drops the Control suffix that this entry class carries.
    /// </summary>
    public override UserControl Control { get { return new CircularGaugePreview(); } }
}
class LinearGaugeControlPreview : PreviewBase {
    public override string Header { get { return "Linear Gauge"; } }
    public override UserControl Control { get { return new LinearGaugePreview(); } }
}
