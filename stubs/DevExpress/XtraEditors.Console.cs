// Stands in for the members of the DevExpress editors that only 006 uses, added to the stand-in's editors:
// layout style controllers, tool tip controllers, the split container's panel visibility and minimum
// sizes, the date edit's date and calendar options, and the repository items' options.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Calendar;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum SplitPanelVisibility { Both, Panel1, Panel2 }
    public enum ImageAlignToText { None, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom, TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight }

    public partial class SimpleButton
    {
        public object StyleController { get; set; }
    }

    public partial class LabelControl
    {
        public object StyleController { get; set; }
        public ImageAlignToText ImageAlignToText { get; set; }
        public int IndentBetweenImageAndText { get; set; }
    }

    public partial class CheckEdit
    {
        private ToolTipController m_toolTipController;

        public object StyleController { get; set; }
        public bool AutoSizeInLayoutControl { get; set; }

        public ToolTipController ToolTipController
        {
            get => m_toolTipController;
            set
            {
                m_toolTipController = value;
                value?.Attach(this, this);
            }
        }
    }

    public partial class TextEdit
    {
        /// <summary>The images of the text editors' context menu (cut, copy, paste, delete, select all, undo), shared by all.</summary>
        private static ImageCollection ImageList { get; } = CreateImageList();

        public object StyleController { get; set; }

        private static ImageCollection CreateImageList()
        {
            // Six blank 16×16 bitmaps stand in for the menu's pictures, so the context menu shows
            // empty images where DevExpress draws its cut, copy and paste icons.
            var images = new ImageCollection();
            for (int i = 0; i < 6; i++)
                images.AddImage(new Bitmap(16, 16));
            return images;
        }
    }

    public partial class ComboBoxEdit
    {
        private object m_oldEditValue;

        public object StyleController { get; set; }
        public object MenuManager { get; set; }

        /// <summary>The chosen item, or the typed text where the editor takes text.</summary>
        public object EditValue
        {
            get => SelectedItem ?? (DropDownStyle == ComboBoxStyle.DropDownList ? null : Text);
            set
            {
                SelectedItem = value;
                if (SelectedItem == null && DropDownStyle != ComboBoxStyle.DropDownList)
                    Text = value?.ToString() ?? "";
            }
        }

        public bool ReadOnly
        {
            get => Properties.ReadOnly;
            set => Properties.ReadOnly = value;
        }

        /// <summary>The value before the last change.</summary>
        public object OldEditValue => m_oldEditValue;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            // OldEditValue moves only when the selected index changes, so text typed into an
            // editable box leaves it as it was; in DevExpress it follows every EditValue change.
            m_oldEditValue = m_currentValue;
            m_currentValue = EditValue;
        }

        private object m_currentValue;
    }

    public partial class DateEdit
    {
        /// <summary>The date shown; MinValue where none is.</summary>
        public DateTime DateTime
        {
            get => NullableDate ?? System.DateTime.MinValue;
            set => NullableDate = value;
        }
    }

    /// <summary>A panel of a split container; MinSize is the least size the splitter leaves it.</summary>
    public class SplitGroupPanel : Panel
    {
        private readonly SplitContainer m_split;
        private readonly bool m_first;

        internal SplitGroupPanel(SplitContainer split, bool first)
        {
            m_split = split;
            m_first = first;
            Dock = DockStyle.Fill;
        }

        public int MinSize
        {
            get => m_first ? m_split.Panel1MinSize : m_split.Panel2MinSize;
            set
            {
                if (m_first)
                    m_split.Panel1MinSize = value;
                else
                    m_split.Panel2MinSize = value;
            }
        }
    }

    public partial class SplitContainerControl : ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        private SplitGroupPanel m_panel1, m_panel2;
        private SplitPanelVisibility m_visibility;

        private SplitGroupPanel GroupPanel(SplitterPanel panel)
        {
            bool first = panel == _split.Panel1;
            ref SplitGroupPanel group = ref first ? ref m_panel1 : ref m_panel2;
            if (group == null)
            {
                group = new SplitGroupPanel(_split, first);
                panel.Controls.Add(group);
            }
            return group;
        }

        /// <summary>Whether the panels lie side by side (else one over the other).</summary>
        public bool Horizontal
        {
            get => _split.Orientation == Orientation.Vertical;
            set => _split.Orientation = value ? Orientation.Vertical : Orientation.Horizontal;
        }

        /// <summary>Which panels show: both, or one of them filling the container.</summary>
        public SplitPanelVisibility PanelVisibility
        {
            get => m_visibility;
            set
            {
                m_visibility = value;
                _split.Panel1Collapsed = value == SplitPanelVisibility.Panel2;
                _split.Panel2Collapsed = value == SplitPanelVisibility.Panel1;
            }
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public partial class EditorButton
    {
        public EditorButtonImageOptions ImageOptions { get; } = new EditorButtonImageOptions();

        public Image Image
        {
            get => ImageOptions.Image;
            set => ImageOptions.Image = value;
        }
    }

    public class EditorButtonImageOptions
    {
        public Image Image { get; set; }
        public StringAlignment Alignment { get; set; }
    }

    public partial class ComboBoxItemCollection
    {
        /// <summary>Adds the item and gives its index.</summary>
        public new int Add(object item)
        {
            base.Add(item);
            return Count - 1;
        }

        public void AddRange(ICollection items) => base.AddRange(items.Cast<object>());
    }

    public enum CryptoServiceProvider { MD5CryptoServiceProvider, SHA1CryptoServiceProvider, SHA1, SHA256, Fips }

    /// <summary>How image collections compare images (a setting the editors share).</summary>
    public static class ImagesComparer
    {
        public static CryptoServiceProvider CryptoServiceProvider { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public enum CalendarView { Default, Classic, Vista, TouchUI }

    public partial class RepositoryItemTextEdit
    {
        private char m_passwordChar;

        public Image ContextImage { get; set; }

        /// <summary>The character the editors show for each one typed ('\0': the text as typed).</summary>
        public char PasswordChar
        {
            get => m_passwordChar;
            set
            {
                m_passwordChar = value;
                OnChanged();
            }
        }
    }

    public partial class RepositoryItemButtonEdit
    {
        public event ButtonPressedEventHandler ButtonClick;

        internal void OnButtonClick(object sender, EditorButton button) => ButtonClick?.Invoke(sender, new ButtonPressedEventArgs(button));
    }

    public partial class RepositoryItemComboBox
    {
        public bool PopupSizeable { get; set; }
    }

    public partial class RepositoryItemLookUpEdit
    {
        public bool ShowLines { get; set; } = true;
        public bool ShowFooter { get; set; } = true;
    }

    public partial class RepositoryItemDateEdit
    {
        private readonly RepositoryItemButtonEdit m_calendarTimeProperties = new RepositoryItemButtonEdit();

        public event CustomDrawDayNumberCellEventHandler DrawItem;

        public RepositoryItemButtonEdit CalendarTimeProperties => m_calendarTimeProperties;
        public DefaultBoolean VistaDisplayMode { get; set; }
        public DefaultBoolean CalendarTimeEditing { get; set; }
        public CalendarView CalendarView { get; set; }
        public bool SuppressMouseEventOnOuterMouseClick { get; set; }
        public DateTime MaxValue { get; set; } = DateTime.MaxValue;
        public FormatInfo EditFormat { get; } = new FormatInfo();

        internal void OnDrawItem(object sender, CustomDrawDayNumberCellEventArgs e) => DrawItem?.Invoke(sender, e);
    }
}
