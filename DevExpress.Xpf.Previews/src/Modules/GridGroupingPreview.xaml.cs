/*
 * Opens two of the grid's group rows once the grid has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core.Internal;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class GridGroupingPreview : DataControlPreviewModuleBase {
        public GridGroupingPreview() {
            InitializeComponent();
        }
        void gridControl_Loaded(object sender, RoutedEventArgs e) {
            gridControl.ExpandGroupRow(gridControl.GetRowHandleByVisibleIndex(3));
            // This lookup runs after the first expansion, so it uses visible indices as they stand
            // then.
            gridControl.ExpandGroupRow(gridControl.GetRowHandleByVisibleIndex(4));
        }
    }
}
