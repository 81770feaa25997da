// Stands in for DevExpress.XtraEditors (DevExpress.XtraEditors.dll): the form, button, label and editors, each on the
// Windows Forms control it resembles (XtraForm a Form, SimpleButton a Button, LabelControl a Label, TextEdit a
// TextBox, ComboBoxEdit a ComboBox, SpinEdit a NumericUpDown, ListBoxControl a ListBox, CheckEdit a CheckBox,
// PictureEdit a PictureBox); drop-down editors open their list or text in a popup under the editor.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Imitates DevExpress editors on Windows Forms controls: most editors hold a RepositoryItem of
    /// settings whose setters raise Changed, and the editor's handler copies them onto the
    /// underlying control, so settings given after construction take effect at once. Item and
    /// button lists derive from ObservedCollection, whose inserts, replacements, removals and
    /// clears, and a checked item's state change, call back into the editor to rebuild its list or
    /// text. Drop-down editors put the control from CreatePopupControl into a ToolStripDropDown
    /// under the text box and take the result back through the popup's own handlers.
    /// </summary>
    public enum FormBorderEffect { Default, None, Shadow, Glow }
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public class XtraForm : Form
    {
        /// <summary>
        /// Only stored in this stub; setting it changes nothing, unlike DevExpress, which draws the
        /// chosen shadow or glow around the form.
        /// </summary>
        public FormBorderEffect FormBorderEffect { get; set; }
    }

    /// <summary>Tool tips of the stand-in's controls.</summary>
    internal static class ToolTips
    {
        private static readonly ToolTip Tip = new ToolTip();
        public static void Set(Control c, string text, bool show) => Tip.SetToolTip(c, show ? text : null);
    }

    public class SimpleButtonImageOptions
    {
        private readonly Button _owner;
        internal SimpleButtonImageOptions(Button owner) { _owner = owner; }
        public Image Image
        {
            get => _owner.Image;
            set { _owner.Image = value; _owner.ImageAlign = ContentAlignment.MiddleLeft; _owner.TextImageRelation = TextImageRelation.ImageBeforeText; }
        }
    }

    public partial class SimpleButton : Button
    {
        private string _toolTip;
        private BorderStyles _buttonStyle;

        public SimpleButton() { ImageOptions = new SimpleButtonImageOptions(this); }

        public SimpleButtonImageOptions ImageOptions { get; }
        public DefaultBoolean ShowFocusRectangle { get; set; }
        public string ToolTip { get => _toolTip; set { _toolTip = value; ToolTips.Set(this, value, true); } }
        public bool AllowFocus { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }

        public BorderStyles ButtonStyle
        {
            get => _buttonStyle;
            set
            {
                _buttonStyle = value;
                FlatStyle = value == BorderStyles.NoBorder ? FlatStyle.Flat : FlatStyle.Standard;
                FlatAppearance.BorderSize = value == BorderStyles.NoBorder ? 0 : 1;
            }
        }

        protected override bool ShowFocusCues => ShowFocusRectangle != DefaultBoolean.False && base.ShowFocusCues;
    }

    public partial class LabelControl : Label
    {
        private LabelAutoSizeMode _autoSizeMode = LabelAutoSizeMode.Default;
        private bool _lineVisible;

        public LabelControl()
        {
            Appearance.Changed += (s, e) => { Appearance.ApplyTo(this); TextAlign = Appearance.Alignment; Fit(); };
            AutoSize = true;
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool ShowToolTips { get; set; } = true;
        public bool LineVisible { get => _lineVisible; set { _lineVisible = value; Invalidate(); } }

        public LabelAutoSizeMode AutoSizeMode
        {
            get => _autoSizeMode;
            set { _autoSizeMode = value; AutoSize = value == LabelAutoSizeMode.Horizontal || value == LabelAutoSizeMode.Default; Fit(); }
        }

        /// <summary>The size the text needs: wrapped at the maximum width where the text wraps.</summary>
        public Size CalcBestSize()
        {
            var wrap = Appearance.TextOptions.WordWrap == WordWrap.Wrap;
            var width = wrap && MaximumSize.Width > 0 ? MaximumSize.Width : int.MaxValue;
            var flags = wrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine;
            var size = TextRenderer.MeasureText(Text ?? "", Font, new Size(width, int.MaxValue), flags);
            return new Size(size.Width + Padding.Horizontal, size.Height + Padding.Vertical);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Fit();
        }

        /// <summary>Vertical auto-size keeps the width and takes the height the wrapped text needs.</summary>
        private void Fit()
        {
            if (_autoSizeMode != LabelAutoSizeMode.Vertical) return;
            var flags = TextFormatFlags.WordBreak;
            var size = TextRenderer.MeasureText(Text ?? "", Font, new Size(Math.Max(Width, 1), int.MaxValue), flags);
            Height = Math.Max(MinimumSize.Height, size.Height + Padding.Vertical);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_lineVisible)
                e.Graphics.DrawLine(SystemPens.ControlDark, 0, Height / 2, Width, Height / 2);
        }
    }

    public partial class CheckEdit : CheckBox
    {
        private string _toolTip;
        private bool _showToolTips = true;

        public CheckEdit()
        {
            Properties = new RepositoryItemCheckEdit();
            Properties.Changed += (s, e) => { Text = Properties.Caption; AutoCheck = !Properties.ReadOnly; SetStyle(ControlStyles.Selectable, Properties.AllowFocused); Properties.Appearance.ApplyTo(this); TextAlign = Properties.Appearance.Alignment; };
        }

        public RepositoryItemCheckEdit Properties { get; }
        public object EditValue { get => Checked; set => Checked = value is bool b && b; }
        public bool ReadOnly { get => Properties.ReadOnly; set => Properties.ReadOnly = value; }
        public string ToolTip { get => _toolTip; set { _toolTip = value; ToolTips.Set(this, value, _showToolTips); } }
        public bool ShowToolTips { get => _showToolTips; set { _showToolTips = value; ToolTips.Set(this, _toolTip, value); } }
        public override string Text { get => base.Text; set { base.Text = value; if (Properties != null && Properties.Caption != value) Properties.Caption = value; } }
    }

    public class PictureEdit : PictureBox
    {
        private object _editValue;

        public PictureEdit()
        {
            Properties = new RepositoryItemPictureEdit();
            Properties.Changed += (s, e) =>
            {
                if (!Properties.Appearance.BackColor.IsEmpty) BackColor = Properties.Appearance.BackColor;
                BorderStyle = Properties.BorderStyle == BorderStyles.NoBorder ? BorderStyle.None : BorderStyle.FixedSingle;
                Apply();
            };
        }

        public RepositoryItemPictureEdit Properties { get; }

        /// <summary>The picture: an Image, or the bytes of one.</summary>
        public object EditValue
        {
            get => _editValue;
            set
            {
                _editValue = value;
                base.Image = value is byte[] bytes ? Image.FromStream(new System.IO.MemoryStream(bytes)) : value as Image;
                Apply();
            }
        }

        public new Image Image { get => base.Image; set => EditValue = value; }

        /// <summary>Squeeze shrinks a larger picture to fit and shows a smaller one as it is; Stretch fills; Zoom scales.</summary>
        private void Apply()
        {
            var img = base.Image;
            switch (Properties.SizeMode)
            {
                case PictureSizeMode.Stretch: SizeMode = PictureBoxSizeMode.StretchImage; break;
                case PictureSizeMode.Zoom: SizeMode = PictureBoxSizeMode.Zoom; break;
                case PictureSizeMode.Squeeze:
                    SizeMode = img != null && (img.Width > Width || img.Height > Height) ? PictureBoxSizeMode.Zoom : PictureBoxSizeMode.CenterImage; break;
                default: SizeMode = PictureBoxSizeMode.Normal; break;
            }
        }

        protected override void OnResize(EventArgs e) { base.OnResize(e); Apply(); }
    }

    /// <summary>A one-line text editor; EditValue is its text.</summary>
    public partial class TextEdit : TextBox
    {
        public TextEdit()
        {
            Properties = CreateProperties();
            Properties.Changed += (s, e) => ApplyProperties();
            TextChanged += (s, e) => OnEditValueChanged();
        }

        public RepositoryItemTextEdit Properties { get; }
        public event EventHandler EditValueChanged;
        /// <summary>
        /// Setting null gives an empty text, and reading back always returns the text string,
        /// whereas a DevExpress TextEdit keeps null and non-string values as its EditValue.
        /// </summary>
        public virtual object EditValue { get => Text; set => Text = value?.ToString() ?? ""; }
        public bool ShowToolTips { get; set; } = true;

        protected virtual RepositoryItemTextEdit CreateProperties() => new RepositoryItemTextEdit();

        protected virtual void ApplyProperties()
        {
            ReadOnly = Properties.ReadOnly;
            // A MaxLength of 0 caps the text at 32767 characters in this stub, while in DevExpress
            // 0 means no limit.
            MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
            PasswordChar = Properties.PasswordChar;
            Properties.Appearance.ApplyTo(this);
            var h = Properties.Appearance.TextOptions.HAlignment;
            TextAlign = h == HorzAlignment.Center ? HorizontalAlignment.Center : h == HorzAlignment.Far ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            SetStyle(ControlStyles.Selectable, Properties.AllowFocused);
        }

        protected void OnEditValueChanged() => EditValueChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>A multi-line text editor.</summary>
    public class MemoEdit : TextEdit
    {
        public MemoEdit() { Multiline = true; AcceptsReturn = true; ScrollBars = ScrollBars.Vertical; }
        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;
        protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemMemoEdit();
    }

    /// <summary>A text editor with a drop-down button that opens a popup under it.</summary>
    public abstract class PopupBaseEdit : TextEdit
    {
        private readonly Button _button = new Button { Dock = DockStyle.Right, Width = 18, Text = "▾", TabStop = false, FlatStyle = FlatStyle.Flat, Cursor = Cursors.Default };
        private ToolStripDropDown _popup;

        protected PopupBaseEdit()
        {
            Controls.Add(_button);
            _button.Click += (s, e) => ShowPopup();
        }

        public new RepositoryItemPopupBase Properties => (RepositoryItemPopupBase)base.Properties;

        /// <summary>The control the popup shows.</summary>
        protected abstract Control CreatePopupControl();

        /// <summary>Called when the popup closes, to take its content back.</summary>
        protected virtual void OnPopupClosed(Control content) { }

        public void ShowPopup()
        {
            if (Properties.ReadOnly && Properties.AllowDropDownWhenReadOnly == DefaultBoolean.False) return;
            var content = CreatePopupControl();
            var size = Properties.PopupFormSize;
            content.Size = new Size(Math.Max(size.Width, Width), size.Height > 0 ? size.Height : Math.Max(content.Height, 100));
            Properties.AppearanceDropDown.ApplyTo(content);
            _popup = new ToolStripDropDown { Padding = Padding.Empty, AutoClose = true };
            _popup.Items.Add(new ToolStripControlHost(content) { Padding = Padding.Empty, Margin = Padding.Empty, AutoSize = false, Size = content.Size });
            _popup.Closed += (s, e) => OnPopupClosed(content);
            _popup.Show(this, new Point(0, Height));
        }

        public void ClosePopup() => _popup?.Close();

        /// <summary>Whether the text box takes typed text (a memo or checked list shows its value only).</summary>
        protected virtual bool TextEditable => Properties.TextEditStyle == TextEditStyles.Standard;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down)) ShowPopup();
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            _button.Visible = Properties.Buttons.Count == 0 || Properties.Buttons.Any(b => b.Visible);
            ReadOnly = Properties.ReadOnly || !TextEditable;
        }
    }

    public delegate void PopupButtonsEventHandler(object sender, PopupButtonsEventArgs e);

    public class PopupButtonsEventArgs : EventArgs
    {
        public bool ShowButtons { get; set; } = true;
    }

    /// <summary>Shows the first line of its text; the popup shows the whole text.</summary>
    public class MemoExEdit : PopupBaseEdit
    {
        private string _value;

        public MemoExEdit() { ReadOnly = true; }

        protected override bool TextEditable => false;

        public new RepositoryItemMemoExEdit Properties => (RepositoryItemMemoExEdit)base.Properties;
        public event PopupButtonsEventHandler PopupButtonsCreating;

        public override object EditValue { get => _value; set => Text = value?.ToString(); }

        public override string Text
        {
            get => _value;
            set
            {
                _value = value;
                var first = (value ?? "").Split('\n')[0].TrimEnd('\r');
                base.Text = string.IsNullOrEmpty(value) ? Properties?.NullText ?? "" : first;
            }
        }

        protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemMemoExEdit();

        protected override Control CreatePopupControl()
        {
            var args = new PopupButtonsEventArgs();
            PopupButtonsCreating?.Invoke(this, args);
            var panel = new Panel { Height = 150 };
            var memo = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Text = _value ?? "",
                ReadOnly = Properties.ReadOnly, AcceptsReturn = Properties.AcceptsReturn, AcceptsTab = Properties.AcceptsTab, WordWrap = true };
            panel.Controls.Add(memo);
            if (args.ShowButtons)
            {
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 30, FlowDirection = FlowDirection.RightToLeft };
                var cancel = new Button { Text = "Cancel" };
                var ok = new Button { Text = "OK" };
                cancel.Click += (s, e) => ClosePopup();
                ok.Click += (s, e) => { if (!Properties.ReadOnly) EditValue = memo.Text; ClosePopup(); };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                panel.Controls.Add(buttons);
            }
            return panel;
        }
    }

    /// <summary>A drop-down of items with check boxes; the text lists the checked ones.</summary>
    public class CheckedComboBoxEdit : PopupBaseEdit
    {
        public CheckedComboBoxEdit()
        {
            ReadOnly = true;
            Properties.Items.Changed += () => { base.Text = string.Join(", ", Properties.Items.Where(i => i.CheckState == CheckState.Checked).Select(i => i.ToString())); OnEditValueChanged(); };
        }

        public new RepositoryItemCheckedComboBoxEdit Properties => (RepositoryItemCheckedComboBoxEdit)base.Properties;

        protected override bool TextEditable => false;

        /// <summary>The checked values.</summary>
        public override object EditValue
        {
            get => string.Join(", ", Properties.Items.Where(i => i.CheckState == CheckState.Checked).Select(i => i.Value));
            // Setting EditValue does nothing in this stub; in DevExpress it checks the items whose
            // values it names.
            set { }
        }

        protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemCheckedComboBoxEdit();

        protected override Control CreatePopupControl()
        {
            var list = new CheckedListBox { CheckOnClick = true, Height = Math.Min(200, 18 * Properties.Items.Count + 8) };
            foreach (var item in Properties.Items)
                list.Items.Add(item, item.CheckState);
            list.ItemCheck += (s, e) =>
            {
                var item = (CheckedListBoxItem)list.Items[e.Index];
                if (!Properties.AllowMultiSelect && e.NewValue == CheckState.Checked)
                    foreach (var other in Properties.Items.Where(i => i != item)) other.CheckState = CheckState.Unchecked;
                item.CheckState = e.NewValue;
            };
            return list;
        }
    }

    /// <summary>A drop-down list of items; with TextEditStyles.HideTextEditor only an item can be chosen.</summary>
    public partial class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox();
            Properties.Changed += (s, e) =>
            {
                DropDownStyle = Properties.TextEditStyle == TextEditStyles.HideTextEditor ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
                // ReadOnly disables and greys out the whole combo box in this stub, whereas a
                // read-only DevExpress ComboBoxEdit stays enabled and only refuses changes.
                Enabled = !Properties.ReadOnly;
            };
            Properties.Items.Changed += () =>
            {
                // An editor that takes text keeps its text as its edit value: given before the items (as designers
                // give it), it chooses its item once that is there.
                string text = DropDownStyle != ComboBoxStyle.DropDownList ? Text : "";
                Items.Clear();
                Items.AddRange(Properties.Items.ToArray());
                if (text.Length > 0 && Items.Contains(text))
                    SelectedItem = text;
            };
            SelectedIndexChanged += (s, e) => EditValueChanged?.Invoke(this, e);
            TextUpdate += (s, e) => EditValueChanged?.Invoke(this, e);
        }

        public RepositoryItemComboBox Properties { get; }
        public event EventHandler EditValueChanged;
    }

    /// <summary>A number editor with spin buttons, limited to MinValue..MaxValue where these are set.</summary>
    public partial class SpinEdit : NumericUpDown
    {
        public SpinEdit()
        {
            Properties = new RepositoryItemSpinEdit();
            Minimum = decimal.MinValue;
            Maximum = decimal.MaxValue;
            Properties.Changed += (s, e) =>
            {
                bool limited = Properties.MinValue != 0 || Properties.MaxValue != 0;
                Minimum = limited ? Properties.MinValue : decimal.MinValue;
                Maximum = limited ? Properties.MaxValue : decimal.MaxValue;
                Increment = Properties.Increment;
                ReadOnly = Properties.ReadOnly;
                var mask = Properties.Mask.EditMask;
                if (!string.IsNullOrEmpty(mask))
                {
                    // the decimals and the group separator the mask shows
                    var sample = 1000.123456789m.ToString(mask, CultureInfo.CurrentCulture);
                    var sep = sample.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, StringComparison.Ordinal);
                    DecimalPlaces = sep < 0 ? 0 : sample.Length - sep - 1;
                    ThousandsSeparator = sample.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator);
                }
                else if (!Properties.IsFloatValue) DecimalPlaces = 0;
                var h = Properties.Appearance.TextOptions.HAlignment;
                TextAlign = h == HorzAlignment.Near ? HorizontalAlignment.Left : h == HorzAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Right;
                if (Controls.Count > 1) Controls[0].Visible = Properties.Buttons.Count == 0 || Properties.Buttons.Any(b => b.Visible);
            };
        }

        public RepositoryItemSpinEdit Properties { get; }
        public object EditValue { get => Value; set => Value = Math.Min(Maximum, Math.Max(Minimum, Convert.ToDecimal(value ?? 0m))); }

        /// <summary>A typed number outside MinValue..MaxValue is not cut to the limits: the text keeps it, the value stays.</summary>
        protected override void ValidateEditText()
        {
            if (decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out var typed) && (typed < Minimum || typed > Maximum)) return;
            base.ValidateEditText();
        }
    }

    /// <summary>A date editor: the text in the edit mask's format (dd.MM.yyyy where none is set), a calendar in the popup; empty text is null.</summary>
    public partial class DateEdit : PopupBaseEdit
    {
        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;

        /// <summary>
        /// Without an edit mask this stub uses a fixed dd.MM.yyyy format in every culture, while
        /// DevExpress falls back on the current culture's short date pattern.
        /// </summary>
        private string Format => string.IsNullOrEmpty(Properties.Mask.EditMask) ? "dd.MM.yyyy" : Properties.Mask.EditMask;

        /// <summary>The date the text holds; null where it is empty or no date in the format.</summary>
        internal DateTime? NullableDate
        {
            get => System.DateTime.TryParseExact(Text.Trim(), Format, CultureInfo.CurrentCulture, DateTimeStyles.None, out var d) ? d : (DateTime?)null;
            set => Text = value?.ToString(Format, CultureInfo.CurrentCulture) ?? "";
        }

        public override object EditValue { get => NullableDate; set => NullableDate = value as DateTime?; }

        protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemDateEdit();

        protected override Control CreatePopupControl()
        {
            var calendar = new MonthCalendar { MaxSelectionCount = 1 };
            if (NullableDate is DateTime d) calendar.SetDate(d);
            calendar.DateSelected += (s, e) => { NullableDate = e.Start; ClosePopup(); };
            return calendar;
        }
    }

    public class ListBoxControl : ListBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Two panels with a movable splitter; SplitterPosition is the first panel's size.</summary>
    public partial class SplitContainerControl : Control
    {
        private readonly SplitContainer _split = new SplitContainer { Dock = DockStyle.Fill };

        public SplitContainerControl() { Controls.Add(_split); }

        /// <summary>The split takes the new size at once, also while the layout is suspended (a designer resumes it without a layout).</summary>
        protected override void OnResize(EventArgs e) { base.OnResize(e); _split.Size = ClientSize; }

        public SplitGroupPanel Panel1 => GroupPanel(_split.Panel1);
        public SplitGroupPanel Panel2 => GroupPanel(_split.Panel2);
        public int SplitterPosition { get => _split.SplitterDistance; set => _split.SplitterDistance = value; }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public class MaskProperties
    {
        private readonly RepositoryItem _owner;
        private string _editMask;
        internal MaskProperties(RepositoryItem owner) { _owner = owner; }
        public string EditMask { get => _editMask; set { _editMask = value; _owner.OnChanged(); } }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, OK, Plus, Minus, Redo, Undo, Combo, Ellipsis, Delete, Search, Clear, SpinUp, SpinDown, SpinLeft, SpinRight, DropDown }
    public enum CameraMenuItemVisibility { Auto, Always, Never }
    public enum PictureSizeMode { Clip, Stretch, Zoom, StretchHorizontal, StretchVertical, Squeeze }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public partial class EditorButton
    {
        public EditorButton() { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }
        public bool Visible { get; set; } = true;
    }

    /// <summary>An item of a CheckedComboBoxEdit; changing its check state tells the editor.</summary>
    public class CheckedListBoxItem
    {
        private CheckState _checkState;
        internal Action Changed;

        public CheckedListBoxItem() { }
        public CheckedListBoxItem(object value) { Value = value; }

        public object Value { get; set; }
        public CheckState CheckState { get => _checkState; set { _checkState = value; Changed?.Invoke(); } }

        public override string ToString() => Value?.ToString() ?? "";
    }

    /// <summary>A list that tells its editor when it changes.</summary>
    public class ObservedCollection<T> : System.Collections.ObjectModel.Collection<T>
    {
        internal event Action Changed;
        internal void OnChanged() => Changed?.Invoke();
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Attach(item); OnChanged(); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); Attach(item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }
        protected virtual void Attach(T item) { }
        public void AddRange(IEnumerable<T> items) { foreach (var i in items) Add(i); }
    }

    public class EditorButtonCollection : ObservedCollection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons) => base.AddRange(buttons);
    }

    public partial class ComboBoxItemCollection : ObservedCollection<object>
    {
        public void AddRange(object[] items) => base.AddRange(items);
    }

    public class CheckedListBoxItemCollection : ObservedCollection<CheckedListBoxItem>
    {
        /// <summary>Adds each value as an unchecked item (a CheckedListBoxItem as it is).</summary>
        public void AddRange(object[] values) => base.AddRange(values.Select(v => v as CheckedListBoxItem ?? new CheckedListBoxItem(v)));
        protected override void Attach(CheckedListBoxItem item) { item.Changed = OnChanged; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    using DevExpress.XtraEditors.Mask;

    /// <summary>An editor's settings; the editor applies them whenever one changes.</summary>
    /// <summary>The editor settings a grid, tree list or ribbon holds.</summary>
    public class RepositoryItemCollection : List<RepositoryItem> { }

    public partial class RepositoryItem : Component, ISupportInitialize
    {
        private bool _readOnly, _allowFocused = true;
        private BorderStyles _borderStyle;
        private string _nullText;

        public RepositoryItem() { Appearance.Changed += (s, e) => OnChanged(); }

        internal event EventHandler Changed;
        internal void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool ReadOnly { get => _readOnly; set { _readOnly = value; OnChanged(); } }
        public bool AllowFocused { get => _allowFocused; set { _allowFocused = value; OnChanged(); } }
        public BorderStyles BorderStyle { get => _borderStyle; set { _borderStyle = value; OnChanged(); } }
        public string NullText { get => _nullText; set { _nullText = value; OnChanged(); } }

        public void BeginInit() { }
        public void EndInit() => OnChanged();
    }

    public partial class RepositoryItemCheckEdit : RepositoryItem
    {
        private string _caption = "Check";
        public string Caption { get => _caption; set { _caption = value; OnChanged(); } }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        private PictureSizeMode _sizeMode;
        public PictureSizeMode SizeMode { get => _sizeMode; set { _sizeMode = value; OnChanged(); } }
        /// <summary>
        /// Only stored in this stub; no camera menu is ever shown.
        /// </summary>
        public CameraMenuItemVisibility ShowCameraMenuItem { get; set; }
    }

    public partial class RepositoryItemTextEdit : RepositoryItem
    {
        private int _maxLength;
        public RepositoryItemTextEdit() { Mask = new MaskProperties(this); }
        public MaskProperties Mask { get; }
        public int MaxLength { get => _maxLength; set { _maxLength = value; OnChanged(); } }
        /// <summary>
        /// This prompt and the two flags below it are stored and never read in this stub, while
        /// DevExpress shows the prompt text in an empty editor.
        /// </summary>
        public string NullValuePrompt { get; set; }
        public bool NullValuePromptShowForEmptyValue { get; set; }
        public bool ShowNullValuePromptWhenFocused { get; set; }
        public bool UseReadOnlyAppearance { get; set; } = true;
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit { }

    public partial class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles _textEditStyle;
        public RepositoryItemButtonEdit() { Buttons.Changed += OnChanged; }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get => _textEditStyle; set { _textEditStyle = value; OnChanged(); } }
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public AppearanceObject AppearanceDropDown { get; } = new AppearanceObject();
        public Size PopupFormSize { get; set; }
        public DefaultBoolean AllowDropDownWhenReadOnly { get; set; }
    }

    public partial class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
    }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemPopupBase
    {
        public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();
        public bool AllowMultiSelect { get; set; } = true;
    }

    public class RepositoryItemMemoExEdit : RepositoryItemPopupBase
    {
        public bool AcceptsReturn { get; set; } = true;
        public bool AcceptsTab { get; set; } = true;
        public bool ShowIcon { get; set; } = true;
    }

    public partial class RepositoryItemDateEdit : RepositoryItemPopupBase { }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private decimal _minValue, _maxValue, _increment = 1;
        private bool _isFloatValue = true;
        public decimal MinValue { get => _minValue; set { _minValue = value; OnChanged(); } }
        public decimal MaxValue { get => _maxValue; set { _maxValue = value; OnChanged(); } }
        public decimal Increment { get => _increment; set { _increment = value; OnChanged(); } }
        public bool IsFloatValue { get => _isFloatValue; set { _isFloatValue = value; OnChanged(); } }
    }
}
