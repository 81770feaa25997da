// Stands in for DevExpress.Utils.Menu: menu items (with a caption, an image, a tag naming what they do)
// of the pop-up menus the controls show.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem()
        {
        }

        public DXMenuItem(string caption, EventHandler click = null)
        {
            Caption = caption;
            if (click != null)
                Click += click;
        }

        public event EventHandler Click;

        public string Caption { get; set; }
        public Image Image { get; set; }
        public object Tag { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public bool BeginGroup { get; set; }

        public void OnClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public class DXMenuCheckItem : DXMenuItem
    {
        public bool Checked { get; set; }
    }

    public class DXSubMenuItem : DXMenuItem
    {
        public List<DXMenuItem> Items { get; } = new List<DXMenuItem>();
    }

    public class DXPopupMenu : DXSubMenuItem
    {
    }
}
