/*
 * TreeView preview in the Standard Controls group; each Control read returns a new
 * Modules.TreeView.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class TreeViewPreview : PreviewBase {
        public override string Header { get { return "TreeView"; } }
        public override UserControl Control { get { return new Modules.TreeView(); } }
    }
}
