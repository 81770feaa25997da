/*
 * Registers the Bars previews through the generic Add helper of PreviewGroupBase2, which wraps
 * each module type with its header; no constructor arguments are passed, so each control is
 * created with its parameterless constructor.
 */
using DevExpress.Xpf.Previews.Modules;
namespace DevExpress.Xpf.Previews
{
    internal class BarsGroup : PreviewGroupBase2
    {
        public BarsGroup() {
            // Entries keep this call order in the Previews list, since no sorting is applied
            // afterwards.
            Add<DXBarsPreviewModule>("Main Preview");
            Add<DXBarsContextMenusPreviewModule>("Context Menus");
            Add<RadialContextMenuPreviewModule>("Radial Context Menu");
            Add<DXBarsMiscElementsPreviewModule>("Misc Elements");
            Add<BarControlDesignerPreviewModule>("*BarControl");
            Add<BarItemsDesignerPreviewModule>("*Bar Items");
			Add<BarItemsNonLightweightDesignerPreviewModule>("*Bar Items non lightweight");
			Add<ImageColorizerDesignerPreviewModule>("*Image Colorizer");
            Add<DXBarsDesignerPreviewModule>("*DXBars - designer");
            Add<MulticolumnMenusAndHeadersDesignerPreviewModule>("*Multi column menus");
        }

        public override string Header { get { return "Bars"; } }
    }
}
