/*
 * Context menu preview page whose constructor only loads its markup through InitializeComponent,
 * adding no behavior of its own.
 */
using System.Windows;
using System.Windows.Resources;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Bars.Customization;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Previews.Modules
{
	public partial class DXBarsContextMenusPreviewModule : PreviewModuleBase
	{
		public DXBarsContextMenusPreviewModule()
		{
			InitializeComponent();
		}
	}
}
