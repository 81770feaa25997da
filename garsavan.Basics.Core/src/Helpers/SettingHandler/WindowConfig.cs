/*
 * Plain data holder for a window's position, size, maximized state and an identifier, with a
 * parameterless constructor that lets it meet a new() constraint such as the one on
 * SettingHandler.
 */
namespace garsavan.Basics.Core.Helpers.SettingHandler
{
    public class WindowConfig
    {
        public double Top { get; set; }
        public double Left { get; set; }
        public double Height { get; set; }
        public double Width { get; set; }
        public bool Maximized { get; set; }
        public string Identifier { get; set; }

        public WindowConfig(string identifier, double top, double left, double height, double width, bool maximized)
        {
            Top = top;
            Left = left;
            Height = height;
            Width = width;
            Maximized = maximized;
            Identifier = identifier;
        }

        public WindowConfig()
        {
        }
    }
}
