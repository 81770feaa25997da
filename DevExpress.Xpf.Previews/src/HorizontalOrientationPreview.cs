/*
 * Horizontal NavBar preview for the NavBar group; each Control read creates a new
 * HorizontalOrientationView.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class HorizontalOrientationPreview : PreviewBase {
        public override string Header { get { return "Horizontal NavBar"; } }
        public override UserControl Control { get { return new HorizontalOrientationView(); } }
    }
}
