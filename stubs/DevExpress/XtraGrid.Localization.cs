// Stands in for DevExpress.XtraGrid.Localization: the grid's texts by id, from the active localizer.
namespace DevExpress.XtraGrid.Localization
{
    /// <summary>
    /// Only seven ids exist here, each with a fixed English text; the DevExpress GridStringId enum
    /// defines many more.
    /// </summary>
    public enum GridStringId
    {
        MenuColumnSortAscending,
        MenuColumnSortDescending,
        MenuColumnClearSorting,
        MenuColumnGroup,
        MenuColumnBestFit,
        FindControlFindButton,
        FindControlClearButton
    }

    public class GridLocalizer
    {
        private static GridLocalizer s_active = new GridLocalizer();

        public static GridLocalizer Active
        {
            get => s_active;
            set => s_active = value ?? new GridLocalizer();
        }

        public virtual string GetLocalizedString(GridStringId id)
        {
            switch (id)
            {
                case GridStringId.MenuColumnSortAscending: return "Sort Ascending";
                case GridStringId.MenuColumnSortDescending: return "Sort Descending";
                case GridStringId.MenuColumnClearSorting: return "Clear Sorting";
                case GridStringId.MenuColumnGroup: return "Group By This Column";
                case GridStringId.MenuColumnBestFit: return "Best Fit";
                case GridStringId.FindControlFindButton: return "Find";
                default: return "Clear";
            }
        }
    }
}
