/*
 * Wraps the tile navigation pane module as a preview entry.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews;
class TileNavPanePreview : PreviewBase {
    public override string Header => "TileNavPane";
    /// <summary>
    /// Fully qualified because the bare name would resolve to this class.
    /// </summary>
    public override UserControl Control => new DevExpress.Xpf.Previews.Modules.TileNavPanePreview();
}
