// Stands in for DevExpress.XtraBars (DevExpress.XtraBars.dll): bars of a BarManager as tool strips on the manager's form,
// the items added to them as tool strip items, edit items among them (a RepositoryItemTextEdit as a text box that fires
// the item's EditValueChanged and KeyDown).
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public partial class BarManager
    {
        private Control _form;

        /// <summary>The form the bars are shown on (each bar as a tool strip at its top).</summary>
        public Control Form
        {
            get => _form;
            set { _form = value; foreach (var bar in Bars) value?.Controls.Add(bar.Strip); }
        }
    }

    public partial class Bar
    {
        private ToolStrip _strip;

        /// <summary>A bar of the manager, shown on the manager's form.</summary>
        public Bar(BarManager manager, string name) : this()
        {
            BarName = name;
            manager.Bars.Add(this);
            manager.Form?.Controls.Add(Strip);
        }

        internal ToolStrip Strip => _strip ?? (_strip = new ToolStrip { Name = BarName, Dock = System.Windows.Forms.DockStyle.Top });

        /// <summary>Adds a link of the item and shows it on the bar.</summary>
        public BarItemLink AddItem(BarItem item)
        {
            var link = ItemLinks.Add(item);
            Strip.Items.Add(link.StripItem = item.CreateStripItem(link));
            return link;
        }
    }

    public partial class BarItem
    {
        /// <summary>How a link of the item shows on a bar: a button that clicks the item.</summary>
        internal virtual ToolStripItem CreateStripItem(BarItemLink link) => new ToolStripButton(Caption, GetImage(), (s, e) => OnClick(link));
    }

    public partial class BarItemLink
    {
        /// <summary>The tool strip item that shows the link on a bar.</summary>
        internal ToolStripItem StripItem { get; set; }
    }

    public partial class BarEditItem
    {
        internal override BarItemLink CreateLink() => new BarEditItemLink(this);

        internal override ToolStripItem CreateStripItem(BarItemLink link)
        {
            var box = new BarTextBox(Edit?.Name, EditWidth);
            if (Edit is RepositoryItemTextEdit text)
            {
                box.TextChanged += (s, e) => text.OnEditValueChanging(box);
                box.KeyDown += (s, e) => text.OnKeyDown(box, e);
            }
            return box;
        }
    }

    /// <summary>An edit item's text box on a bar, as wide as the item's editor (Mono's tool strip measures a text box as no width).</summary>
    internal class BarTextBox : ToolStripTextBox
    {
        public BarTextBox(string name, int width) : base(name) { Width = width; }

        public override Size GetPreferredSize(Size constrainingSize) => new Size(Width, base.GetPreferredSize(constrainingSize).Height);
    }

    public class BarEditItemLink : BarItemLink
    {
        internal BarEditItemLink(BarEditItem item) : base(item) { }

        /// <summary>The item's editor settings.</summary>
        public RepositoryItem Edit => ((BarEditItem)Item).Edit;

        public void Focus() => (StripItem as ToolStripTextBox)?.Focus();
    }
}
