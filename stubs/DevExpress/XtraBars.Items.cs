// Stands in for DevExpress XtraBars (bar manager, bar items and their links, pop-up menus) on plain
// Windows Forms: an item is a command with a caption; a click raises ItemClick; item links are the
// places an item shows in (a ribbon group, a pop-up menu, a sub menu); a pop-up menu is shown as a
// ContextMenuStrip built from its links.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// Links hold no caption or state of their own: each reads its item when asked. A pop-up menu
    /// copies its visible links into a new ContextMenuStrip on every ShowPopup, so a later change
    /// to an item shows only when the menu is shown again.
    /// </summary>
    public enum BarItemVisibility
    {
        Always,
        Never,
        OnlyInCustomizing,
        OnlyInRuntime
    }

    public enum BarItemPaintStyle
    {
        Standard,
        Caption,
        CaptionInMenu,
        CaptionGlyph
    }

    public enum BarButtonStyle
    {
        Default,
        Check,
        DropDown,
        CheckDropDown
    }

    public enum BarDockStyle
    {
        None,
        Left,
        Top,
        Right,
        Bottom,
        Standalone
    }

    [Flags]
    public enum BarLinkUserDefines
    {
        None = 0,
        Caption = 1,
        Glyph = 2,
        PaintStyle = 4,
        Width = 8
    }

    public enum CheckBoxVisibility
    {
        None,
        BeforeText,
        AfterText
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }

    public class BarItemImageOptions
    {
        public Image Image { get; set; }
        public Image LargeImage { get; set; }
        public int ImageIndex { get; set; } = -1;
    }

    public class BarItemAppearance
    {
        public AppearanceObjectOptions Normal { get; } = new AppearanceObjectOptions();
    }

    public class AppearanceObjectOptions
    {
        public AppearanceOptionsFlags Options { get; } = new AppearanceOptionsFlags();
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
    }

    public class AppearanceOptionsFlags
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
    }

    /// <summary>A command shown by its links; PerformClick raises ItemClick as a click does.</summary>
    public partial class BarItem : Component
    {
        private string m_caption;
        private BarItemVisibility m_visibility = BarItemVisibility.Always;
        private bool m_enabled = true;

        public BarItem()
        {
        }

        public BarItem(BarManager manager, string caption)
        {
            Manager = manager;
            m_caption = caption;
            manager?.Items.Add(this);
        }

        public event ItemClickEventHandler ItemClick;

        /// <summary>Raised when the item's caption, visibility, state or image changes (its links redraw).</summary>
        public event EventHandler Changed;

        public string Caption
        {
            get => m_caption;
            set
            {
                m_caption = value;
                OnChanged();
            }
        }

        public BarItemVisibility Visibility
        {
            get => m_visibility;
            set
            {
                m_visibility = value;
                OnChanged();
            }
        }

        public bool Enabled
        {
            get => m_enabled;
            set
            {
                m_enabled = value;
                OnChanged();
            }
        }

        public bool Visible => m_visibility != BarItemVisibility.Never;

        public string Name { get; set; }
        public int Id { get; set; }
        public string Hint { get; set; }
        public object Tag { get; set; }
        public BarManager Manager { get; set; }
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();
        public BarItemAppearance ItemAppearance { get; } = new BarItemAppearance();
        public BarItemPaintStyle PaintStyle { get; set; }
        public Ribbon.RibbonItemStyles RibbonStyle { get; set; }
        public object SuperTip { get; set; }

        public int ImageIndex
        {
            get => ImageOptions.ImageIndex;
            set => ImageOptions.ImageIndex = value;
        }

        public Image Glyph
        {
            get => ImageOptions.Image;
            set => ImageOptions.Image = value;
        }

        public void PerformClick()
        {
            OnClick(null);
        }

        internal virtual void OnClick(BarItemLink link)
        {
            if (Enabled)
                ItemClick?.Invoke(this, new ItemClickEventArgs(this, link));
        }

        protected void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        internal virtual BarItemLink CreateLink()
        {
            return new BarItemLink(this);
        }

        /// <summary>The image of the item: its own, or the manager's image at its index.</summary>
        internal Image GetImage()
        {
            if (ImageOptions.Image != null)
                return ImageOptions.Image;
            if (ImageOptions.ImageIndex >= 0 && Manager?.Images is DevExpress.Utils.ImageCollection images && ImageOptions.ImageIndex < images.Images.List.Count)
                return images.Images[ImageOptions.ImageIndex];
            return null;
        }
    }

    public class BarButtonItem : BarItem
    {
        public BarButtonItem()
        {
        }

        public BarButtonItem(BarManager manager, string caption) : base(manager, caption)
        {
        }

        public BarButtonStyle ButtonStyle { get; set; }
        public bool ActAsDropDown { get; set; }

        /// <summary>A pop-up menu shown instead of a click when the item acts as a drop-down.</summary>
        public PopupMenu DropDownControl { get; set; }

        internal override void OnClick(BarItemLink link)
        {
            // Here the drop-down menu opens at the mouse pointer, while DevExpress opens it below
            // the item's link.
            if (ActAsDropDown && DropDownControl != null)
                DropDownControl.ShowPopup(Control.MousePosition);
            else
                base.OnClick(link);
        }
    }

    public class BarCheckItem : BarItem
    {
        private bool m_checked;

        public event ItemClickEventHandler CheckedChanged;

        public bool Checked
        {
            get => m_checked;
            set
            {
                if (m_checked == value)
                    return;
                m_checked = value;
                OnChanged();
                CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null));
            }
        }

        public bool BindableChecked
        {
            get => Checked;
            set => Checked = value;
        }

        public CheckBoxVisibility CheckBoxVisibility { get; set; }

        internal override void OnClick(BarItemLink link)
        {
            if (!Enabled)
                return;
            Checked = !Checked;
            base.OnClick(link);
        }
    }

    public class BarStaticItem : BarItem
    {
    }

    /// <summary>An item holding an editor (a repository item) with its value.</summary>
    public partial class BarEditItem : BarItem
    {
        private object m_editValue;

        public BarEditItem()
        {
        }

        public BarEditItem(BarManager manager, RepositoryItem edit) : base(manager, null)
        {
            Edit = edit;
        }

        public event EventHandler EditValueChanged;

        public RepositoryItem Edit { get; set; }
        public int EditWidth { get; set; } = 100;
        public DevExpress.Utils.HorzAlignment CaptionAlignment { get; set; }
        public DevExpress.Utils.DefaultBoolean AutoFillWidthInMenu { get; set; }

        public int Width
        {
            get => EditWidth;
            set => EditWidth = value;
        }

        public object EditValue
        {
            get => m_editValue;
            set
            {
                if (Equals(m_editValue, value))
                    return;
                m_editValue = value;
                OnChanged();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>An item that opens a menu of its own links.</summary>
    public class BarSubItem : BarItem
    {
        public BarSubItem()
        {
            ItemLinks = new BarItemLinkCollection();
            LinksPersistInfo = new LinksInfo(ItemLinks);
        }

        public BarItemLinkCollection ItemLinks { get; }
        public LinksInfo LinksPersistInfo { get; }

        public BarItemLink AddItem(BarItem item)
        {
            return ItemLinks.Add(item);
        }

        internal override BarItemLink CreateLink()
        {
            return new BarSubItemLink(this);
        }
    }

    /// <summary>A row of items shown together in a ribbon group.</summary>
    public class BarButtonGroup : BarItem
    {
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    /// <summary>The place one item shows in.</summary>
    public partial class BarItemLink
    {
        internal BarItemLink(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
        public bool BeginGroup { get; set; }
        public string Caption => Item.Caption;
        public bool Visible => Item.Visible;
    }

    public class BarSubItemLink : BarItemLink
    {
        internal BarSubItemLink(BarSubItem item) : base(item)
        {
        }
    }

    public class BarItemLinkCollection : IEnumerable<BarItemLink>
    {
        private readonly List<BarItemLink> m_links = new List<BarItemLink>();

        public event EventHandler CollectionChanged;

        public int Count => m_links.Count;

        public BarItemLink this[int index] => m_links[index];

        public BarItemLink Add(BarItem item)
        {
            return Insert(m_links.Count, item);
        }

        public BarItemLink Add(BarItem item, bool beginGroup)
        {
            var link = Add(item);
            link.BeginGroup = beginGroup;
            return link;
        }

        public BarItemLink Insert(int index, BarItem item)
        {
            var link = item.CreateLink();
            m_links.Insert(index, link);
            CollectionChanged?.Invoke(this, EventArgs.Empty);
            return link;
        }

        public void Remove(BarItemLink link)
        {
            m_links.Remove(link);
            CollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Clear()
        {
            m_links.Clear();
            CollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public IEnumerator<BarItemLink> GetEnumerator() => m_links.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>How the designer lists the links of a menu: each becomes a link of its owner.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item, bool beginGroup = false)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        /// <summary>A link that shows its item in another paint style than the item's own.</summary>
        public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, BarItemPaintStyle paintStyle) : this(item)
        {
        }

        public BarItem Item { get; }
        public bool BeginGroup { get; }
    }

    public class LinksInfo
    {
        private readonly BarItemLinkCollection m_links;

        internal LinksInfo(BarItemLinkCollection links)
        {
            m_links = links;
        }

        public void AddRange(LinkPersistInfo[] infos)
        {
            // Only Item and BeginGroup reach the new link. The paint style given to the
            // three-argument LinkPersistInfo constructor is dropped here, so the link keeps its
            // item's own style, unlike DevExpress, which applies that style to the link.
            foreach (var info in infos)
                m_links.Add(info.Item, info.BeginGroup);
        }
    }

    public class BarItems : List<BarItem>
    {
        private readonly BarManager m_manager;

        internal BarItems(BarManager manager)
        {
            m_manager = manager;
        }

        public new void Add(BarItem item)
        {
            item.Manager = item.Manager ?? m_manager;
            base.Add(item);
        }

        public new void AddRange(IEnumerable<BarItem> items)
        {
            foreach (var item in items)
                Add(item);
        }
    }

    /// <summary>Owns the bar items of a form (their images come from Images).</summary>
    public partial class BarManager : Component, ISupportInitialize
    {
        public BarManager()
        {
            Items = new BarItems(this);
        }

        public BarManager(IContainer container) : this()
        {
            container?.Add(this);
        }

        public BarItems Items { get; }
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public List<Bar> Bars { get; } = new List<Bar>();
        public object Images { get; set; }
        public object Controller { get; set; }
        public int MaxItemId { get; set; }
        public bool UseAltKeyForMenu { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>The edge of a form where a bar manager's bars dock; no bars are drawn here.</summary>
    public class BarDockControl : Control
    {
        public BarManager Manager { get; set; }
    }

    public class OptionsBar
    {
        public bool AllowQuickCustomization { get; set; }
        public bool DrawBorder { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
    }

    public partial class Bar
    {
        public Bar()
        {
            LinksPersistInfo = new LinksInfo(ItemLinks);
        }

        public string BarName { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public Point FloatLocation { get; set; }
        public string Text { get; set; }
        public OptionsBar OptionsBar { get; } = new OptionsBar();
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public LinksInfo LinksPersistInfo { get; }
    }

    /// <summary>A context menu of item links, shown as a ContextMenuStrip; BeforePopup may cancel it.</summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        public PopupMenu()
        {
            LinksPersistInfo = new LinksInfo(ItemLinks);
        }

        public PopupMenu(IContainer container) : this()
        {
            container?.Add(this);
        }

        public event CancelEventHandler BeforePopup;

        public string Name { get; set; }
        public BarManager Manager { get; set; }
        public Ribbon.RibbonControl Ribbon { get; set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public LinksInfo LinksPersistInfo { get; }

        /// <summary>The menu last shown (for its items' clicks and for tests).</summary>
        public ContextMenuStrip Strip { get; private set; }

        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void ShowPopup(Point screenPoint)
        {
            var cancel = new CancelEventArgs();
            BeforePopup?.Invoke(this, cancel);
            if (cancel.Cancel || ItemLinks.Count == 0)
                return;
            Strip?.Dispose();
            Strip = new ContextMenuStrip();
            AddLinks(Strip.Items, ItemLinks);
            Strip.Show(screenPoint);
        }

        internal static void AddLinks(ToolStripItemCollection items, BarItemLinkCollection links)
        {
            foreach (var link in links.Where(l => l.Visible))
            {
                if (link.BeginGroup && items.Count > 0)
                    items.Add(new ToolStripSeparator());
                // Every link becomes a plain menu item with its caption, including a BarEditItem's
                // link, while DevExpress shows the item's editor inside the menu.
                var menuItem = new ToolStripMenuItem(link.Caption, link.Item.GetImage()) { Enabled = link.Item.Enabled };
                if (link.Item is BarCheckItem check)
                    menuItem.Checked = check.Checked;
                if (link.Item is BarSubItem sub)
                    AddLinks(menuItem.DropDownItems, sub.ItemLinks);
                else
                {
                    var current = link;
                    menuItem.Click += (sender, e) => current.Item.OnClick(current);
                }
                items.Add(menuItem);
            }
        }
    }

    public class PropertiesBar
    {
        public bool ScaleIcons { get; set; }
    }

    public class PropertiesDocking
    {
        public Docking2010.Views.DockingViewStyle ViewStyle { get; set; }
    }

    public class BarAndDockingController : Component, ISupportInitialize
    {
        public BarAndDockingController()
        {
        }

        public BarAndDockingController(IContainer container)
        {
            container?.Add(this);
        }

        public PropertiesBar PropertiesBar { get; } = new PropertiesBar();
        public PropertiesDocking PropertiesDocking { get; } = new PropertiesDocking();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace DevExpress.XtraBars.Docking2010.Views
{
    public enum DockingViewStyle
    {
        Default,
        Classic,
        Light
    }
}
