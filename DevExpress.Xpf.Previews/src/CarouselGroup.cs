/*
 * Builds the "Carousel" preview group, whose constructor registers one CarouselPreview in the
 * inherited Previews list.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
namespace DevExpress.Xpf.Previews {
    class CarouselGroup : PreviewGroupBase {
        public CarouselGroup() {
            Previews.Add(new CarouselPreview());
        }
        public override string Header { get { return "Carousel"; } }
    }
}
