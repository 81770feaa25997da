	using System;
	using System.Drawing;

	namespace garsavan.Basics.Devexpress.Winforms.Helpers.InputBoxEx
	{
		/// <summary>
		///     Basisklasse für die Optionen.
		/// </summary>
		public abstract class Options
		{
			/// <summary>
			///     Titel des Dialogs.
			/// </summary>
			public string Title { get; set; }

			/// <summary>
			///     Text vor dem Eingabefeld.
			/// </summary>
			public string Text { get; set; } = "Bitte Wert eingeben:";

			/// <summary>
			///     Gibt an ob an der Mausposition gestartet wird.
			///     Ansonsten erscheint der Dialog standardmäßig mittig zum Owner
			///     (siehe MSDN für ::CenterToParent();) .
			/// </summary>
			public bool StartupPositionAtMouseLocation { get; set; }

			/// <summary>
			///     Benutzerdefinierter Startpunkt.
			///     Das ist der Punkt an dem die linke obere Ecke des Dialog erscheinen soll.
			/// </summary>
			public Point? StartupPositionCustom { get; set; }

			/// <summary>
			///     Gibt an, ob die benutzerdefinierte Position in der linken oberen Ecke sein soll.
			/// </summary>
			public bool StartupPositionCustomUpperLeftCorner { get; set; }

			/// <summary>
			///     Gibt an ob nur ein Wert eingegeben werden darf, oder ob eine range erlaubt werden soll.
			/// </summary>
			internal bool OnlyOneValue { get; set; } = true;
		}

		/// <summary>
		///     Optionen für benutzerdefinierte Eingaben.
		/// </summary>
		public class OptionsCustomDataInput
		{
			/// <summary>
			///     Titel des Dialogs.
			/// </summary>
			public string Title { get; set; }

			/// <summary>
			///     Text vor dem Eingabefeld.
			/// </summary>
			public string Text { get; set; } = "Bitte Auswahl treffen:";

			/// <summary>
			///     Gibt an ob an der Mausposition gestartet wird.
			///     Ansonsten erscheint der Dialog standardmäßig mittig zum Owner
			///     (siehe MSDN für ::CenterToParent();) .
			/// </summary>
			public bool StartupPositionAtMouseLocation { get; set; }

			/// <summary>
			///     Benutzerdefinierter Startpunkt.
			///     Das ist der Punkt an dem die linke obere Ecke des Dialog erscheinen soll.
			/// </summary>
			public Point? StartupPositionCustom { get; set; }

			/// <summary>
			///     Gibt an, ob die benutzerdefinierte Position in der linken oberen Ecke sein soll.
			/// </summary>
			public bool StartupPositionCustomUpperLeftCorner { get; set; }

			/// <summary>
			///     Gibt an ob nur ein Wert eingegeben werden darf, oder ob eine range erlaubt werden soll.
			/// </summary>
			internal bool OnlyOneValue { get; set; } = true;
		}

		/// <summary>
		///     Optionen für Datum-Eingaben.
		/// </summary>
		public class OptionsDateInput : Options
		{
			/// <summary>
			///     Default-Wert bei Zahlen-Einzelneingabe.
			/// </summary>
			public DateTime? DefaultValue { get; set; }

			/// <summary>
			///     Default-Wert-Bis bei Zahlen-Bereichseingabe.
			/// </summary>
			public DateTime? DefaultValue2 { get; set; }

			/// <summary>
			///     Gibt an ob ein Wert null sein kann.
			/// </summary>
			public bool AllowEmptyValue { get; set; }

			/// <summary>
			/// Date format used for display and editing, e.g. 31.12.2024 for "dd.MM.yyyy".
			/// </summary>
			public string DisplayAndEditMask { get; set; } = "dd.MM.yyyy";
		}

		/// <summary>
		///     Optionen für Decimal-Eingaben.
		/// </summary>
		public class OptionsDecimalInput : Options
		{
			/// <summary>
			///     Default-Wert bei Zahlen-Einzelneingabe.
			/// </summary>
			public decimal DefaultValue { get; set; }

			/// <summary>
			///     Default-Wert-Bis bei Zahlen-Bereichseingabe.
			/// </summary>
			public decimal DefaultValue2 { get; set; }

			/// <summary>
			/// Backing field, kept within 0 to 10 by the setter; default 2.
			/// </summary>
			private int _decimalPlaces = 2;

			/// <summary>
			///     Gibt an wieviele Stellen nach dem Komma erscheinen sollen.
			///     Min = 0.
			///     Max = 10.
			/// </summary>
			public int DecimalPlaces
			{
				get => _decimalPlaces;
				set
				{
					// Values at or below 0 are clamped to 0, e.g. -3 becomes 0.
					if (value <= 0)
					{
						_decimalPlaces = 0;
						return;
					}
					// Values at or above 10 are clamped to 10, e.g. 15 becomes 10.
					if (value >= 10)
					{
						_decimalPlaces = 10;
						return;
					}

					_decimalPlaces = value;
				}
			}

			/// <summary>
			///     Gibt den Max-Wert eines Decimals an. Default = decimal.MaxValue.
			/// </summary>
			public decimal MaxValue { get; set; } = decimal.MaxValue;

			/// <summary>
			///     Gibt den Min-Wert eines Decimals an. Default = 0.
			/// </summary>
			public decimal MinValue { get; set; }
			/// <summary>
			/// Mask used instead of the one derived from DecimalPlaces when set.
			/// </summary>
			public string CustomDisplayAndEditMask { get; set; }
			/// <summary>
			/// Whether the value is left-aligned.
			/// </summary>
			public bool UseLeftTextAlignment { get; set; }
			/// <summary>
			/// Whether spin buttons are shown; SpinButtonsIncrement is the step per click.
			/// </summary>
			public bool ShowSpinButtons { get; set; } = true;
			public int SpinButtonsIncrement { get; set; } = 1;
		}

		/// <summary>
		///     Optionen für Integer-Eingaben.
		/// </summary>
		public class OptionsIntegerInput : Options
		{
			/// <summary>
			///     Default-Wert bei Zahlen-Einzelneingabe.
			/// </summary>
			public int DefaultValue { get; set; }

			/// <summary>
			///     Default-Wert-Bis bei Zahlen-Bereichseingabe.
			/// </summary>
			public int DefaultValue2 { get; set; }

			/// <summary>
			///     Gibt den Max-Wert eines Integers an. Default = Int32.MaxValue.
			/// </summary>
			public int MaxValue { get; set; } = Int32.MaxValue;

			/// <summary>
			///     Gibt den Min-Wert eines Integers an. Default = 0.
			/// </summary>
			public int MinValue { get; set; }
			/// <summary>
			/// Default "N00" shows whole numbers with group separators and no decimals.
			/// </summary>
			public string DisplayAndEditMask { get; set; } = "N00";
			/// <summary>
			/// Alignment and spin options mirror those for decimal input.
			/// </summary>
			public bool UseLeftTextAlignment { get; set; }
			public bool ShowSpinButtons { get; set; } = true;
			public int SpinButtonsIncrement { get; set; } = 1;
		}

		/// <summary>
		///     Optionen für String-Eingaben.
		/// </summary>
		public class OptionsStringInput : Options
		{
			/// <summary>
			///     Default-Wert bei Zahlen-Einzelneingabe.
			/// </summary>
			public string DefaultValue { get; set; }

			/// <summary>
			///     Default-Wert-Bis bei Zahlen-Bereichseingabe.
			/// </summary>
			public string DefaultValue2 { get; set; }

			/// <summary>
			///     Gibt die maximale Länge des Strings an.
			/// </summary>
			public int MaxLength { get; set; }

			/// <summary>
			///     Gibt die maximle Länge des Strings an.
			/// </summary>
			public int MaxLength2 { get; set; }

			/// <summary>
			///     Gibt an ob mehrere Zeilen erlaubt sein sollen.
			/// </summary>
			public bool AllowMultiline { get; set; }

			/// <summary>
			///     Gibt an ob ein Wert null sein kann.
			/// </summary>
			public bool AllowEmptyValue { get; set; }
		}
	}
