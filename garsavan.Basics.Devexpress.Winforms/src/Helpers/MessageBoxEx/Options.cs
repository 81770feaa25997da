	using System;
	using System.Drawing;

	namespace garsavan.Basics.Devexpress.Winforms.Helpers.MessageBoxEx
	{
		/// <summary>
		/// Settings for a message dialog: icons, button captions, auto-close, button delay, start
		/// position and an optional information text.
		/// </summary>
		public class Options
		{
			public Options()
			{
			}

			/// <summary>
			/// information becomes the Information text; all other settings keep their defaults.
			/// </summary>
			public Options(string information)
			{
				Information = information;
			}

			/// <summary>
			/// With a null exception the object is left with default values and Information stays
			/// null.
			/// </summary>
			public Options(Exception ex)
			{
				if (ex == null)
					return;
				// ex.ToString() includes type, message, inner exceptions and stack trace, not just
				// the message.
				Information = "Stacktrace der Exception:\r\n\r\n" + ex.ToString();
			}

			/// <summary>
			///     Icon für den Dialog.
			/// </summary>
			public Image Icon { get; set; }

			/// <summary>
			///     Icon für OK-Button.
			/// </summary>
			public Image ButtonOkIcon { get; set; }

			/// <summary>
			/// Caption for the OK button; defaults to "OK".
			/// </summary>
			public string ButtonOkCaption { get; set; } = "OK";

			/// <summary>
			///     Icon für Ja-Button.
			/// </summary>
			public Image ButtonYesIcon { get; set; }

			/// <summary>
			///     Beschriftung für Ja-Button.
			/// </summary>
			public string ButtonYesCaption { get; set; } = "Ja";

			/// <summary>
			///     Icon für Button Nein.
			/// </summary>
			public Image ButtonNoIcon { get; set; }

			/// <summary>
			///     Beschriftung für Nein-Button.
			/// </summary>
			public string ButtonNoCaption { get; set; } = "Nein";

			/// <summary>
			///     Automatisches Schließen des Dialogs (dier vorgegebenen Sekunden).
			/// </summary>
			public int AutoCloseSeconds { get; set; }

			/// <summary>
			///     Erlaubt dem User das automatische Schließen des Dialogs abzubrechen. Abbrechen geschieht mit einem Mausklick
			///     irgendwo in den Dialog.
			/// </summary>
			public bool AllowAutoCloseCancellation { get; set; }

			/// <summary>
			///     Gibt an wielange die Buttons deaktiviert sein sollen.
			/// </summary>
			public int DelayButtonsEnabledStateSeconds { get; set; }

			/// <summary>
			///     Gibt bzw. legt den Informationstext fest.
			/// </summary>
			public string Information { get; set; }

			/// <summary>
			///     Gibt an ob Kopieren in die Zwischenablage-Button angezeigt werden soll.
			/// </summary>
			public bool ShowCopyToClipboardButton { get; set; } = true;

			/// <summary>
			///     Fokussiert den gewünschten Button.
			///     Für den Standardbutton wählen Sie den gewünschten Resultwert aus.
			/// </summary>
			public int DefaultFocusedButtonNumber { get; set; }

			/// <summary>
			/// Whether the dialog opens at the mouse position.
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
		}
	}
