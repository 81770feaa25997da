/*
 * Picks each grid cell's template by reading the TemplateName cell of the same row and looking
 * that key up in the grid's resources. An empty name returns null, which leaves WPF to use the
 * default template.
 */
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews.Modules {
    public class GridMultiEditorsTemplateSelector : DataTemplateSelector {
        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container) {
            GridCellData data = (GridCellData)item;
            GridControl grid = ((GridViewBase)data.View).Grid;
            string templateName = grid.GetCellValue(data.RowData.RowHandle.Value, "TemplateName") as string;
            if(!string.IsNullOrEmpty(templateName))
                return (DataTemplate)grid.Resources[templateName];
            return null;
        }
    }
}
