// Stands in for DevExpress.Utils.Menu (DXMenuItem, DXSubMenuItem) and DevExpress.XtraGrid.Menu (GridViewMenu) as
// 020's GridViewClassMenu uses them: a grid view's context menu whose items a derived menu creates, shown as a
// Windows Forms context menu over the grid; a click goes to the menu's OnMenuItemClick.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem(string caption) { Caption = caption; }
        public string Caption { get; set; }
        public object Tag { get; set; }
        public bool BeginGroup { get; set; }
        public bool Enabled { get; set; } = true;
        public Image Image { get; set; }
        public event EventHandler Click;
        internal void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem(string caption) : base(caption) { }
        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();
    }

    public class DXMenuItemCollection : System.Collections.ObjectModel.Collection<DXMenuItem> { }

    public class DXMenuItemClickEventArgs : EventArgs
    {
        public DXMenuItemClickEventArgs(DXMenuItem item) { Item = item; }
        public DXMenuItem Item { get; }
        public bool Handled { get; set; }
    }
}

namespace DevExpress.XtraGrid.Menu
{
    public class GridViewMenu
    {
        public GridViewMenu(GridView view) { View = view; }
        public GridView View { get; }
        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();

        /// <summary>Raised on a click before the menu handles it; a handler that sets Handled keeps the menu from it.</summary>
        public event EventHandler<DXMenuItemClickEventArgs> ItemClick;

        protected virtual void CreateItems() { }
        protected virtual void OnMenuItemClick(object sender, EventArgs e) => RaiseClickEvent(sender, e);

        protected bool RaiseClickEvent(object sender, EventArgs e)
        {
            var args = new DXMenuItemClickEventArgs(sender as DXMenuItem);
            ItemClick?.Invoke(this, args);
            return args.Handled;
        }

        protected DXMenuItem CreateMenuItem(string caption, Image image, object svgImage, object tag, bool enabled, bool beginGroup)
        {
            var item = new DXMenuItem(caption) { Image = image, Tag = tag, Enabled = enabled, BeginGroup = beginGroup };
            item.Click += OnMenuItemClick;
            return item;
        }

        /// <summary>Creates the items and shows them at a point of the grid.</summary>
        public void Show(Point point)
        {
            CreateItems();
            var strip = new ContextMenuStrip();
            Fill(strip.Items, Items);
            strip.Show(View.GridControl, point);
        }

        private static void Fill(ToolStripItemCollection target, DXMenuItemCollection items)
        {
            foreach (var item in items)
            {
                if (item.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                var entry = new ToolStripMenuItem(item.Caption, item.Image) { Enabled = item.Enabled };
                if (item is DXSubMenuItem sub) Fill(entry.DropDownItems, sub.Items);
                else entry.Click += (s, e) => item.PerformClick();
                target.Add(entry);
            }
        }
    }
}
