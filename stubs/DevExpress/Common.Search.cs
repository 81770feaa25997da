// Stands in for DevExpress (XtraEditors, Utils) as the search controls use it: mouse arguments with Handled, display
// formats, the editor button's full constructor, and a tree list's column by field.
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum FormatType { None, Numeric, DateTime, Custom }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; }

        internal string Format(object value)
        {
            if (value == null)
                return "";
            if (FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString) && value is System.IFormattable formattable)
                return formattable.ToString(FormatString, null);
            return value.ToString();
        }
    }

    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta) : base(buttons, clicks, x, y, delta) { }
        public bool Handled { get; set; }
    }
}

namespace DevExpress.Utils
{
    public enum ToolTipAnchor { Default, Object, Cursor }

    public class SerializableAppearanceObject : AppearanceObject { }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    using DevExpress.Utils;

    public partial class EditorButton
    {
        /// <summary>
        /// This stub keeps only kind and visible and ignores the caption, width, enabled, image
        /// options, shortcut, appearances, tooltip and tag, whereas DevExpress's constructor
        /// applies them to the button.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, EditorButtonImageOptions imageOptions,
            KeyShortcut shortcut, SerializableAppearanceObject appearance, SerializableAppearanceObject appearanceHovered, SerializableAppearanceObject appearancePressed,
            SerializableAppearanceObject appearanceDisabled, string toolTip, object tag, object superTip, ToolTipAnchor toolTipAnchor)
        {
            Kind = kind;
            Visible = visible;
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    using DevExpress.Utils;

    public partial class RepositoryItem
    {
        public bool AllowMouseWheel { get; set; } = true;
        public bool AutoHeight { get; set; } = true;
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public partial class TreeListColumnCollection
    {
        public TreeListColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
    }
}
