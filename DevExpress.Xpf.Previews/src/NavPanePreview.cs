/*
 * NavPane preview for the NavBar group; each Control read constructs a new NavPane module.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class NavPanePreview : PreviewBase {
        public override string Header { get { return "NavPane"; } }
        public override UserControl Control { get { return new NavPane(); } }
    }
}
