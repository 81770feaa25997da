/*
 * Groups the palette and SVG previews under an Internal header; their headers start with an
 * asterisk, unlike the other previews here.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;

namespace DevExpress.Xpf.Previews;

class InternalGroup : PreviewGroupBase {
    public InternalGroup() {
        Previews.Add(new PalettePreview());
        Previews.Add(new SvgPreview());
    }
    public override string Header { get { return "Internal"; } }
}

class SvgPreview : PreviewBase {
    public override string Header { get { return "*SVG Preview"; } }
    /// <summary>
    /// Uses the full UserControl name because System.Windows.Controls is not imported in this file.
    /// </summary>
    public override System.Windows.Controls.UserControl Control { get { return new SVGMainPreview(); } }
}

class PalettePreview : PreviewBase {
    public override string Header { get { return "*Palette Preview"; } }
    /// <summary>
    /// The module type is also qualified, since the bare name resolves to this class.
    /// </summary>
    public override System.Windows.Controls.UserControl Control { get { return new DevExpress.Xpf.Previews.Modules.PalettePreview(); } }
}
