/*
 * Marks some phone cells invalid during validation and selects a range of rows once the grid
 * loads.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class GridScrollBarAnnotationsPreview : PreviewModuleBase {
        public GridScrollBarAnnotationsPreview() {
            InitializeComponent();
        }
        void TableView_ValidateCell(object sender, GridCellValidationEventArgs e) {
            // Only non-null Phone values whose text starts with "(76" fail, e.g. "(760)" fails and
            // "(706)" passes; other columns are untouched.
            if(e.Column.FieldName == "Phone" && e.CellValue != null && e.CellValue.ToString().StartsWith("(76")) {
                e.SetError("Incorrect phone");
                e.IsValid = false;
            }
        }
        void GridControl_Loaded(object sender, RoutedEventArgs e) {
            gridControl.SelectRange(15, 25);
        }
    }
}
