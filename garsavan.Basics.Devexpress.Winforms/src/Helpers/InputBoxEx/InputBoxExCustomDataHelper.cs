	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;
	using garsavan.Basics.Devexpress.Winforms.UI;

	namespace garsavan.Basics.Devexpress.Winforms.Helpers.InputBoxEx
	{
		/// <summary>
		///     Helfer-Klasse um benutzerdefinierte Werte aus Listen auszuwählen.
		/// </summary>
		public static class InputBoxExCustomDataHelper
		{
			/// <summary>
			///     Optionen für die Eingaben.
			/// </summary>
			public static OptionsCustomDataInput Options { get; set; } = new OptionsCustomDataInput();

			/// <summary>
			///     Zeigt einen Dialog an um einen benutzerdefinierten Wert aus einer Liste auswählen zu lassen.
			/// </summary>
			/// <typeparam name="T">Datentyp, von dem die Elemente des Enumerable sind.</typeparam>
			/// <param name="dataToDisplay">Liste mit Daten die angezeigt werden sollen.</param>
			/// <param name="result">Wert der ausgewählt wurde (kann null sein).</param>
			/// <param name="useListBox">Gibt an ob ListBox oder ComboBox verwendet werden sollen.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialog<T>(IEnumerable<T> dataToDisplay, out T result, bool useListBox = true)
			{
				// Single selection with no default; result is default(T) when nothing was selected
				// or the dialog was cancelled, so check the return value first.
				var f = ShowDialogIntern(dataToDisplay, null, useListBox, false);
				result = f.Item2.FirstOrDefault();
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um einen benutzerdefinierten Wert aus einer Liste auswählen zu lassen.
			/// </summary>
			/// <typeparam name="T">Datentyp, von dem die Elemente des Enumerable sind.</typeparam>
			/// <param name="dataToDisplay">Liste mit Daten die angezeigt werden sollen.</param>
			/// <param name="result">Wert der ausgewählt wurde (kann null sein).</param>
			/// <param name="defaultValue">Defaultwert.</param>
			/// <param name="useListBox">Gibt an ob ListBox oder ComboBox verwendet werden sollen.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialog<T>(IEnumerable<T> dataToDisplay, out T result, T defaultValue, bool useListBox = true)
			{
				// The single default is wrapped in an array so the shared path can handle one or
				// many defaults.
				var f = ShowDialogIntern(dataToDisplay, new []{defaultValue}, useListBox, false);
				result = f.Item2.FirstOrDefault();
				return f.Item1;
			}


			/// <summary>
			///     Zeigt einen Dialog an um mehrere benutzerdefinierte Werte aus einer Liste auswählen zu lassen.
			/// </summary>
			/// <typeparam name="T">Datentyp, von dem die Elemente des Enumerable sind.</typeparam>
			/// <param name="dataToDisplay">Liste mit Daten die angezeigt werden sollen.</param>
			/// <param name="results">Liste mit den ausgewählten Werten.</param>
			/// <param name="useListBox">Gibt an ob ListBox oder ComboBox verwendet werden sollen.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialog<T>(IEnumerable<T> dataToDisplay, out List<T> results, bool useListBox = true)
			{
				// Multi selection; results is never null, an empty list when nothing was chosen.
				var f = ShowDialogIntern(dataToDisplay, null, useListBox, true);
				results = f.Item2;
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um mehrere benutzerdefinierte Werte aus einer Liste auswählen zu lassen.
			/// </summary>
			/// <typeparam name="T">Datentyp, von dem die Elemente des Enumerable sind.</typeparam>
			/// <param name="dataToDisplay">Liste mit Daten die angezeigt werden sollen.</param>
			/// <param name="results">Liste mit den ausgewählten Werten.</param>
			/// <param name="defaultValues">Defaultwerte.</param>
			/// <param name="useListBox">Gibt an ob ListBox oder ComboBox verwendet werden sollen.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			public static bool ShowDialog<T>(IEnumerable<T> dataToDisplay, out List<T> results, IEnumerable<T> defaultValues, bool useListBox = true)
			{
				var f = ShowDialogIntern(dataToDisplay, defaultValues, useListBox, true);
				results = f.Item2;
				return f.Item1;
			}

			/// <summary>
			///     Zeigt einen Dialog an um mehrere benutzerdefinierte Werte aus einer Liste auswählen zu lassen.
			/// </summary>
			/// <typeparam name="T">Datentyp, von dem die Elemente des Enumerable sind.</typeparam>
			/// <param name="dataToDisplay">Liste mit Daten die angezeigt werden sollen.</param>
			/// <param name="defaultValues">Defaultwerte.</param>
			/// <param name="useListBox">Gibt an ob ListBox oder ComboBox verwendet werden sollen.</param>
			/// <param name="allowMultiSelection">Gibt an ob MultiSelect aktiviert ist, wenn die Valus von außen gesetzt werden.</param>
			/// <returns>Gibt bzw. zur Indikation ob der Dialog mit OK oder Cancel beendet wurde.</returns>
			private static Tuple<bool, List<T>> ShowDialogIntern<T>(IEnumerable<T> dataToDisplay, IEnumerable<T> defaultValues, bool useListBox, bool allowMultiSelection)
			{
				// Options is a public settable static, so it is re-created here if a caller set it
				// to null.
				Options = Options ?? new OptionsCustomDataInput();
				// This writes to the shared static Options, so the selection mode of the last call
				// stays in it until the next call overwrites it.
				Options.OnlyOneValue = !allowMultiSelection;

				// The form is created per call and shown modally; ShowDialog blocks until it
				// closes.
				var frmInputBox = new InputBoxExCustomData<T>(dataToDisplay, defaultValues, useListBox, Options);
				frmInputBox.ShowDialog();
				// A null ResultValues is replaced by an empty list so callers can enumerate
				// without a null check; the bool is true only for OK.
				return new Tuple<bool, List<T>>(frmInputBox.DialogResult == DialogResult.OK, frmInputBox.ResultValues ?? new List<T>());
			}
		}
	}
