/*
 * Asks for one text or a from-to pair of texts. The public constructor builds the editors first,
 * as single- or multi-line fields with their own length limits, so the base constructor can place
 * them. Accept refuses an empty field unless empty values are allowed, and turns empty text into
 * null.
 */
using DevExpress.XtraEditors;
using garsavan.Basics.Devexpress.Winforms.Helpers.InputBoxEx;

namespace garsavan.Basics.Devexpress.Winforms.UI
{
    /// <summary>
    ///     Dialog zur Eingabe eines Textes bzw. eines Bereichs von Texten.
    /// </summary>
    public class InputBoxExString : InputBoxExBase
    {
        private readonly OptionsStringInput _options;
        private readonly TextEdit _edit1;
        private readonly TextEdit _edit2;

        /// <summary>Eingegebener Wert bzw. Wert-Von (null, wenn leer).</summary>
        public string Text1 { get; private set; }

        /// <summary>Eingegebener Wert-Bis (null, wenn leer).</summary>
        public string Text2 { get; private set; }

        /// <summary>
        /// Each field gets its own limit: MaxLength for the first, MaxLength2 for the second.
        /// </summary>
        public InputBoxExString(OptionsStringInput options) : this(options, CreateEdit(options, options.MaxLength), CreateEdit(options, options.MaxLength2))
        {
        }

        private InputBoxExString(OptionsStringInput options, TextEdit edit1, TextEdit edit2) : base(options, edit1, edit2)
        {
            _options = options;
            _edit1 = edit1;
            _edit2 = edit2;
            _edit1.Text = options.DefaultValue ?? "";
            _edit2.Text = options.DefaultValue2 ?? "";
            if (options.AllowMultiline)
            {
                // Enter bricht in mehrzeiligen Feldern die Zeile um.
                AcceptButton = null;
            }
        }

        private static TextEdit CreateEdit(OptionsStringInput options, int maxLength)
        {
            // The base constructor only sets the width, so a memo keeps its height of 100 and the
            // OK button and dialog grow beneath it.
            var edit = options.AllowMultiline ? new MemoEdit { Height = 100 } : new TextEdit();
            edit.Properties.MaxLength = maxLength;
            return edit;
        }

        protected override bool Accept()
        {
            var text1 = _edit1.Text;
            // For a single value the second field is not read, and Text2 ends as null.
            var text2 = _options.OnlyOneValue ? null : _edit2.Text;
            if (!_options.AllowEmptyValue && string.IsNullOrEmpty(text1))
            {
                return Refuse(_edit1, "Bitte einen Wert eingeben.");
            }

            if (!_options.AllowEmptyValue && !_options.OnlyOneValue && string.IsNullOrEmpty(text2))
            {
                return Refuse(_edit2, "Bitte einen Wert eingeben.");
            }

            // Empty input, possible only with AllowEmptyValue, is published as null rather than an
            // empty string.
            Text1 = string.IsNullOrEmpty(text1) ? null : text1;
            Text2 = string.IsNullOrEmpty(text2) ? null : text2;
            return true;
        }
    }
}
