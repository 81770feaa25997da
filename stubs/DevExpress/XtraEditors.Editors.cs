// Stands in for the DevExpress editors only 006 uses, on plain Windows Forms: the button edit (a text box
// with buttons that raise ButtonClick), the look-up edit (a list of a data source's items), the drop-down
// button, panels and user controls, and the repository items of grid cells and bar items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class XtraUserControl : UserControl
    {
    }

    /// <summary>
    /// BorderStyle hides the Panel's own property and is never applied, so the panel draws no
    /// border for any BorderStyles value, unlike DevExpress, which draws the border that is chosen.
    /// </summary>
    public class PanelControl : Panel, ISupportInitialize
    {
        public BorderStyles BorderStyle { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>A text box with its Properties' buttons on the right; a button's click raises ButtonClick.</summary>
    public class ButtonEdit : TextEdit
    {
        private readonly FlowLayoutPanel m_buttons = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false, Padding = Padding.Empty, Margin = Padding.Empty };

        public ButtonEdit()
        {
            Controls.Add(m_buttons);
            Properties.Buttons.Changed += CreateButtons;
            CreateButtons();
        }

        public event ButtonPressedEventHandler ButtonClick;

        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

        protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemButtonEdit();

        /// <summary>Presses a button as a click does.</summary>
        public void PerformClick(EditorButton button)
        {
            ButtonClick?.Invoke(this, new ButtonPressedEventArgs(button));
        }

        private void CreateButtons()
        {
            m_buttons.Controls.Clear();
            foreach (var button in Properties.Buttons.Where(b => b.Visible))
            {
                var current = button;
                // A Glyph button shows "…" and any other kind shows its enum name as text, where
                // DevExpress draws the kind's glyph; an EditorButton's Image is ignored.
                var control = new Button { Text = button.Kind == ButtonPredefines.Glyph ? "…" : button.Kind.ToString(), Width = 22, Height = 18, TabStop = false, FlatStyle = FlatStyle.Flat, Margin = Padding.Empty };
                control.Click += (s, e) => PerformClick(current);
                m_buttons.Controls.Add(control);
            }
        }
    }

    /// <summary>Shows a data source's items by DisplayMember; ItemIndex is the chosen one.</summary>
    public partial class LookUpEdit : ComboBox
    {
        public LookUpEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties.Changed += (s, e) =>
            {
                DisplayMember = Properties.DisplayMember;
                ValueMember = Properties.ValueMember;
                DataSource = Properties.DataSource is IEnumerable<object> items && !(Properties.DataSource is System.Collections.IList) ? items.ToList() : Properties.DataSource;
            };
        }

        public RepositoryItemLookUpEdit Properties { get; } = new RepositoryItemLookUpEdit();

        public int ItemIndex
        {
            get => SelectedIndex;
            set => SelectedIndex = value < Items.Count ? value : -1;
        }

        public object EditValue
        {
            get => SelectedValue;
            set => SelectedValue = value;
        }
    }

    /// <summary>A button that opens its drop-down menu.</summary>
    public class DropDownButton : SimpleButton
    {
        public XtraBars.PopupMenu DropDownControl { get; set; }

        /// <summary>
        /// Any click on the button opens the menu, because the stub has no separate arrow part as
        /// DevExpress draws one.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            DropDownControl?.ShowPopup(PointToScreen(new Point(0, Height)));
        }
    }

    public class ListBoxDrawItemEventArgs : EventArgs
    {
        public ListBoxDrawItemEventArgs(object item, int index)
        {
            Item = item;
            Index = index;
        }

        public object Item { get; }
        public int Index { get; }
        public AppearanceObjectEx Appearance { get; } = new AppearanceObjectEx();
        public bool Handled { get; set; }
    }

    public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

    /// <summary>The style of an item as a draw handler changes it.</summary>
    public class AppearanceObjectEx
    {
        public FontStyle FontStyleDelta { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button)
        {
            Button = button;
        }

        public EditorButton Button { get; }
    }

    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }
        public object NewValue { get; set; }
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem()
        {
        }

        public ImageComboBoxItem(string description, object value, int imageIndex)
        {
            Description = description;
            Value = value;
            ImageIndex = imageIndex;
        }

        public ImageComboBoxItem(object value, int imageIndex) : this(value?.ToString(), value, imageIndex)
        {
        }

        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; } = -1;

        public override string ToString() => Description;
    }

    public class ImageComboBoxItemCollection : ObservedCollection<ImageComboBoxItem>
    {
        public void AddRange(ImageComboBoxItem[] items) => base.AddRange(items);

        /// <summary>The item of a value (an unknown value has none).</summary>
        public ImageComboBoxItem GetItem(object value) => this.FirstOrDefault(i => Equals(i.Value, value));
    }

    public class LookUpColumnInfo
    {
        public LookUpColumnInfo()
        {
        }

        public LookUpColumnInfo(string fieldName)
        {
            FieldName = fieldName;
        }

        public string FieldName { get; set; }
        public string Caption { get; set; }
    }

    public class LookUpColumnInfoCollection : List<LookUpColumnInfo>
    {
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>A cell's image and text from its items, found by the cell's value.</summary>
    public class RepositoryItemImageComboBox : RepositoryItemPopupBase
    {
        public ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
        public object SmallImages { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
    }

    public class RepositoryItemImageEdit : RepositoryItemPopupBase
    {
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        public int Step { get; set; } = 10;
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 100;
    }

    public class RepositoryItemMarqueeProgressBar : RepositoryItem
    {
    }

    public partial class RepositoryItemLookUpEdit : RepositoryItemPopupBase
    {
        private object m_dataSource;

        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public bool ShowHeader { get; set; } = true;

        public object DataSource
        {
            get => m_dataSource;
            set
            {
                m_dataSource = value;
                OnChanged();
            }
        }
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>What a grid cell's text editor draws (an image before the text, where set).</summary>
    public class TextEditViewInfo
    {
        public Image ContextImage { get; set; }
    }
}
