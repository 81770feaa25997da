/*
 * Groups two map previews, shapes first and then the editor, under the Map header. Each getter
 * creates a new map module view on every read.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews;
class MapGroup : PreviewGroupBase {
    public MapGroup() {
        Previews.Add(new MapShapesPreview());
        Previews.Add(new MapEditorPreview());
    }
    public override string Header { get { return "Map"; } }
}
class MapShapesPreview : PreviewBase {
    public override string Header { get { return "Map Shapes"; } }
    /// <summary>
    /// The header and module names differ: this entry builds DXMapShapes.
    /// </summary>
    public override UserControl Control { get { return new DXMapShapes(); } }
}
class MapEditorPreview : PreviewBase {
    public override string Header { get { return "Map Editor"; } }
    public override UserControl Control { get { return new DXMapEditor(); } }
}
