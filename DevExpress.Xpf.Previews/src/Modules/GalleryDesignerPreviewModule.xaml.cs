/*
 * Code-behind that only builds the preview view's UI from markup.
 */
using System.Windows;

namespace DevExpress.Xpf.Previews.Modules {
	public partial class GalleryDesignerPreviewModule : PreviewModuleBase {
		public GalleryDesignerPreviewModule() {
			InitializeComponent();
		}
	}
}
