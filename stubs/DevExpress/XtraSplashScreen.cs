// Stands in for DevExpress.XtraSplashScreen (DevExpress.XtraEditors.dll): the default wait form (shown and painted
// once on the caller's thread, so it does not move while that thread works) and overlay forms drawn over a control by painters.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraWaitForm;

namespace DevExpress.XtraSplashScreen
{
    public interface IOverlaySplashScreenHandle
    {
        void Close();
    }

    public static partial class SplashScreenManager
    {
        private static Form _waitForm;

        /// <summary>Shows the default wait form with a caption and a description until CloseDefaultWaitForm. It is
        /// shown and painted on the caller's thread: Mono's Windows Forms on X11 hangs now and then when a second
        /// thread runs a message loop of its own beside the caller's.</summary>
        public static void ShowDefaultWaitForm(string caption, string description)
        {
            if (_waitForm != null) throw new InvalidOperationException("The wait form is already shown.");
            _waitForm = new Form { FormBorderStyle = FormBorderStyle.FixedSingle, ControlBox = false, ShowInTaskbar = false, TopMost = true,
                StartPosition = FormStartPosition.CenterScreen, ClientSize = new Size(260, 70), Text = "" };
            _waitForm.Controls.Add(new ProgressPanel { Caption = caption, Description = description, Dock = DockStyle.Fill });
            _waitForm.Show();
            _waitForm.Refresh();
        }

        public static void CloseDefaultWaitForm()
        {
            var form = _waitForm ?? throw new InvalidOperationException("No wait form is shown.");
            _waitForm = null;
            form.Close();
        }

        /// <summary>Lays a half-transparent form over the owner's client area, drawn by the painter
        /// (a rotating text where there is none), until the handle is closed.</summary>
        public static IOverlaySplashScreenHandle ShowOverlayForm(Control owner, bool? fadeIn = null, bool? fadeOut = null, Color? backColor = null,
            Color? foreColor = null, int? opacity = null, Image image = null, IOverlayWindowPainter customPainter = null, string skinName = null)
        {
            var overlay = new OverlayForm(owner, customPainter ?? new OverlayTextPainter(), backColor ?? Color.White, opacity ?? 200);
            overlay.Show(owner.FindForm());
            return overlay;
        }

        public static void CloseOverlayForm(IOverlaySplashScreenHandle handle) => handle?.Close();

        private class OverlayForm : Form, IOverlaySplashScreenHandle
        {
            private readonly Control _owner;
            private readonly IOverlayWindowPainter _painter;

            public OverlayForm(Control owner, IOverlayWindowPainter painter, Color backColor, int opacity)
            {
                _owner = owner;
                _painter = painter;
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
                BackColor = backColor;
                Opacity = opacity / 255.0;
                DoubleBuffered = true;
                Bounds = owner.RectangleToScreen(owner.ClientRectangle);
                owner.Move += Follow;
                owner.Resize += Follow;
            }

            private void Follow(object sender, EventArgs e) => Bounds = _owner.RectangleToScreen(_owner.ClientRectangle);

            private Point? _mouse;

            private OverlayLayeredWindowObjectInfoArgs Args(Graphics g) => new OverlayLayeredWindowObjectInfoArgs(g, ClientRectangle) { Mouse = _mouse };

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                _mouse = e.Location;
                Invalidate();
            }

            protected override void OnPaint(PaintEventArgs e) => _painter.Draw(Args(e.Graphics));

            protected override void OnMouseClick(MouseEventArgs e)
            {
                base.OnMouseClick(e);
                using (var g = CreateGraphics())
                    if (_painter.Click(e.Location, Args(g))) Invalidate();
            }

