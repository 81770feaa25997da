/*
 * Carousel preview entry with a fixed header; every read of Control creates a separate new
 * Modules.Carousel instance.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class CarouselPreview : PreviewBase {
        public override string Header { get { return "Carousel"; } }
        public override UserControl Control { get { return new Modules.Carousel(); } }
    }
}
