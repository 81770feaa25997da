/*
 * Holds an image Source; each read of Image builds a new Image element showing it.
 */
using DevExpress.Xpf.Carousel;

namespace DevExpress.Xpf.Previews.Modules {
    public class ViewModel {
        public System.Windows.Media.ImageSource Source { get; set; }
        public System.Windows.Controls.Image Image { get { return new System.Windows.Controls.Image() { Source = Source }; } }
    }
}