            void IOverlaySplashScreenHandle.Close()
            {
                _owner.Move -= Follow;
                _owner.Resize -= Follow;
                if (InvokeRequired) Invoke(new Action(Close)); else Close();
            }
        }
    }

    /// <summary>What a painter draws into: the overlay's graphics and bounds.</summary>
    public class OverlayLayeredWindowObjectInfoArgs
    {
        public OverlayLayeredWindowObjectInfoArgs(Graphics graphics, Rectangle bounds) { Graphics = graphics; Bounds = bounds; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        internal Point? Mouse { get; set; }
    }

    public interface IOverlayWindowPainter
    {
        void Draw(OverlayLayeredWindowObjectInfoArgs args);

        /// <summary>A click at the point; true where the painter took it.</summary>
        bool Click(Point point, OverlayLayeredWindowObjectInfoArgs args);
    }

    public class OverlayTextPainter : IOverlayWindowPainter
    {
        public string Text { get; set; } = "Loading...";

        public virtual void Draw(OverlayLayeredWindowObjectInfoArgs args)
            => TextRenderer.DrawText(args.Graphics, Text, SystemFonts.DefaultFont, args.Bounds, Color.Black,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);

        public bool Click(Point point, OverlayLayeredWindowObjectInfoArgs args) => false;
    }

    /// <summary>Draws an image (the hover image under the mouse) at CalcImageBounds; a click on it runs the click action.</summary>
    public class OverlayImagePainter : IOverlayWindowPainter
    {
        public OverlayImagePainter(Image image, Image hoverImage = null, Action clickAction = null)
        {
            Image = image;
            HoverImage = hoverImage;
            ClickAction = clickAction;
        }

        public Image Image { get; set; }
        public Image HoverImage { get; set; }
        public Action ClickAction { get; set; }

        /// <summary>Where the image lies: centred in the overlay unless a subclass says otherwise.</summary>
        protected virtual Rectangle CalcImageBounds(OverlayLayeredWindowObjectInfoArgs drawArgs)
            => new Rectangle(drawArgs.Bounds.X + (drawArgs.Bounds.Width - Image.Width) / 2, drawArgs.Bounds.Y + (drawArgs.Bounds.Height - Image.Height) / 2, Image.Width, Image.Height);

        public virtual void Draw(OverlayLayeredWindowObjectInfoArgs args)
        {
            if (Image == null) return;
            var bounds = CalcImageBounds(args);
            var hover = HoverImage != null && args.Mouse is Point mouse && bounds.Contains(mouse);
            args.Graphics.DrawImage(hover ? HoverImage : Image, bounds);
        }

        public bool Click(Point point, OverlayLayeredWindowObjectInfoArgs args)
        {
            if (Image == null || ClickAction == null || !CalcImageBounds(args).Contains(point)) return false;
            ClickAction();
            return true;
        }
    }

    public class OverlayWindowCompositePainter : IOverlayWindowPainter
    {
        private readonly IOverlayWindowPainter[] _painters;
        public OverlayWindowCompositePainter(params IOverlayWindowPainter[] painters) { _painters = painters; }

        public void Draw(OverlayLayeredWindowObjectInfoArgs args) { foreach (var p in _painters) p.Draw(args); }

        public bool Click(Point point, OverlayLayeredWindowObjectInfoArgs args) => _painters.Aggregate(false, (taken, p) => p.Click(point, args) || taken);
    }
}

namespace DevExpress.XtraWaitForm
{
    /// <summary>A caption and a description over a running progress bar.</summary>
    public partial class ProgressPanel : Control
    {
        private readonly Label _caption = new Label { Dock = DockStyle.Top, Height = 20, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
        private readonly Label _description = new Label { Dock = DockStyle.Top, Height = 18 };
        private readonly ProgressBar _bar = new ProgressBar { Dock = DockStyle.Bottom, Height = 12, Style = ProgressBarStyle.Marquee };

        public ProgressPanel()
        {
            Padding = new Padding(8);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Controls.Add(_bar);
            Controls.Add(_description);
            Controls.Add(_caption);
        }

        public string Caption { get => _caption.Text; set => _caption.Text = value; }
        public string Description { get => _description.Text; set => _description.Text = value; }
        public bool ShowCaption { get => _caption.Visible; set => _caption.Visible = value; }
        public bool ShowDescription { get => _description.Visible; set => _description.Visible = value; }
    }
}
