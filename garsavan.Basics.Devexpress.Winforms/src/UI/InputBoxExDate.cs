using System;
using DevExpress.XtraEditors;
using garsavan.Basics.Devexpress.Winforms.Helpers.InputBoxEx;

namespace garsavan.Basics.Devexpress.Winforms.UI
{
    /// <summary>
    ///     Dialog zur Eingabe eines Datums bzw. eines Bereichs von Daten.
    /// </summary>
    public class InputBoxExDate : InputBoxExBase
    {
        private readonly OptionsDateInput _options;
        private readonly DateEdit _edit1;
        private readonly DateEdit _edit2;

        /// <summary>Eingegebenes Datum bzw. Datum-Von (null, wenn leer).</summary>
        public DateTime? DateTimeValue1 { get; private set; }

        /// <summary>Eingegebenes Datum-Bis (null, wenn leer).</summary>
        public DateTime? DateTimeValue2 { get; private set; }

        public InputBoxExDate(OptionsDateInput options) : this(options, new DateEdit(), new DateEdit())
        {
        }

        private InputBoxExDate(OptionsDateInput options, DateEdit edit1, DateEdit edit2) : base(options, edit1, edit2)
        {
            _options = options;
            _edit1 = edit1;
            _edit2 = edit2;
            edit1.Properties.Mask.EditMask = options.DisplayAndEditMask;
            edit2.Properties.Mask.EditMask = options.DisplayAndEditMask;
            edit1.EditValue = options.DefaultValue;
            edit2.EditValue = options.DefaultValue2;
        }

        protected override bool Accept()
        {
            DateTime? value2 = null;
            if (!Read(_edit1, out var value1) || (!_options.OnlyOneValue && !Read(_edit2, out value2)))
            {
                return false;
            }

            DateTimeValue1 = value1;
            DateTimeValue2 = value2;
            return true;
        }

        /// <summary>
        ///     Liest das Datum eines Feldes; weist es zurück, wenn es kein Datum im Format ist oder leer, obwohl ein Wert verlangt ist.
        /// </summary>
        private bool Read(DateEdit edit, out DateTime? value)
        {
            value = edit.EditValue as DateTime?;
            if (string.IsNullOrWhiteSpace(edit.Text))
            {
                return _options.AllowEmptyValue || Refuse(edit, "Bitte ein Datum eingeben.");
            }

            return value != null || Refuse(edit, $"Bitte ein Datum im Format {_options.DisplayAndEditMask} eingeben.");
        }
    }
}
