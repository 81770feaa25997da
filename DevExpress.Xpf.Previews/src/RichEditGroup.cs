/*
 * Builds the "RichEdit" group: the constructor first adds the full editor previews, the one with a
 * Ribbon and then the one with Bars, and follows them with five dialog previews for font,
 * paragraph, style, page setup, and borders and shading.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
namespace DevExpress.Xpf.Previews {
    class RichEditGroup : PreviewGroupBase {
        public RichEditGroup() {
            Previews.Add(new RichEditWithRibbonPreview());
            Previews.Add(new RichEditWithBarsPreview());
            Previews.Add(new RichEditFontPreview());
            Previews.Add(new RichEditParagraphPreview());
            Previews.Add(new RichEditStylePreview());
            Previews.Add(new RichEditPageSetupPreview());
            Previews.Add(new RichEditBordersAndShadingPreview());
        }
        public override string Header { get { return "RichEdit"; } }
    }
}
