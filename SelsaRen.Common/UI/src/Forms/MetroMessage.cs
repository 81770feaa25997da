using System;
using System.Windows.Forms;

namespace SelsaRen.Common.UI.Forms
{
    /// <summary>
    /// The product's message box: a text with an icon that tells its kind, and the buttons asked for.
    /// </summary>
    public static class MetroMessage
    {
        public const string Caption = "SelsaRen Backup";

        public static DialogResult Info(IWin32Window owner, string text, MessageBoxButtons buttons = MessageBoxButtons.OK)
            => Show(owner, text, buttons, MessageBoxIcon.Information);

        public static DialogResult Warning(IWin32Window owner, string text, MessageBoxButtons buttons = MessageBoxButtons.OK)
            => Show(owner, text, buttons, MessageBoxIcon.Warning);

        public static DialogResult Question(IWin32Window owner, string text, MessageBoxButtons buttons = MessageBoxButtons.YesNo)
            => Show(owner, text, buttons, MessageBoxIcon.Question);

        public static DialogResult Exception(IWin32Window owner, Exception exception)
            => Show(owner, exception.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);

        private static DialogResult Show(IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Texts may carry the light markup of the product's labels (<strong>, <br>, <a>); a
            // message box shows plain text.
            text = System.Text.RegularExpressions.Regex.Replace(text ?? "", "<br ?/?>", "\n");
            text = System.Text.RegularExpressions.Regex.Replace(text, "<[^>]+>", "");
            return owner == null
                ? MessageBox.Show(text, Caption, buttons, icon)
                : MessageBox.Show(owner, text, Caption, buttons, icon);
        }
    }

    /// <summary>Where the product's help lives.</summary>
    public static class HelpTopics
    {
        public const string ProductPage = "http://knowledgebase.example/category/backup/";
    }

    /// <summary>Opens the product's help page (in the default browser).</summary>
    public static class HelperRunner
    {
        public static void ShowHelp(string topic = null)
        {
            try
            {
                System.Diagnostics.Process.Start(topic ?? HelpTopics.ProductPage);
            }
            catch (System.Exception exception)
            {
                Logging.Logger.Exception(exception);
            }
        }
    }
}
