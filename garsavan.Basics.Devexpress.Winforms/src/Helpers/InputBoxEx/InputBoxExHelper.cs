	using System;
	using garsavan.Basics.Devexpress.Winforms.UI;

	namespace garsavan.Basics.Devexpress.Winforms.Helpers.InputBoxEx
	{
		/// <summary>
		///     Helfer-Methoden zum Anzeigen von Eingabefenstern.
		/// </summary>
		public static class InputBoxExHelper
		{
			#region Methoden

			#region String

			/// <summary>
			///     Zeigt einen Dialog an um einen einzelen String-Wert eingeben zu lassen.
			/// </summary>
			/// <param name="value">Wert der eingegeben wurde.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialogGetString(out string value)
			{
				// Without options a new OptionsStringInput with default texts is used.
				var f = ShowDialogGetStringIntern(null, true);
				value = f.Item2;
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen einzelen String-Wert eingeben zu lassen.
			/// </summary>
			/// <param name="value">Wert der eingegeben wurde.</param>
			/// <param name="options">Optionen für die Eingabe.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialogGetString(out string value, OptionsStringInput options)
			{
				var f = ShowDialogGetStringIntern(options, true);
				value = f.Item2;
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen Bereich von String-Werten eingeben zu lassen.
			/// </summary>
			/// <param name="valueFrom">Wert-Von der eingegeben wurde.</param>
			/// <param name="valueTo">Wert-Bis der eingegeben wurde.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialogGetStrings(out string valueFrom, out string valueTo)
			{
				// Range mode: two fields, From in Item2 and To in Item3.
				var f = ShowDialogGetStringIntern(null, false);
				valueFrom = f.Item2;
				valueTo = f.Item3;
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen Bereich von String-Werten eingeben zu lassen.
			/// </summary>
			/// <param name="valueFrom">Wert-Von der eingegeben wurde.</param>
			/// <param name="valueTo">Wert-Bis der eingegeben wurde.</param>
			/// <param name="options">Optionen für die Eingabe.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialogGetStrings(out string valueFrom, out string valueTo, OptionsStringInput options)
			{
				var f = ShowDialogGetStringIntern(options, false);
				valueFrom = f.Item2;
				valueTo = f.Item3;
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen Bereich von String-Werten eingeben zu lassen.
			/// </summary>
			/// <param name="options">Optionen für die Eingabe.</param>
			/// <param name="onlyOneValue">Gibt an ob nur ein Wert eingegeben werden darf oder ob die Eingabe eines Wertebeerichs erlaubt ist.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			private static Tuple<bool, string, string> ShowDialogGetStringIntern(OptionsStringInput options, bool onlyOneValue)
			{
				// The passed options object is changed in place: OnlyOneValue is overwritten, so
				// reusing one instance for single and range calls is fine but it carries the last
				// mode.
				options = options ?? new OptionsStringInput();
				options.OnlyOneValue = onlyOneValue;
				var frmInputBox = new InputBoxExString(options);
				frmInputBox.ShowDialog();
				// Text1 and Text2 are returned even when the dialog was cancelled; only the bool
				// tells whether they are valid.
				return new Tuple<bool, string, string>(frmInputBox.DialogResult == System.Windows.Forms.DialogResult.OK, frmInputBox.Text1, frmInputBox.Text2);
			}

			#endregion

			#region Integer

			/// <summary>
			///     Zeigt einen Dialog an um einen einzelen Integer-Wert eingeben zu lassen.
			/// </summary>
			/// <param name="value">Wert der eingegeben wurde.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialogGetInteger(out int value)
			{
				// Without options the limits are 0 to Int32.MaxValue, so negative numbers cannot
				// be entered.
				var f = ShowDialogGetIntegerIntern(null, true);
				value = f.Item2;
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen einzelen Integer-Wert eingeben zu lassen.
			/// </summary>
			/// <param name="value">Wert der eingegeben wurde.</param>
			/// <param name="options">Optionen für die Eingabe.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialogGetInteger(out int value, OptionsIntegerInput options)
			{
				var f = ShowDialogGetIntegerIntern(options, true);
				value = f.Item2;
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen Bereich von Integer-Werten eingeben zu lassen.
			/// </summary>
			/// <param name="valueFrom">Wert-Von der eingegeben wurde.</param>
			/// <param name="valueTo">Wert-Bis der eingegeben wurde.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialogGetIntegers(out int valueFrom, out int valueTo)
			{
				var f = ShowDialogGetIntegerIntern(null, false);
				valueFrom = f.Item2;
				valueTo = f.Item3;
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen Bereich von Integer-Werten eingeben zu lassen.
			/// </summary>
			/// <param name="valueFrom">Wert-Von der eingegeben wurde.</param>
			/// <param name="valueTo">Wert-Bis der eingegeben wurde.</param>
			/// <param name="options">Optionen für die Eingabe.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialogGetIntegers(out int valueFrom, out int valueTo, OptionsIntegerInput options)
			{
				var f = ShowDialogGetIntegerIntern(options, false);
				valueFrom = f.Item2;
				valueTo = f.Item3;
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen Bereich von Integer-Werten eingeben zu lassen.
			/// </summary>
			/// <param name="options">Optionen für die Eingabe.</param>
			/// <param name="onlyOneValue">Gibt an ob nur ein Wert eingegeben werden darf oder ob die Eingabe eines Wertebeerichs erlaubt ist.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			private static Tuple<bool, int, int> ShowDialogGetIntegerIntern(OptionsIntegerInput options, bool onlyOneValue)
			{
				// options is mutated: OnlyOneValue is set from the overload, overriding any
				// earlier value.
				options = options ?? new OptionsIntegerInput();
				options.OnlyOneValue = onlyOneValue;
				// The same numeric form serves integer and decimal input; the options type selects
				// which values it fills.
				var frmInputBox = new InputBoxExNumeric(options);
				frmInputBox.ShowDialog();
				// On cancel the values are whatever the form holds, so check the bool before using
				// them.
				return new Tuple<bool, int, int>(frmInputBox.DialogResult == System.Windows.Forms.DialogResult.OK, frmInputBox.IntegerValue1, frmInputBox.IntegerValue2);
			}

			#endregion

			#region Decimal

			/// <summary>
			///     Zeigt einen Dialog an um einen einzelen Decimal-Wert eingeben zu lassen.
			/// </summary>
			/// <param name="value">Wert der eingegeben wurde.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialogGetDecimal(out decimal value)
			{
				// Without options the range is 0 to decimal.MaxValue with 2 decimal places.
				var f = ShowDialogGetDecimalIntern(null, true);
				value = f.Item2;
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen einzelen Decimal-Wert eingeben zu lassen.
			/// </summary>
			/// <param name="value">Wert der eingegeben wurde.</param>
			/// <param name="options">Optionen für die Eingabe.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialogGetDecimal(out decimal value, OptionsDecimalInput options)
			{
				var f = ShowDialogGetDecimalIntern(options, true);
				value = f.Item2;
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen Bereich von Decimal-Werten eingeben zu lassen.
			/// </summary>
			/// <param name="valueFrom">Wert-Von der eingegeben wurde.</param>
			/// <param name="valueTo">Wert-Bis der eingegeben wurde.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialogGetDecimals(out decimal valueFrom, out decimal valueTo)
			{
				var f = ShowDialogGetDecimalIntern(null, false);
				valueFrom = f.Item2;
				valueTo = f.Item3;
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen Bereich von Decimal-Werten eingeben zu lassen.
			/// </summary>
			/// <param name="valueFrom">Wert-Von der eingegeben wurde.</param>
			/// <param name="valueTo">Wert-Bis der eingegeben wurde.</param>
			/// <param name="options">Optionen für die Eingabe.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialogGetDecimals(out decimal valueFrom, out decimal valueTo, OptionsDecimalInput options)
			{
				var f = ShowDialogGetDecimalIntern(options, false);
				valueFrom = f.Item2;
				valueTo = f.Item3;
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen Bereich von Decimal-Werten eingeben zu lassen.
			/// </summary>
			/// <param name="options">Optionen für die Eingabe.</param>
			/// <param name="onlyOneValue">Gibt an ob nur ein Wert eingegeben werden darf oder ob die Eingabe eines Wertebeerichs erlaubt ist.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			private static Tuple<bool, decimal, decimal> ShowDialogGetDecimalIntern(OptionsDecimalInput options, bool onlyOneValue)
			{
				// Mutates options in place; OnlyOneValue comes from the calling overload.
				options = options ?? new OptionsDecimalInput();
				options.OnlyOneValue = onlyOneValue;
				var frmInputBox = new InputBoxExNumeric(options);
				frmInputBox.ShowDialog();
				return new Tuple<bool, decimal, decimal>(frmInputBox.DialogResult == System.Windows.Forms.DialogResult.OK, frmInputBox.DecimalValue1, frmInputBox.DecimalValue2);
			}

			#endregion

			#region DateTime

			/// <summary>
			///     Zeigt einen Dialog an um einen einzelen Datum-Wert eingeben zu lassen.
			/// </summary>
			/// <param name="value">Wert der eingegeben wurde.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialogGetDate(out DateTime? value)
			{
				// Nullable result: with default options AllowEmptyValue is false, yet the value is
				// nullable and can be null on cancel.
				var f = ShowDialogGetDateIntern(null, true);
				value = f.Item2;
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen einzelen Datum-Wert eingeben zu lassen.
			/// </summary>
			/// <param name="value">Wert der eingegeben wurde.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialogGetDate(out DateTime value)
			{
				// A non-nullable result forces AllowEmptyValue false; a null still turns into
				// DateTime.MinValue (01.01.0001) via new DateTime(), e.g. on cancel.
				var f = ShowDialogGetDateIntern(new OptionsDateInput() { AllowEmptyValue = false }, true);
				value = f.Item2 ?? new DateTime();
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen einzelen Datum-Wert eingeben zu lassen.
			/// </summary>
			/// <param name="value">Wert der eingegeben wurde.</param>
			/// <param name="options">Optionen für die Eingabe.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialogGetDate(out DateTime? value, OptionsDateInput options)
			{
				var f = ShowDialogGetDateIntern(options, true);
				value = f.Item2;
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen einzelen Datum-Wert eingeben zu lassen.
			/// </summary>
			/// <param name="value">Wert der eingegeben wurde.</param>
			/// <param name="options">Optionen für die Eingabe.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialogGetDate(out DateTime value, OptionsDateInput options)
			{
				// options must not be null here; it is dereferenced before the null check in the
				// shared method, and the caller's AllowEmptyValue is overwritten.
				options.AllowEmptyValue = false;
				var f = ShowDialogGetDateIntern(options, true);
				value = f.Item2 ?? new DateTime();
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen Bereich von Datum-Werten eingeben zu lassen.
			/// </summary>
			/// <param name="valueFrom">Wert-Von der eingegeben wurde.</param>
			/// <param name="valueTo">Wert-Bis der eingegeben wurde.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialogGetDates(out DateTime? valueFrom, out DateTime? valueTo)
			{
				var f = ShowDialogGetDateIntern(null, false);
				valueFrom = f.Item2;
				valueTo = f.Item3;
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen Bereich von Datum-Werten eingeben zu lassen.
			/// </summary>
			/// <param name="valueFrom">Wert-Von der eingegeben wurde.</param>
			/// <param name="valueTo">Wert-Bis der eingegeben wurde.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialogGetDates(out DateTime valueFrom, out DateTime valueTo)
			{
				// Both ends fall back to DateTime.MinValue when null, so a zero date means no
				// value rather than a real date.
				var f = ShowDialogGetDateIntern(new OptionsDateInput() { AllowEmptyValue = false }, false);
				valueFrom = f.Item2 ?? new DateTime();
				valueTo = f.Item3 ?? new DateTime();
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen Bereich von Datum-Werten eingeben zu lassen.
			/// </summary>
			/// <param name="valueFrom">Wert-Von der eingegeben wurde.</param>
			/// <param name="valueTo">Wert-Bis der eingegeben wurde.</param>
			/// <param name="options">Optionen für die Eingabe.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialogGetDates(out DateTime? valueFrom, out DateTime? valueTo, OptionsDateInput options)
			{
				var f = ShowDialogGetDateIntern(options, false);
				valueFrom = f.Item2;
				valueTo = f.Item3;
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen Bereich von Datum-Werten eingeben zu lassen.
			/// </summary>
			/// <param name="valueFrom">Wert-Von der eingegeben wurde.</param>
			/// <param name="valueTo">Wert-Bis der eingegeben wurde.</param>
			/// <param name="options">Optionen für die Eingabe.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialogGetDates(out DateTime valueFrom, out DateTime valueTo, OptionsDateInput options)
			{
				// options is dereferenced here and must not be null; AllowEmptyValue is forced off
				// on the caller's object.
				options.AllowEmptyValue = false;
				var f = ShowDialogGetDateIntern(options, false);
				valueFrom = f.Item2 ?? new DateTime();
				valueTo = f.Item3 ?? new DateTime();
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen Bereich von Datum-Werten eingeben zu lassen.
			/// </summary>
			/// <param name="options">Optionen für die Eingabe.</param>
			/// <param name="onlyOneValue">Gibt an ob nur ein Wert eingegeben werden darf oder ob die Eingabe eines Wertebeerichs erlaubt ist.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			private static Tuple<bool, DateTime?, DateTime?> ShowDialogGetDateIntern(OptionsDateInput options, bool onlyOneValue)
			{
				// A null options object is replaced only in this shared path; OnlyOneValue is then
				// set for single or range input.
				options = options ?? new OptionsDateInput();
				options.OnlyOneValue = onlyOneValue;
				var frmInputBox = new InputBoxExDate(options);
				frmInputBox.ShowDialog();
				// DateTimeValue1 and DateTimeValue2 are passed through unchanged; null means the
				// field was empty.
				return new Tuple<bool, DateTime?, DateTime?>(frmInputBox.DialogResult == System.Windows.Forms.DialogResult.OK, frmInputBox.DateTimeValue1, frmInputBox.DateTimeValue2);
			}
		}

		#endregion

		#endregion
	}
