/*
 * Presents a data table transposed: each grid row describes one field, and each product record
 * becomes its own column. GetPropertyValue maps a row and column index back to a field and a
 * product.
 */
using System.ComponentModel;

namespace DevExpress.Xpf.Previews.Modules {
    public class GridMultiEditorsList : MultiEditorsListBaseSQLite {
        protected override void CreateColumnCollection() {
            // Three extra slots hold the Field, EditorType and TemplateName columns. With
            // Table.Count 3, the six descriptors are Field at 0, Product #1 to #3 at 1 to 3,
            // EditorType at 4 and TemplateName at 5.
            PropertyDescriptor[] columnDescriptors = new MultiEditorsListPropertyDescriptorSQLite[Table.Count + 3];
            columnDescriptors[0] = new MultiEditorsListPropertyDescriptorSQLite(this, 0, "Field", true);
            for(int i = 1; i < Table.Count + 1; i++) {
                columnDescriptors[i] = new MultiEditorsListPropertyDescriptorSQLite(this, i, "Product #" + i, false);
            }
            columnDescriptors[Table.Count + 1] = new MultiEditorsListPropertyDescriptorSQLite(this, Table.Count + 1, "EditorType", true);
            columnDescriptors[Table.Count + 2] = new MultiEditorsListPropertyDescriptorSQLite(this, Table.Count + 2, "TemplateName", true);
            ColumnCollection = new PropertyDescriptorCollection(columnDescriptors);
        }
        public override object GetPropertyValue(int rowIndex, int columnIndex) {
            if(columnIndex == 0)
                return FieldDescriptions[rowIndex].ColumnName;
            if (columnIndex == Table.Count + 1)
                return FieldDescriptions[rowIndex].EditorDisplayName;
            if (columnIndex == Table.Count + 2)
                return FieldDescriptions[rowIndex].TemplateName;
            // Product columns are offset by one, so column 2 reads the second product.
            return Table[columnIndex - 1][FieldDescriptions[rowIndex].ColumnName];
        }
    }
}
