/*
 * Internal preview entry for the tile bar module.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews;
internal class TileBarPreview : PreviewBase {
    public override string Header => "TileBar";
    /// <summary>
    /// Fully qualified because the bare name would resolve to this class.
    /// </summary>
    public override UserControl Control => new DevExpress.Xpf.Previews.Modules.TileBarPreview();
}
