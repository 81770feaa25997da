/*
 * Declares the Charts group and its six preview wrappers; the group constructor adds one instance
 * of each wrapper to Previews in a fixed order, and each wrapper pairs a header string with a
 * getter that returns a new chart module control on every read.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;

namespace DevExpress.Xpf.Previews
{
    internal class ChartsGroup : PreviewGroupBase
    {
        public ChartsGroup() {
            Previews.Add(new Diagram2DPreview());
            Previews.Add(new Diagram3DPreview());
            Previews.Add(new SimpleDiagramPreview());
            Previews.Add(new RadarPolarPreview());
            Previews.Add(new Chart3DPreview());
            Previews.Add(new ChartDesignerPreview());
        }
        public override string Header { get { return "Charts"; } }
    }

    /// <summary>
    /// Header strings, including the ampersand here and the leading asterisk on the designer entry,
    /// are returned exactly as written; no formatting is applied.
    /// </summary>
    class RadarPolarPreview : PreviewBase
    {
        public override string Header { get { return "Radar&Polar Charts"; } }
        /// <summary>
        /// A new control is built on each read, so callers that read Control twice get two separate
        /// instances.
        /// </summary>
        public override UserControl Control { get { return new RadarPolarDiagram(); } }
    }

    class Chart3DPreview : PreviewBase
    {
        public override string Header { get { return "3D Chart"; } }
        public override UserControl Control { get { return new Chart3D(); } }
    }

    class Diagram2DPreview : PreviewBase
    {
        public override string Header { get { return "2D XY-Diagram"; } }
        public override UserControl Control { get { return new Diagram2D(); } }
    }

    class Diagram3DPreview : PreviewBase
    {
        public override string Header { get { return "3D XY-Diagram"; } }
        public override UserControl Control { get { return new Diagram3D(); } }
    }

    class SimpleDiagramPreview : PreviewBase
    {
        public override string Header { get { return "Simple Diagram"; } }
        public override UserControl Control { get { return new SimpleDiagram(); } }
    }

    class ChartDesignerPreview : PreviewBase
    {
        public override string Header { get { return "*Chart Designer"; } }
        public override UserControl Control { get { return new ChartDesignerModule(); } }
    }
}
