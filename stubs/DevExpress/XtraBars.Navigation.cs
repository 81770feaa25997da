// Stands in for DevExpress XtraBars.Navigation (NavigationFrame, TabPane, AccordionControl) on plain
// Windows Forms: a navigation frame shows its selected page only; a tab pane is a TabControl whose
// pages can be hidden; an accordion is a tree of elements whose selected item raises
// SelectedElementChanged.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Navigation
{
    /// <summary>
    /// A frame or pane shows a page by setting Visible on its child panels, so only the selected
    /// page appears. The accordion copies its element tree into a TreeView, which is rebuilt from
    /// the top-level collection.
    /// </summary>
    public class NavigationPageBase : Panel
    {
        public string Caption { get; set; }
    }

    public class NavigationPage : NavigationPageBase
    {
    }

    public class NavigationPageCollection : List<NavigationPageBase>
    {
        private readonly Control m_owner;

        internal NavigationPageCollection(Control owner)
        {
            m_owner = owner;
        }

        public new void Add(NavigationPageBase page)
        {
            base.Add(page);
            if (page.Parent != m_owner)
                m_owner.Controls.Add(page);
        }

        public new void AddRange(IEnumerable<NavigationPageBase> pages)
        {
            foreach (var page in pages)
                Add(page);
        }
    }

    /// <summary>Shows one of its pages at a time (filling the frame).</summary>
    public class NavigationFrame : Panel, ISupportInitialize
    {
        private NavigationPageBase m_selected;

        public NavigationFrame()
        {
            Pages = new NavigationPageCollection(this);
        }

        public event EventHandler SelectedPageChanged;

        public NavigationPageCollection Pages { get; }

        public NavigationPageBase SelectedPage
        {
            get => m_selected;
            set
            {
                m_selected = value;
                foreach (var page in Pages)
                {
                    page.Dock = DockStyle.Fill;
                    page.Visible = page == value;
                }
                SelectedPageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int SelectedPageIndex
        {
            get => m_selected == null ? -1 : Pages.IndexOf(m_selected);
            set => SelectedPage = value >= 0 && value < Pages.Count ? Pages[value] : null;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            if (m_selected == null && Pages.Count > 0)
                SelectedPage = Pages[0];
        }
    }

    /// <summary>A page of a TabPane; PageVisible takes it off the tab strip and back.</summary>
    public class TabNavigationPage : NavigationPageBase
    {
        private bool m_pageVisible = true;

        public bool PageVisible
        {
            get => m_pageVisible;
            set
            {
                m_pageVisible = value;
                (Parent as TabPane)?.RefreshTabs();
            }
        }
    }

    /// <summary>Pages with a strip of tabs (one button per visible page) over the selected page.</summary>
    public class TabPane : Panel, ISupportInitialize
    {
        private readonly FlowLayoutPanel m_strip = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 28, WrapContents = false };
        private NavigationPageBase m_selected;

        public TabPane()
        {
            Pages = new NavigationPageCollection(this);
            Controls.Add(m_strip);
        }

        public event EventHandler SelectedPageChanged;

        public NavigationPageCollection Pages { get; }
        public Size RegularSize { get; set; }

        public NavigationPageBase SelectedPage
        {
            get => m_selected;
            set
            {
                m_selected = value;
                RefreshTabs();
                SelectedPageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            RefreshTabs();
        }

        internal void RefreshTabs()
        {
            var visible = Pages.Where(p => !(p is TabNavigationPage tab) || tab.PageVisible).ToList();
            if (m_selected == null || !visible.Contains(m_selected))
                m_selected = visible.FirstOrDefault();
            m_strip.Controls.Clear();
            foreach (var page in Pages)
            {
                page.Dock = DockStyle.Fill;
                page.Visible = page == m_selected;
                if (page.Visible)
                    page.BringToFront();
            }
            foreach (var page in visible)
            {
                var button = new RadioButton { Text = page.Caption, Appearance = Appearance.Button, AutoSize = true, Checked = page == m_selected };
                var current = page;
                button.Click += (s, e) => SelectedPage = current;
                m_strip.Controls.Add(button);
            }
        }
    }

    public enum ElementStyle
    {
        Group,
        Item
    }

    public class AccordionControlElementCollection : List<AccordionControlElement>
    {
        public event EventHandler Changed;

        public new void Add(AccordionControlElement element)
        {
            base.Add(element);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public new void AddRange(IEnumerable<AccordionControlElement> elements)
        {
            base.AddRange(elements);
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class AccordionControlElement : Component
    {
        public AccordionControlElement()
        {
        }

        public AccordionControlElement(ElementStyle style)
        {
            Style = style;
        }

        public string Name { get; set; }
        public string Text { get; set; }
        public ElementStyle Style { get; set; }
        public bool Expanded { get; set; }
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        public AccordionControlElementCollection Elements { get; } = new AccordionControlElementCollection();
    }

    public class SelectedElementChangedEventArgs : EventArgs
    {
        public SelectedElementChangedEventArgs(AccordionControlElement element)
        {
            Element = element;
        }

        public AccordionControlElement Element { get; }
    }

    public delegate void SelectedElementChangedEventHandler(object sender, SelectedElementChangedEventArgs e);

    public class AccordionElementInfo
    {
        public Rectangle HeaderBounds { get; internal set; }
    }

    public class AccordionControlHitInfo
    {
        public static readonly AccordionControlHitInfo Empty = new AccordionControlHitInfo();

        public bool IsInElement => ItemInfo != null;
        public AccordionElementInfo ItemInfo { get; internal set; }
    }

    public class AccordionControlViewInfo
    {
        public AccordionControlHitInfo PressedInfo { get; set; } = AccordionControlHitInfo.Empty;
    }

    /// <summary>The elements as a tree (groups with their items); choosing a node selects its element.</summary>
    public partial class AccordionControl : UserControl, ISupportInitialize
    {
        private readonly TreeView m_tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false, FullRowSelect = true, ShowLines = false };
        private AccordionControlElement m_selected;

        public AccordionControl()
        {
            Controls.Add(m_tree);
            // Only Add and AddRange on the top-level Elements rebuild the tree here. Elements
            // added to a group's Elements, or a later change to an element's Text or Visible, show
            // only after EndInit or another top-level add, unlike DevExpress, which shows such
            // changes at once.
            Elements.Changed += (s, e) => Rebuild();
            m_tree.AfterSelect += (s, e) => SelectedElement = e.Node.Tag as AccordionControlElement;
        }

        public event SelectedElementChangedEventHandler SelectedElementChanged;

        public AccordionControlElementCollection Elements { get; } = new AccordionControlElementCollection();
        public object StyleController { get; set; }
        protected AccordionControlViewInfo ControlInfo { get; } = new AccordionControlViewInfo();

        public AccordionControlElement SelectedElement
        {
            get => m_selected;
            set
            {
                if (m_selected == value)
                    return;
                m_selected = value;
                var node = Find(m_tree.Nodes, value);
                if (node != null && m_tree.SelectedNode != node)
                    m_tree.SelectedNode = node;
                SelectedElementChanged?.Invoke(this, new SelectedElementChangedEventArgs(value));
            }
        }

        public void SelectElement(AccordionControlElement element)
        {
            SelectedElement = element;
        }

        public AccordionControlHitInfo CalcHitInfo(Point point)
        {
            var node = m_tree.GetNodeAt(point);
            return node == null ? AccordionControlHitInfo.Empty : new AccordionControlHitInfo { ItemInfo = new AccordionElementInfo { HeaderBounds = node.Bounds } };
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            Rebuild();
        }

        private void Rebuild()
        {
            m_tree.Nodes.Clear();
            Add(m_tree.Nodes, Elements);
            // Every node is expanded whatever an element's Expanded says, unlike DevExpress, where
            // a group opens only when Expanded is true.
            m_tree.ExpandAll();
        }

        private static void Add(TreeNodeCollection nodes, IEnumerable<AccordionControlElement> elements)
        {
            foreach (var element in elements.Where(e => e.Visible))
            {
                var node = nodes.Add(element.Text);
                node.Tag = element;
                Add(node.Nodes, element.Elements);
            }
        }

        private static TreeNode Find(TreeNodeCollection nodes, AccordionControlElement element)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag == element)
                    return node;
                var found = Find(node.Nodes, element);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
