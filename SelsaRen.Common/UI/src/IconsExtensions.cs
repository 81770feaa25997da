using System;
using System.Drawing;

namespace SelsaRen.Common.UI
{
    /// <summary>
    /// Makes the image of an icon in the size of the place it is shown in: Small 16, Status 16,
    /// RibbonSmall 16, RibbonMenu 24, Ribbon 32, Large 32 pixels (scaled for the screen's DPI).
    /// The product's artwork is not part of this repository: each image is a plain placeholder, a
    /// tile in a colour taken from the icon's name, with its overlay sign where one is asked for.
    /// </summary>
    public static class IconsExtensions
    {
        public static Image Small(this Icons icon) => Make(icon, 16, BackColorType.Transparent);

        public static Image Small(this Icons icon, BackColorType backColor) => Make(icon, 16, backColor);

        public static Image Small(this Icons icon, Overlays overlay, OverlayDock dock, OverlaySize size = OverlaySize.Large)
        {
            var image = Make(icon, 16, BackColorType.Transparent);
            int side = size == OverlaySize.Small ? 6 : 8;
            int x = dock == OverlayDock.BottomRight || dock == OverlayDock.TopRight ? image.Width - side : 0;
            int y = dock == OverlayDock.BottomRight || dock == OverlayDock.BottomLeft ? image.Height - side : 0;
            using (var graphics = Graphics.FromImage(image))
            using (var brush = new SolidBrush(OverlayColor(overlay)))
                graphics.FillEllipse(brush, x, y, side - 1, side - 1);
            return image;
        }

        public static Image Status(this Icons icon) => Make(icon, 16, BackColorType.Transparent);

        public static Image RibbonSmall(this Icons icon) => Make(icon, 16, BackColorType.Transparent);

        public static Image RibbonMenu(this Icons icon) => Make(icon, 24, BackColorType.Transparent);

        public static Image Ribbon(this Icons icon) => Make(icon, 32, BackColorType.Transparent);

        public static Image Large(this Icons icon) => Make(icon, 32, BackColorType.Transparent);

        private static Bitmap Make(Icons icon, int size, BackColorType backColor)
        {
            int side = Classes.HighDpi.GetSizeDpiScaled(size);
            var image = new Bitmap(side, side);
            int hash = icon.ToString().GetHashCode() & 0xFFFFFF;
            var color = Color.FromArgb(255, 64 + (hash & 0x7F), 64 + ((hash >> 8) & 0x7F), 64 + ((hash >> 16) & 0x7F));
            using (var graphics = Graphics.FromImage(image))
            {
                if (backColor == BackColorType.Colored)
                    graphics.Clear(Color.WhiteSmoke);
                using (var brush = new SolidBrush(color))
                    graphics.FillRectangle(brush, side / 8, side / 8, side - side / 4, side - side / 4);
            }
            return image;
        }

        private static Color OverlayColor(Overlays overlay)
        {
            switch (overlay)
            {
                case Overlays.Ok: return Color.ForestGreen;
                case Overlays.Plus: return Color.RoyalBlue;
                case Overlays.Secure: return Color.Goldenrod;
                default: return Color.SteelBlue;
            }
        }
    }
}
