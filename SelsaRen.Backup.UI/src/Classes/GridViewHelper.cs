using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace SelsaRen.Backup.UI.Classes
{
    /// <summary>
    /// The selection rules the console's grids share: rows are checked with a check box column
    /// (multi selection) or one at a time (single selection); a right click acts on the row under
    /// the mouse; the pop-up menus get "Select all" and "Clear selection".
    /// </summary>
    public class GridViewHelper
    {
        public GridViewHelper(GridView gridView)
        {
            GridView = gridView;
        }

        public GridView GridView { get; }

        public void SetupMultiSelection()
        {
            GridView.OptionsSelection.MultiSelect = true;
            GridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
        }

        public void SetupSingleSelection()
        {
            GridView.OptionsSelection.MultiSelect = false;
            GridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
        }

        /// <summary>The handles of the checked rows; in single selection, the focused row.</summary>
        public int[] GetCheckedRows()
        {
            return GridView.GetSelectedRows().Where(handle => handle >= 0).ToArray();
        }

        public List<T> GetCheckedRowsObjects<T>() where T : class
        {
            return GetCheckedRows().Select(handle => GridView.GetRow(handle) as T).Where(row => row != null).ToList();
        }

        /// <summary>Narrows the columns wider than <paramref name="maxWidth"/> (after a best fit).</summary>
        public void CheckColumnWidth(int maxWidth)
        {
            foreach (GridColumn column in GridView.Columns)
            {
                if (column.Width > maxWidth)
                    column.Width = maxWidth;
            }
        }

        /// <summary>A right click on a row that is not checked checks it alone, so the menu acts on it.</summary>
        public void GridView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            GridHitInfo hitInfo = GridView.CalcHitInfo(e.Location);
            if (hitInfo.InRow && !GridView.IsRowSelected(hitInfo.RowHandle))
            {
                GridView.ClearSelection();
                GridView.FocusedRowHandle = hitInfo.RowHandle;
                GridView.SelectRow(hitInfo.RowHandle);
            }
        }

        /// <summary>The grid's own column menu is not offered; the control shows its pop-up menu itself.</summary>
        public void GridView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (e.MenuType == GridMenuType.Column)
                e.Allow = false;
        }

        /// <summary>The check box column's header is drawn as the grid draws it.</summary>
        public void GridView_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
        }

        /// <summary>Adds "Select all" and "Clear selection" to the pop-up menu at <paramref name="index"/> (-1: at the end).</summary>
        public void AddBarItemLinkToExistingPopup(PopupMenu popupMenu, int index)
        {
            var selectAll = new BarButtonItem(popupMenu.Manager, "Select all");
            selectAll.ItemClick += (sender, e) => GridView.SelectAll();
            var clear = new BarButtonItem(popupMenu.Manager, "Clear selection");
            clear.ItemClick += (sender, e) => GridView.ClearSelection();
            int position = index < 0 ? popupMenu.ItemLinks.Count : index;
            popupMenu.ItemLinks.Insert(position, selectAll).BeginGroup = true;
            popupMenu.ItemLinks.Insert(position + 1, clear);
        }
    }
}
