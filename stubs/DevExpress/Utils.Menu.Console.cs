// Stands in for the rest of DevExpress.Utils.Menu that 006 uses: hidden items, check items and pop-up menus.
namespace DevExpress.Utils.Menu
{
    public partial class DXMenuItem
    {
        public bool Visible { get; set; } = true;

        public void OnClick() => PerformClick();
    }

    public class DXMenuCheckItem : DXMenuItem
    {
        public DXMenuCheckItem(string caption) : base(caption)
        {
        }

        public bool Checked { get; set; }
    }

    public class DXPopupMenu : DXSubMenuItem
    {
        public DXPopupMenu() : base("")
        {
        }
    }
}
