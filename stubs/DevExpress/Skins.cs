// Stands in for DevExpress.Skins: the colours of the active look and feel (the system colours here).
using System.Drawing;

namespace DevExpress.Skins
{
    public class Skin
    {
        public string Name { get; internal set; }

        /// <summary>The skin's colour for a system colour; the plain look keeps the system colour.</summary>
        public Color TranslateColor(Color color) => color;
    }

    public static class CommonSkins
    {
        public static Skin GetSkin(object lookAndFeel) => new Skin { Name = lookAndFeel?.ToString() };
    }
}
