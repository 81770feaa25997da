/*
 * Defines a TreeMap group whose single preview builds the groups module view.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews;
class TreeMapGroup : PreviewGroupBase {
    public TreeMapGroup() {
        Previews.Add(new TreeMapPreview());
    }
    public override string Header { get { return "TreeMap"; } }
}
class TreeMapPreview : PreviewBase {
    public override string Header { get { return "TreeMap Groups"; } }
    /// <summary>
    /// The entry and module names differ; this builds TreeMapGroupsPreview.
    /// </summary>
    public override UserControl Control { get { return new TreeMapGroupsPreview(); } }
}
