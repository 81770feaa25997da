/*
 * Expands one master row when the grid loads so the preview opens with a detail visible.
 */
using DevExpress.Utils;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Utils.Serializing;
using DevExpress.Utils.Extensions;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core.Internal;

namespace DevExpress.Xpf.Previews.Modules {
	public partial class GridMasterDetailPreview : PreviewModuleBase {
		public GridMasterDetailPreview() {
			InitializeComponent();
		}
		void GridControl_Loaded(object sender, RoutedEventArgs e) {
			GridControl grid = sender as GridControl;
			// Ignores Loaded events raised by anything that is not a GridControl.
			if(grid == null) return;
			grid.ExpandMasterRow(1, null);
		}
	}
}
