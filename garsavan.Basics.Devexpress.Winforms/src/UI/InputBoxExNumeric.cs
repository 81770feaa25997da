/*
 * Asks for a whole or decimal number, or a from-to pair of them, in SpinEdit fields. Each public
 * constructor maps its options onto the private configuring constructor, which chains to the one
 * that hands the editors to InputBoxExBase. So the base lays them out first, then the editor
 * fields are stored, and only then both editors get mask, range, increment, button and alignment.
 * On OK, Accept reads each needed field against the same range and publishes the values only if
 * every read succeeds.
 */
using System.Globalization;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using garsavan.Basics.Devexpress.Winforms.Helpers.InputBoxEx;

namespace garsavan.Basics.Devexpress.Winforms.UI
{
    /// <summary>
    ///     Dialog zur Eingabe einer Zahl (Integer oder Decimal) bzw. eines Bereichs von Zahlen.
    /// </summary>
    public class InputBoxExNumeric : InputBoxExBase
    {
        private readonly SpinEdit _edit1;
        private readonly SpinEdit _edit2;
        private readonly bool _onlyOneValue;
        private readonly bool _integer;
        /// <summary>
        /// Inclusive bounds that Read checks the typed text against, in addition to the editors'
        /// own MinValue and MaxValue.
        /// </summary>
        private readonly decimal _min;
        private readonly decimal _max;

        public int IntegerValue1 { get; private set; }
        public int IntegerValue2 { get; private set; }
        public decimal DecimalValue1 { get; private set; }
        public decimal DecimalValue2 { get; private set; }

        public InputBoxExNumeric(OptionsIntegerInput options)
            : this(options, true, options.MinValue, options.MaxValue, options.DefaultValue, options.DefaultValue2, options.DisplayAndEditMask,
                options.UseLeftTextAlignment, options.ShowSpinButtons, options.SpinButtonsIncrement)
        {
        }

        /// <summary>
        /// Without a custom mask the decimal places give a numeric mask, e.g. DecimalPlaces 2
        /// yields "N2".
        /// </summary>
        public InputBoxExNumeric(OptionsDecimalInput options)
            : this(options, false, options.MinValue, options.MaxValue, options.DefaultValue, options.DefaultValue2,
                options.CustomDisplayAndEditMask ?? "N" + options.DecimalPlaces, options.UseLeftTextAlignment, options.ShowSpinButtons, options.SpinButtonsIncrement)
        {
        }

        private InputBoxExNumeric(Options options, bool integer, decimal min, decimal max, decimal default1, decimal default2, string mask,
            bool leftAligned, bool spinButtons, int increment)
            : this(options, new SpinEdit(), new SpinEdit())
        {
            _integer = integer;
            _min = min;
            _max = max;
            // The second editor is set up even for a single value, where the base never adds it to
            // the form.
            foreach (var edit in new[] { _edit1, _edit2 })
            {
                edit.Properties.IsFloatValue = !integer;
                edit.Properties.Mask.EditMask = mask;
                edit.Properties.MinValue = min;
                edit.Properties.MaxValue = max;
                edit.Properties.Increment = increment;
                edit.Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton { Visible = spinButtons });
                edit.Properties.Appearance.TextOptions.HAlignment = leftAligned ? HorzAlignment.Near : HorzAlignment.Far;
            }

            _edit1.EditValue = default1;
            _edit2.EditValue = default2;
        }

        private InputBoxExNumeric(Options options, SpinEdit edit1, SpinEdit edit2) : base(options, edit1, edit2)
        {
            _onlyOneValue = options.OnlyOneValue;
            _edit1 = edit1;
            _edit2 = edit2;
        }

        protected override bool Accept()
        {
            // Stays 0 for a single value, so DecimalValue2 and IntegerValue2 end as 0.
            decimal value2 = 0;
            if (!Read(_edit1, out var value1) || (!_onlyOneValue && !Read(_edit2, out value2)))
            {
                return false;
            }

            DecimalValue1 = value1;
            DecimalValue2 = value2;
            // Only integer options fill the int results; the cast drops any fraction, e.g. 12.7
            // becomes 12.
            IntegerValue1 = _integer ? (int)value1 : 0;
            IntegerValue2 = _integer ? (int)value2 : 0;
            return true;
        }

        /// <summary>
        ///     Liest die Zahl eines Feldes; weist sie zurück, wenn sie keine Zahl ist oder außerhalb von Min- bis Max-Wert liegt.
        /// </summary>
        private bool Read(SpinEdit edit, out decimal value)
        {
            // Parses the shown text, not EditValue, in the current culture with sign and thousands
            // separators allowed, e.g. "1.234,5" under de-DE gives 1234.5; empty text fails here,
            // so this dialog never accepts an empty field.
            if (!decimal.TryParse(edit.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out value))
            {
                return Refuse(edit, "Bitte eine Zahl eingeben.");
            }

            // Both bounds themselves are accepted.
            if (value < _min || value > _max)
            {
                return Refuse(edit, $"Bitte eine Zahl von {_min.ToString(CultureInfo.CurrentCulture)} bis {_max.ToString(CultureInfo.CurrentCulture)} eingeben.");
            }

            return true;
        }
    }
}
