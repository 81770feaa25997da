// Stands in for DevExpress.Utils (DevExpress.Utils.dll): appearance settings, the image collection, the shared
// enums, and the geometry extensions of DevExpress.Utils.Extensions.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }

    /// <summary>Font, colours and text layout of a control part; owners apply it when it changes.</summary>
    public class AppearanceObject
    {
        private Font _font;
        private Color _backColor = Color.Empty;

        public AppearanceObject()
        {
            Options = new AppearanceOptions(this);
            TextOptions = new TextOptions(this);
        }

        public event EventHandler Changed;

        public AppearanceOptions Options { get; }
        public TextOptions TextOptions { get; }
        public Font Font { get => _font; set { _font = value; OnChanged(); } }
        public Color BackColor { get => _backColor; set { _backColor = value; OnChanged(); } }

        internal void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        /// <summary>The alignment as a WinForms ContentAlignment (top left where nothing is set).</summary>
        internal ContentAlignment Alignment
        {
            get
            {
                int h = TextOptions.HAlignment == HorzAlignment.Center ? 1 : TextOptions.HAlignment == HorzAlignment.Far ? 2 : 0;
                int v = TextOptions.VAlignment == VertAlignment.Center ? 1 : TextOptions.VAlignment == VertAlignment.Bottom ? 2 : 0;
                return (ContentAlignment)(1 << (v * 4 + h));
            }
        }

        /// <summary>Applies font and back colour to a control.</summary>
        internal void ApplyTo(Control control)
        {
            if (Font != null) control.Font = Font;
            if (!BackColor.IsEmpty) control.BackColor = BackColor;
        }
    }

    public class AppearanceOptions
    {
        private readonly AppearanceObject _owner;
        private bool _useTextOptions, _useFont, _useBackColor;
        internal AppearanceOptions(AppearanceObject owner) { _owner = owner; }
        public bool UseTextOptions { get => _useTextOptions; set { _useTextOptions = value; _owner.OnChanged(); } }
        public bool UseFont { get => _useFont; set { _useFont = value; _owner.OnChanged(); } }
        public bool UseBackColor { get => _useBackColor; set { _useBackColor = value; _owner.OnChanged(); } }
    }

    public class TextOptions
    {
        private readonly AppearanceObject _owner;
        private HorzAlignment _h;
        private VertAlignment _v;
        private WordWrap _wrap;
        internal TextOptions(AppearanceObject owner) { _owner = owner; }
        public HorzAlignment HAlignment { get => _h; set { _h = value; _owner.OnChanged(); } }
        public VertAlignment VAlignment { get => _v; set { _v = value; _owner.OnChanged(); } }
        public WordWrap WordWrap { get => _wrap; set { _wrap = value; _owner.OnChanged(); } }
    }

    /// <summary>The serialized images of an ImageCollection (as a designer's resources hold them).</summary>
    [Serializable]
    public class ImageCollectionStreamer
    {
        public ImageCollectionStreamer(IEnumerable<Image> images) { Images = new List<Image>(images); }
        public List<Image> Images { get; }
    }

    /// <summary>A list of images with keys, filled from an ImageCollectionStreamer.</summary>
    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection() { }
        public ImageCollection(IContainer container) { container?.Add(this); }

        public Size ImageSize { get; set; } = new Size(16, 16);
        public Images Images { get; } = new Images();

        public ImageCollectionStreamer ImageStream
        {
            get => new ImageCollectionStreamer(Images.List);
            set
            {
                Images.List.Clear();
                if (value != null) Images.List.AddRange(value.Images);
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class Images
    {
        internal readonly List<Image> List = new List<Image>();
        private readonly Dictionary<int, string> _keys = new Dictionary<int, string>();

        /// <summary>The image at the index; null where the collection holds none there.</summary>
        public Image this[int index] => index >= 0 && index < List.Count ? List[index] : null;

        public void SetKeyName(int index, string key) { _keys[index] = key; }
    }
}

namespace DevExpress.Utils.Extensions
{
    public static class GeometryExtensions
    {
        /// <summary>A rectangle of the size, centred in the bounds.</summary>
        public static Rectangle AlignWith(this Size size, Rectangle bounds)
            => new Rectangle(bounds.X + (bounds.Width - size.Width) / 2, bounds.Y + (bounds.Height - size.Height) / 2, size.Width, size.Height);

        public static Rectangle WithX(this Rectangle r, int x) => new Rectangle(x, r.Y, r.Width, r.Height);

        public static Rectangle WithY(this Rectangle r, int y) => new Rectangle(r.X, y, r.Width, r.Height);
    }
}
