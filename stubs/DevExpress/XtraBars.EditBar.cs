// Stands in for DevExpress.XtraBars (DevExpress.XtraBars.dll): bars of a BarManager as tool strips on the manager's form,
// and edit items on them (a RepositoryItemTextEdit as a text box that fires the item's EditValueChanged and KeyDown).
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public class BarManager : Component
    {
        private Control _form;

        /// <summary>The form the bars are shown on (each bar as a tool strip at its top).</summary>
        public Control Form
        {
            get => _form;
            set { _form = value; foreach (var bar in Bars) value?.Controls.Add(bar.Strip); }
        }

        internal List<Bar> Bars { get; } = new List<Bar>();
    }

    public class Bar
    {
        public Bar(BarManager manager, string name)
        {
            BarName = name;
            Strip = new ToolStrip { Name = name, Dock = DockStyle.Top };
            manager.Bars.Add(this);
            manager.Form?.Controls.Add(Strip);
        }

        public string BarName { get; }
        internal ToolStrip Strip { get; }

        /// <summary>The links of the bar's items, in order.</summary>
        public List<BarItemLink> ItemLinks { get; } = new List<BarItemLink>();

        public BarItemLink AddItem(BarItem item)
        {
            var link = item.CreateLink();
            ItemLinks.Add(link);
            Strip.Items.Add(link.StripItem);
            return link;
        }
    }

    public abstract class BarItem : Component
    {
        internal abstract BarItemLink CreateLink();
    }

    public class BarItemLink
    {
        internal BarItemLink(BarItem item, ToolStripItem stripItem) { Item = item; StripItem = stripItem; }

        public BarItem Item { get; }
        internal ToolStripItem StripItem { get; }

        public void Focus() => StripItem.Select();
    }

    /// <summary>An item that shows an editor (its Edit) on the bar.</summary>
    public class BarEditItem : BarItem
    {
        public BarEditItem(BarManager manager, RepositoryItem edit) { Edit = edit; }

        public RepositoryItem Edit { get; set; }

        internal override BarItemLink CreateLink()
        {
            var box = new ToolStripTextBox(Edit?.Name);
            if (Edit is RepositoryItemTextEdit text)
            {
                box.TextChanged += (s, e) => text.OnEditValueChanging(box);
                box.KeyDown += (s, e) => text.OnKeyDown(box, e);
            }
            return new BarEditItemLink(this, box);
        }
    }

    public class BarEditItemLink : BarItemLink
    {
        internal BarEditItemLink(BarEditItem item, ToolStripTextBox box) : base(item, box) { }

        /// <summary>The item's editor settings.</summary>
        public RepositoryItem Edit => ((BarEditItem)Item).Edit;

        public new void Focus() => ((ToolStripTextBox)StripItem).Focus();
    }
}
