/*
 * Tabbed window preview entry with a fixed header, and a Control getter that builds a new
 * DXTabbedWindow on every read.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class DXTabbedWindowPreview : PreviewBase {
        public override string Header { get { return "TabbedWindow Control"; } }
        public override UserControl Control { get { return new DXTabbedWindow(); } }
    }
}
