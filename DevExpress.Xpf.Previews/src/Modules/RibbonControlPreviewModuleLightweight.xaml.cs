/*
 * Turns on the static lightweight flag for bar item link controls while this ribbon preview is
 * shown, and turns it off when the view unloads. After loading, it patches the status bar's tree
 * for Thumb elements.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;

namespace DevExpress.Xpf.Previews.Modules {
	public partial class RibbonControlPreviewModuleLightweight : PreviewModuleBase {
		public RibbonControlPreviewModuleLightweight() {
			// Set before InitializeComponent, so the flag is already on while the markup builds
			// the ribbon.
			LightweightBarItemLinkControl.StaticIsEnabled = true;
			InitializeComponent();

			Loaded += DXRibbon2010_Loaded;
			Unloaded += DXRibbon2010_UnLoaded;
		}

		void DXRibbon2010_UnLoaded(object sender, RoutedEventArgs e) {
			LightweightBarItemLinkControl.StaticIsEnabled = false;
		}

		/// <summary>
		/// Chains to this(), so the ribbon exists and the handlers are attached before the style
		/// and simplified-mode options are applied.
		/// </summary>
		public RibbonControlPreviewModuleLightweight(RibbonStyle ribbonStyle, bool allowSimplifiedRibbon, bool isSimplified) : this() {
			this.ribbonControl1.RibbonStyle = ribbonStyle;
			ribbonControl1.AllowSimplifiedRibbon = allowSimplifiedRibbon;
			ribbonControl1.IsSimplified = isSimplified;
		}
		void DXRibbon2010_Loaded(object sender, RoutedEventArgs e) {
			RibbonTreeHelper.Patch(this.ribbonStatusBar1, typeof(System.Windows.Controls.Primitives.Thumb));
		}
	}
}
