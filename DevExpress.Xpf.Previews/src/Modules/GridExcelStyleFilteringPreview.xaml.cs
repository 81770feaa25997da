/*
 * Opens the Excel-style filter popup of the grid's first column as soon as the grid loads. The
 * loaded handler finds that column's header in the visual tree, then the popup editor inside the
 * header, and forces a layout pass before opening it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Core.Native;
using System.ComponentModel.DataAnnotations;
using DevExpress.Data.Filtering;
using DevExpress.Data;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class GridExcelStyleFilteringPreview: PreviewModuleBase  {
        public GridExcelStyleFilteringPreview() {
            InitializeComponent();
        }
        PopupBaseEdit FindPopup(DataControlBase grid, ColumnBase column) {
            GridColumnHeader header = (GridColumnHeader)LayoutHelper.FindElement(grid, e => e is GridColumnHeader && e.DataContext == column);
            if (header == null) return null;
            header.ShowFilterButtonOnHover = false;
            PopupBaseEdit popup = (PopupBaseEdit)LayoutHelper.FindElement(header, e => e is PopupBaseEdit);
            // Runs the pending layout so the header change takes effect before the caller opens
            // the popup.
            grid.UpdateLayout();
            return popup;
        }
        private void GridControl_Loaded(object sender, RoutedEventArgs e) {
            GridControl grid = sender as GridControl;
            if (grid == null) return;
            PopupBaseEdit popup = FindPopup(grid, grid.Columns[0]);
            // Nothing is opened when the header or its popup is not found in the visual tree.
            if (popup != null)
                popup.IsPopupOpen = true;
        }
    }
}
