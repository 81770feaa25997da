/*
 * Colours the text of a rich edit document: Execute resets all of it to the default colour, then
 * paints each variable match blue. ForceExecute runs the same pass.
 */
using System.Drawing;
using System.Text.RegularExpressions;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Services;

namespace SelsaRen.Backup.UI.Classes
{
    /// <summary>
    /// Shows the variables of a name template (%Database%, %Date%, …) in their own colour; the rest
    /// of the text keeps the default style.
    /// </summary>
    public class CustomSyntaxHighlightService : ISyntaxHighlightService
    {
        /// <summary>
        /// Needs at least one letter or digit between the percent signs, so "%%" and "%My Var%"
        /// stay uncoloured, while "%Database%_%Date%" gives two matches.
        /// </summary>
        private static readonly Regex Variable = new Regex("%[A-Za-z0-9]+%");
        private static readonly Color VariableColor = Color.RoyalBlue;
        private readonly Document m_document;

        public CustomSyntaxHighlightService(Document document)
        {
            m_document = document;
        }

        public FontStyleInfo SetDefaultFontStyle { get; } = new FontStyleInfo();

        public void ForceExecute()
        {
            Execute();
        }

        public void Execute()
        {
            // Resetting the whole text first removes blue left on text that no longer forms a
            // variable.
            m_document.SetColor(0, m_document.Length, SetDefaultFontStyle.ForeColor ?? SystemColors.WindowText);
            foreach (Match match in Variable.Matches(m_document.Text))
                m_document.SetColor(match.Index, match.Length, VariableColor);
        }

        public class FontStyleInfo
        {
            public Color? ForeColor { get; set; }
        }
    }
}
