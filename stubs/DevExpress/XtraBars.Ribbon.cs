// Stands in for the DevExpress ribbon (RibbonForm, RibbonControl, pages, groups, status bar) on plain
// Windows Forms: the ribbon is a TabControl with one tab per visible page; each page shows its groups
// as captioned boxes holding a button (a check box, a label, an editor) per visible item link, the items
// that are not large stacked three high. A click raises the item's ItemClick; changing the page raises
// SelectedPageChanging, which may cancel it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars.Ribbon
{
    public enum RibbonControlStyle
    {
        Default,
        Office2007,
        Office2010,
        Office2013,
        Office2019
    }

    [Flags]
    public enum RibbonItemStyles
    {
        Default = 0,
        Large = 1,
        SmallWithText = 2,
        SmallWithoutText = 4,
        All = 7
    }

    public enum RibbonPageGroupState
    {
        Auto,
        Expanded,
        Collapsed
    }

    public enum RibbonQuickAccessToolbarLocation
    {
        Default,
        Above,
        Below,
        Hidden
    }

    public enum RibbonVisibility
    {
        Auto,
        Visible,
        Hidden
    }

    public delegate void RibbonPageChangingEventHandler(object sender, RibbonPageChangingEventArgs e);

    public class RibbonPageChangingEventArgs : CancelEventArgs
    {
        public RibbonPageChangingEventArgs(RibbonPage page, RibbonPage prevPage)
        {
            Page = page;
            PrevPage = prevPage;
        }

        public RibbonPage Page { get; }
        public RibbonPage PrevPage { get; }
    }

    /// <summary>A form with a ribbon on top and a status bar at the bottom.</summary>
    public class RibbonForm : XtraForm
    {
        public RibbonControl Ribbon { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
        public DefaultBoolean AllowFormGlass { get; set; }
        public RibbonVisibility RibbonVisibility { get; set; }
    }

    public class RibbonPage : Component
    {
        private bool m_visible = true;
        private string m_text;

        public RibbonPage()
        {
        }

        public RibbonPage(string text)
        {
            m_text = text;
        }

        public string Name { get; set; }
        public RibbonPageGroupCollection Groups { get; } = new RibbonPageGroupCollection();
        internal RibbonControl Ribbon { get; set; }

        public string Text
        {
            get => m_text;
            set
            {
                m_text = value;
                Ribbon?.RefreshPages();
            }
        }

        public bool Visible
        {
            get => m_visible;
            set
            {
                if (m_visible == value)
                    return;
                m_visible = value;
                Ribbon?.RefreshPages();
            }
        }
    }

    /// <summary>
    /// This list raises no change notice, so groups added after a page's tab exists show only once
    /// EndInit rebuilds the tabs, whereas a DevExpress ribbon shows a new group right away.
    /// </summary>
    public class RibbonPageGroupCollection : List<RibbonPageGroup>
    {
        public new void AddRange(IEnumerable<RibbonPageGroup> groups)
        {
            base.AddRange(groups);
        }
    }

    public class RibbonPageGroup : Component
    {
        public RibbonPageGroup()
        {
        }

        public RibbonPageGroup(string text)
        {
            Text = text;
        }

        public string Name { get; set; }
        public string Text { get; set; }
        public bool AllowTextClipping { get; set; }
        public bool ShowCaptionButton { get; set; }
        public RibbonPageGroupState State { get; set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    public class RibbonPageCollection : List<RibbonPage>
    {
        private readonly RibbonControl m_ribbon;

        internal RibbonPageCollection(RibbonControl ribbon)
        {
            m_ribbon = ribbon;
        }

        /// <summary>
        /// Only this Add and AddRange give the page to the ribbon and rebuild its tabs. Remove,
        /// Insert and Clear are the List methods and leave the tabs as they were until the next
        /// rebuild, whereas a page removed from a DevExpress ribbon loses its tab at once.
        /// </summary>
        public new void Add(RibbonPage page)
        {
            page.Ribbon = m_ribbon;
            base.Add(page);
            m_ribbon.RefreshPages();
        }

        public new void AddRange(IEnumerable<RibbonPage> pages)
        {
            foreach (var page in pages)
                Add(page);
        }
    }

    public class RibbonToolbar
    {
        public bool ShowCustomizeItem { get; set; }
    }

    public class RibbonControl : UserControl, ISupportInitialize
    {
        private readonly TabControl m_tabs = new TabControl { Dock = DockStyle.Fill };
        private bool m_refreshing;

        public RibbonControl()
        {
            Pages = new RibbonPageCollection(this);
            Manager = new BarManager();
            Items = Manager.Items;
            Dock = DockStyle.Top;
            Height = 120;
            Controls.Add(m_tabs);
            m_tabs.Selecting += Tabs_Selecting;
        }

        public event RibbonPageChangingEventHandler SelectedPageChanging;

        public event EventHandler SelectedPageChanged;

        public RibbonPageCollection Pages { get; }
        public BarManager Manager { get; }
        public BarItems Items { get; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public RibbonToolbar Toolbar { get; } = new RibbonToolbar();
        public BarItem ExpandCollapseItem { get; } = new BarButtonItem();
        public RibbonStatusBar StatusBar { get; set; }
        public object Controller { get; set; }
        public object Images
        {
            get => Manager.Images;
            set => Manager.Images = value;
        }
        public int MaxItemId { get; set; }
        public bool AllowKeyTips { get; set; }
        public bool AutoSizeItems { get; set; }
        public bool ShowQatLocationSelector { get; set; }
        public bool ShowToolbarCustomizeItem { get; set; }
        public RibbonControlStyle RibbonStyle { get; set; }
        public RibbonQuickAccessToolbarLocation ToolbarLocation { get; set; }
        public DefaultBoolean ShowApplicationButton { get; set; }
        public DefaultBoolean ShowDisplayOptionsMenuButton { get; set; }
        public DefaultBoolean ShowExpandCollapseButton { get; set; }

        public RibbonPage SelectedPage
        {
            get => m_tabs.SelectedTab?.Tag as RibbonPage;
            set
            {
                var tab = m_tabs.TabPages.Cast<TabPage>().FirstOrDefault(t => t.Tag == value);
                if (tab != null && tab != m_tabs.SelectedTab)
                    m_tabs.SelectedTab = tab;
            }
        }

        public void BeginInit()
        {
        }

        /// <summary>The pages' groups are filled after the pages were added, so their tabs are made anew here.</summary>
        public void EndInit()
        {
            m_refreshing = true;
            m_tabs.TabPages.Clear();
            m_refreshing = false;
            foreach (var page in Pages)
                page.Ribbon = this;
            RefreshPages();
        }

        /// <summary>Rebuilds the tabs of the visible pages, keeping the selected page when it stays visible.</summary>
        internal void RefreshPages()
        {
            if (m_refreshing)
                return;
            m_refreshing = true;
            try
            {
                var selected = SelectedPage;
                var visible = Pages.Where(p => p.Visible).ToList();
                foreach (TabPage tab in m_tabs.TabPages.Cast<TabPage>().ToList())
                {
                    if (!visible.Contains(tab.Tag as RibbonPage))
                        m_tabs.TabPages.Remove(tab);
                }
                for (int i = 0; i < visible.Count; i++)
                {
                    var tab = m_tabs.TabPages.Cast<TabPage>().FirstOrDefault(t => t.Tag == visible[i]) ?? CreateTab(visible[i]);
                    tab.Text = visible[i].Text;
                    if (m_tabs.TabPages.IndexOf(tab) != i)
                    {
                        m_tabs.TabPages.Remove(tab);
                        m_tabs.TabPages.Insert(i, tab);
                    }
                }
                if (selected != null && visible.Contains(selected))
                    SelectedPage = selected;
            }
            finally
            {
                m_refreshing = false;
            }
        }

        private TabPage CreateTab(RibbonPage page)
        {
            var tab = new TabPage(page.Text) { Tag = page };
            var groups = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
            foreach (var group in page.Groups)
            {
                var box = new GroupBox { Text = group.Text, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
                var items = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Location = new Point(3, 16) };
                FillGroup(items, group.ItemLinks);
                group.ItemLinks.CollectionChanged += (s, e) => FillGroup(items, group.ItemLinks);
                box.Controls.Add(items);
                groups.Controls.Add(box);
            }
            tab.Controls.Add(groups);
            return tab;
        }

        /// <summary>
        /// A group's items: a large one stands alone, the others stack in columns of up to three with their image before
        /// the caption, as the ribbon shows its small items.
        /// </summary>
        private static void FillGroup(Control items, BarItemLinkCollection links)
        {
            BarLinkControls.Fill(items, links);
            var controls = items.Controls.Cast<Control>().ToList();
            FlowLayoutPanel column = null;
            for (int i = 0; i < controls.Count; i++)
            {
                if (links[i].Item.RibbonStyle == RibbonItemStyles.Large)
                {
                    column = null;
                    continue;
                }
                if (column == null || column.Controls.Count == 3)
                {
                    column = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false, Margin = Padding.Empty };
                    items.Controls.Add(column);
                    items.Controls.SetChildIndex(column, items.Controls.GetChildIndex(controls[i]));
                }
                if (controls[i] is Button button)
                {
                    button.TextImageRelation = TextImageRelation.ImageBeforeText;
                    button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                }
                controls[i].Margin = new Padding(3, 0, 3, 1);
                column.Controls.Add(controls[i]);
            }
        }

        private void Tabs_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (m_refreshing)
                return;
            var page = e.TabPage?.Tag as RibbonPage;
            var args = new RibbonPageChangingEventArgs(page, null);
            SelectedPageChanging?.Invoke(this, args);
            e.Cancel = args.Cancel;
            if (!e.Cancel)
                BeginInvokeIfCreated(() => SelectedPageChanged?.Invoke(this, EventArgs.Empty));
        }

        private void BeginInvokeIfCreated(Action action)
        {
            if (IsHandleCreated)
                BeginInvoke(action);
            else
                action();
        }
    }

    /// <summary>The status bar: its item links as labels (and editors) in a row.</summary>
    public class RibbonStatusBar : UserControl
    {
        private readonly FlowLayoutPanel m_items = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };

        public RibbonStatusBar()
        {
            Dock = DockStyle.Bottom;
            Height = 26;
            Controls.Add(m_items);
            ItemLinks.CollectionChanged += (s, e) => BarLinkControls.Fill(m_items, ItemLinks);
        }

        public RibbonControl Ribbon { get; set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    public class GalleryItemGroup
    {
        public string Caption { get; set; }
    }

    public class GalleryGroups : List<GalleryItemGroup>
    {
    }

    public class RibbonGallery
    {
        public GalleryGroups Groups { get; } = new GalleryGroups();
    }

    /// <summary>The Windows Forms controls that show item links: one per link, kept in step with its item.</summary>
    internal static class BarLinkControls
    {
        public static void Fill(Control container, BarItemLinkCollection links)
        {
            container.SuspendLayout();
            foreach (Control control in container.Controls.Cast<Control>().ToList())
                control.Dispose();
            foreach (var link in links)
                container.Controls.Add(Create(link));
            container.ResumeLayout();
        }

        private static Control Create(BarItemLink link)
        {
            var item = link.Item;
            Control control;
            switch (item)
            {
                case BarStaticItem _:
                    control = new Label { AutoSize = true, TextAlign = ContentAlignment.MiddleLeft, Padding = new Padding(0, 5, 0, 0) };
                    break;
                case BarCheckItem check:
                    var box = new CheckBox { AutoSize = true, Appearance = Appearance.Button };
                    box.Click += (s, e) => check.Checked = box.Checked;
                    control = box;
                    break;
                case BarEditItem edit:
                    control = CreateEditor(edit);
                    break;
                case BarButtonGroup group:
                    var row = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
                    Fill(row, group.ItemLinks);
                    return row;
                // Every item not matched above, a gallery item among them, shows here as a plain
                // button that raises its click; DevExpress shows a gallery item as a strip of
                // gallery images instead.
                default:
                    var button = new Button { AutoSize = true, TextImageRelation = TextImageRelation.ImageAboveText };
                    button.Click += (s, e) => item.OnClick(link);
                    control = button;
                    break;
            }
            control.Name = item.Name;
            Update(control, item);
            EventHandler changed = (s, e) =>
            {
                if (control.InvokeRequired)
                    control.BeginInvoke(new Action(() => Update(control, item)));
                else
                    Update(control, item);
            };
            item.Changed += changed;
            control.Disposed += (s, e) => item.Changed -= changed;
            return control;
        }

        private static void Update(Control control, BarItem item)
        {
            if (control.IsDisposed)
                return;
            control.Visible = item.Visible;
            control.Enabled = item.Enabled;
            if (control is CheckBox box)
                box.Checked = ((BarCheckItem)item).Checked;
            if (control is ButtonBase button)
                button.Image = item.GetImage();
            if (!(control is Panel))
                control.Text = item.Caption;
            if (control is Panel panel && item is BarEditItem edit && panel.Controls.Count == 2)
            {
                panel.Controls[0].Text = edit.Caption;
                if (panel.Controls[1] is DateTimePicker picker)
                {
                    picker.Checked = edit.EditValue is DateTime;
                    if (edit.EditValue is DateTime date)
                        picker.Value = date;
                }
            }
        }

        /// <summary>A caption and the editor its repository item stands for: a date, a progress bar, or a text box.</summary>
        private static Control CreateEditor(BarEditItem item)
        {
            var panel = new Panel { Height = 26, Width = item.EditWidth + 60 };
            var caption = new Label { AutoSize = true, Location = new Point(0, 5) };
            Control editor;
            string kind = item.Edit?.GetType().Name ?? "";
            // The editor is chosen by the repository item's type name. Any other kind, such as a
            // combo box or spin edit, becomes a plain text box whose text is the EditValue, and a
            // progress bar always runs as a marquee showing no position; in DevExpress each
            // repository item brings its own editor.
            if (kind.Contains("DateEdit"))
            {
                var picker = new DateTimePicker { ShowCheckBox = true, Checked = false, Format = DateTimePickerFormat.Short };
                picker.ValueChanged += (s, e) => item.EditValue = picker.Checked ? (object)picker.Value.Date : null;
                editor = picker;
            }
            else if (kind.Contains("ProgressBar"))
                editor = new ProgressBar { Style = ProgressBarStyle.Marquee };
            else
            {
                var text = new TextBox();
                text.TextChanged += (s, e) => item.EditValue = text.Text;
                editor = text;
            }
            editor.Location = new Point(56, 2);
            editor.Width = item.EditWidth;
            panel.Controls.Add(caption);
            panel.Controls.Add(editor);
            return panel;
        }
    }
}

namespace DevExpress.XtraBars
{
    public class RibbonGalleryBarItem : BarItem
    {
        public Ribbon.RibbonGallery Gallery { get; } = new Ribbon.RibbonGallery();
    }
}
