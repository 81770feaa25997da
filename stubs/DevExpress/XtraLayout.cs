// Stands in for DevExpress XtraLayout (LayoutControl and its items) on plain Windows Forms: the
// controls of the items are placed where the items' Location and Size put them in their groups,
// with the item's text as a label on the left; items reaching the right edge of the root widen
// with the layout control.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraLayout.Utils
{
    /// <summary>
    /// Places each item's control at its stored Location and Size within its group, with the item's
    /// text as a label to the left, and widens only items that reach a group's right edge. Unlike
    /// DevExpress, MinSize, MaxSize, SizeConstraintsType and the customization options are stored
    /// but never used when laying out.
    /// </summary>
    public enum LayoutVisibility
    {
        Always,
        Never,
        OnlyInCustomization,
        OnlyInRuntime
    }

    public struct Padding
    {
        public Padding(int left, int right, int top, int bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
    }
}

namespace DevExpress.XtraLayout
{
    using DevExpress.XtraLayout.Utils;

    public enum SizeConstraintsType
    {
        Default,
        SupportHorzAlignment,
        Custom
    }

    public class OptionsView
    {
        public bool UseParentAutoScaleFactor { get; set; }
    }

    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    public class OptionsItemText
    {
        public int TextToControlDistance { get; set; } = 5;
    }

    /// <summary>An item of a layout: a rectangle of its group, shown or not.</summary>
    public abstract class BaseLayoutItem : Component, ISupportInitialize
    {
        private LayoutVisibility m_visibility = LayoutVisibility.Always;

        public string Name { get; set; }
        public virtual string Text { get; set; }
        public string CustomizationFormText { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public Size TextSize { get; set; }
        public bool TextVisible { get; set; } = true;
        public bool AllowHotTrack { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public Utils.Padding Padding { get; set; }

        public LayoutVisibility Visibility
        {
            get => m_visibility;
            set
            {
                m_visibility = value;
                Owner?.PerformLayout();
            }
        }

        /// <summary>
        /// OnlyInCustomization counts as shown here, so such items appear at run time; in
        /// DevExpress they are shown only while the layout is being customized.
        /// </summary>
        public bool Visible => Visibility != LayoutVisibility.Never && (Parent == null || Parent.Visible);

        internal LayoutControlGroup Parent { get; set; }

        internal LayoutControl Owner => Parent?.Owner ?? OwnerControl;

        internal LayoutControl OwnerControl { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal virtual void Arrange(Point origin, int extraWidth, int rootWidth)
        {
        }
    }

    public class EmptySpaceItem : BaseLayoutItem
    {
    }

    /// <summary>An item that shows its text only.</summary>
    public class SimpleLabelItem : BaseLayoutItem
    {
        private readonly Label m_label = new Label { AutoSize = false };

        internal override void Arrange(Point origin, int extraWidth, int rootWidth)
        {
            if (m_label.Parent == null && Owner != null)
                Owner.Controls.Add(m_label);
            m_label.Text = Text;
            m_label.Visible = Visible;
            m_label.Bounds = new Rectangle(origin.X + Location.X, origin.Y + Location.Y, Size.Width + extraWidth, Size.Height);
        }
    }

    /// <summary>An item that holds one control, with its text as a label before it.</summary>
    public class LayoutControlItem : BaseLayoutItem
    {
        private Label m_label;

        public LayoutControlItem()
        {
        }

        public LayoutControlItem(LayoutControl layoutControl, Control control)
        {
            Control = control;
            layoutControl.Root.Items.Add(this);
        }

        public Control Control { get; set; }
        public ContentAlignment ControlAlignment { get; set; }
        public bool FillControlToClientArea { get; set; }

        internal override void Arrange(Point origin, int extraWidth, int rootWidth)
        {
            if (Control == null)
                return;
            var bounds = new Rectangle(origin.X + Location.X + Padding.Left, origin.Y + Location.Y + Padding.Top,
                Size.Width + extraWidth - Padding.Left - Padding.Right, Size.Height - Padding.Top - Padding.Bottom);
            bool showText = TextVisible && !string.IsNullOrEmpty(Text);
            if (showText)
            {
                if (m_label == null)
                {
                    m_label = new Label { AutoSize = false, TextAlign = ContentAlignment.MiddleLeft };
                    Owner.Controls.Add(m_label);
                }
                int textWidth = TextSize.Width > 0 ? TextSize.Width : TextRenderer.MeasureText(Text, Owner.Font).Width + 4;
                int distance = Parent?.OptionsItemText.TextToControlDistance ?? 5;
                m_label.Text = Text;
                m_label.Bounds = new Rectangle(bounds.X, bounds.Y, textWidth, Math.Min(bounds.Height, 24));
                bounds = new Rectangle(bounds.X + textWidth + distance, bounds.Y, Math.Max(0, bounds.Width - textWidth - distance), bounds.Height);
            }
            if (m_label != null)
                m_label.Visible = showText && Visible;
            Control.Bounds = bounds;
            Control.Visible = Visible;
        }
    }

    public class LayoutGroupItemCollection : List<BaseLayoutItem>
    {
        private readonly LayoutControlGroup m_group;

        internal LayoutGroupItemCollection(LayoutControlGroup group)
        {
            m_group = group;
        }

        public new void Add(BaseLayoutItem item)
        {
            item.Parent = m_group;
            base.Add(item);
        }

        public new void AddRange(IEnumerable<BaseLayoutItem> items)
        {
            foreach (var item in items)
                Add(item);
        }
    }

    /// <summary>A group of items; its own Location places it in its parent group.</summary>
    public class LayoutControlGroup : BaseLayoutItem
    {
        public LayoutControlGroup()
        {
            Items = new LayoutGroupItemCollection(this);
        }

        public LayoutGroupItemCollection Items { get; }
        public bool GroupBordersVisible { get; set; } = true;
        public bool AllowCustomizeChildren { get; set; }
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public OptionsItemText OptionsItemText { get; } = new OptionsItemText();

        internal override void Arrange(Point origin, int extraWidth, int rootWidth)
        {
            var inner = Parent == null ? origin : new Point(origin.X + Location.X, origin.Y + Location.Y);
            int right = Size.Width;
            foreach (var item in Items)
            {
                // Items that reach the right edge of their group take the extra width with it.
                int extra = item.Location.X + item.Size.Width >= right - 2 ? extraWidth : 0;
                item.Arrange(inner, extra, rootWidth);
            }
        }
    }

    /// <summary>Places the controls of its items (Root and its groups) by the items' rectangles.</summary>
    public class LayoutControl : Panel, ISupportInitialize
    {
        private LayoutControlGroup m_root;

        public LayoutControl()
        {
            Root = new LayoutControlGroup { Name = "Root" };
            AutoScroll = true;
        }

        public LayoutControlGroup Root
        {
            get => m_root;
            set
            {
                m_root = value;
                m_root.OwnerControl = this;
            }
        }

        public bool AllowCustomization { get; set; }
        public OptionsView OptionsView { get; } = new OptionsView();
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (m_root == null)
                return;
            m_root.OwnerControl = this;
            int designWidth = m_root.Size.Width;
            // Only width follows the control: heights keep their stored sizes, whereas DevExpress
            // also stretches items vertically to fill the client area.
            int extra = designWidth > 0 ? Math.Max(0, ClientSize.Width - designWidth) : 0;
            m_root.Arrange(new Point(m_root.Padding.Left, m_root.Padding.Top), extra, ClientSize.Width);
        }
    }
}
