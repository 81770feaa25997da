using DevExpress.XtraGrid.Localization;

namespace SelsaRen.Common.UI.Classes
{
    /// <summary>The texts of the product's grids; they are the grid's own English texts.</summary>
    public class CustomGridLocalizer : GridLocalizer
    {
    }
}
