using System.Drawing;
using System.Windows.Forms;

namespace SelsaRen.Common.UI
{
    /// <summary>
    /// The product's themes by name; ApplyThemes makes the chosen one the look of the application
    /// and gives the open windows its colours (dark themes dark, the others the system's).
    /// </summary>
    public static class Theming
    {
        public static readonly string[] Themes = { "Visual Studio 2013 Light", "Visual Studio 2013 Blue", "Visual Studio 2013 Dark" };

        public static string Current { get; private set; } = Themes[0];

        public static bool IsDark => Current != null && Current.Contains("Dark");

        public static void ApplyThemes(IThemeOptions options)
        {
            if (options?.Theme == null)
                return;
            Current = options.Theme;
            DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(options.Theme);
            foreach (Form form in Application.OpenForms)
                Apply(form);
        }

        public static void Apply(Control control)
        {
            control.BackColor = IsDark ? Color.FromArgb(45, 45, 48) : SystemColors.Control;
            control.ForeColor = IsDark ? Color.Gainsboro : SystemColors.ControlText;
        }
    }
}
