	using DevExpress.XtraBars.Docking2010.Customization;
	using DevExpress.XtraBars.Docking2010.Views.WindowsUI;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using garsavan.Basics.Devexpress.Properties;

	namespace garsavan.Basics.Devexpress.Winforms.Helpers.MessageBoxEx
	{
		/// <summary>
		///     Klasse bietet weitere Methoden zum Anzeigen von Dialogen an.
		/// </summary>
		public static class MessageDialogHelper
		{
			/// <summary>
			///     Gibt bzw. legt fest ob die Ikonen in schwarz/weis angezeigt werden sollen.
			/// </summary>
			public static bool UseBlackWhieIcons { get; set; }

			/// <summary>
			///     Zeigt einen Informations-Dialog mit Okay-Button an.
			/// </summary>
			/// <param name="f">Owner-Form des Dialogs.</param>
			/// <param name="msg">Meldungstext.</param>
			public static void ShowInfoDialog(this Form f, string msg)
			{
				// A single space is passed as title so the flyout gets a non-empty caption; the
				// same placeholder is used by every overload without a title.
				ShowInfoDialogIntern(f, " ", msg);
			}

			/// <summary>
			///     Zeigt einen Informations-Dialog mit Okay-Button an.
			/// </summary>
			/// <param name="f">Owner-Form des Dialogs.</param>
			/// <param name="title">Titelzeile.</param>
			/// <param name="msg">Meldungstext.</param>
			public static void ShowInfoDialog(this Form f, string title, string msg)
			{
				ShowInfoDialogIntern(f, title, msg);
			}

			/// <summary>
			///     Zeigt einen Informations-Dialog mit Okay-Button an.
			/// </summary>
			/// <param name="form">Owner-Form des Dialogs.</param>
			/// <param name="title">Titelzeile.</param>
			/// <param name="msg">Meldungstext.</param>
			private static void ShowInfoDialogIntern(Form form, string title, string msg)
			{
				// The info, success, warning and error variants differ only in the image and, for
				// errors, the appended exception message; keep them in step when changing one.
				var flyout = new FlyoutAction
				{
					Caption = title,
					Description = msg,
					Image = !UseBlackWhieIcons ? Resources.Info : Resources.Info_BW
				};

				// Add custom buttons. 
				var action = flyout;
				// The flyout has exactly one command, so the dialog result is always OK or
				// whatever the flyout returns on close; callers ignore it.
				action.Commands.Add(new FlyoutCommand { Text = "OK", Result = DialogResult.OK });

				// Show flyout dialog 
				if (form.InvokeRequired)
				{
					// Invoke blocks the calling thread until the modal flyout is closed on the UI
					// thread, so a background caller waits for the user just like a UI caller.
					form.Invoke(new Action(() => { FlyoutDialog.Show(form, action); }));
				}
				else
				{
					// Called directly on the UI thread; the flyout is modal over form and returns
					// when the user closes it.
					FlyoutDialog.Show(form, action);
				}
			}

			/// <summary>
			///     Zeigt einen Erfolgs-Dialog mit Okay-Button an.
			/// </summary>
			/// <param name="f">Owner-Form des Dialogs.</param>
			/// <param name="msg">Meldungstext.</param>
			public static void ShowSuccessDialog(this Form f, string msg)
			{
				// A single space stands in for a missing title, as in the info dialog.
				ShowSuccessDialogIntern(f, " ", msg);
			}

			/// <summary>
			///     Zeigt einen Erfolgs-Dialog mit Okay-Button an.
			/// </summary>
			/// <param name="f">Owner-Form des Dialogs.</param>
			/// <param name="title">Titelzeile.</param>
			/// <param name="msg">Meldungstext.</param>
			public static void ShowSuccessDialog(this Form f, string title, string msg)
			{
				ShowSuccessDialogIntern(f, title, msg);
			}

			/// <summary>
			///     Zeigt einen Erfolgs-Dialog mit Okay-Button an.
			/// </summary>
			/// <param name="form">Owner-Form des Dialogs.</param>
			/// <param name="title">Titelzeile.</param>
			/// <param name="msg">Meldungstext.</param>
			private static void ShowSuccessDialogIntern(Form form, string title, string msg)
			{
				var flyout = new FlyoutAction
				{
					Caption = title,
					Description = msg,
					Image = !UseBlackWhieIcons ? Resources.Success : Resources.Success_BW
				};

				// Add custom buttons. 
				var action = flyout;
				// One OK command only; the result of the flyout is discarded.
				action.Commands.Add(new FlyoutCommand { Text = "OK", Result = DialogResult.OK });

				// Show flyout dialog 
				if (form.InvokeRequired)
				{
					// Marshals to the thread that owns form; the worker thread blocks until the
					// user closes the flyout.
					form.Invoke(new Action(() => { FlyoutDialog.Show(form, action); }));
				}
				else
				{
					FlyoutDialog.Show(form, action);
				}
			}

			/// <summary>
			///     Zeigt einen Fragen-Dialog mit Ja/Nein-Buttons an.
			///     Wenn Ja gewählt wurde, gibt die Methode true zurück, ansonsten false.
			/// </summary>
			/// <param name="f">Owner-Form des Dialogs.</param>
			/// <param name="msg">Meldungstext.</param>
			/// <param name="defaultFocusButton">Standard fokussierter Button.</param>
			public static bool ShowQuestionDialog(this Form f, string msg, bool defaultFocusButton = true)
			{
				// Title is a single space; defaultFocusButton true focuses Yes, false focuses No.
				return ShowQuestionDialogIntern(f, " ", msg, defaultFocusButton);
			}

			/// <summary>
			///     Zeigt einen Fragen-Dialog mit Ja/Nein-Buttons an.
			///     Wenn Ja gewählt wurde, gibt die Methode true zurück, ansonsten false.
			/// </summary>
			/// <param name="f">Owner-Form des Dialogs.</param>
			/// <param name="title">Titelzeile.</param>
			/// <param name="msg">Meldungstext.</param>
			/// <param name="defaultFocusButton">Standard fokussierter Button.</param>
			public static bool ShowQuestionDialog(this Form f, string title, string msg, bool defaultFocusButton = true)
			{
				return ShowQuestionDialogIntern(f, title, msg, defaultFocusButton);
			}

			/// <summary>
			///     Zeigt einen Fragen-Dialog mit Ja/Nein-Buttons an.
			///     Wenn Ja gewählt wurde, gibt die Methode true zurück, ansonsten false.
			/// </summary>
			/// <param name="form">Owner-Form des Dialogs.</param>
			/// <param name="title">Titelzeile.</param>
			/// <param name="msg">Meldungstext.</param>
			/// <param name="defaultFocusButton">Standard fokussierter Button.</param>
			private static bool ShowQuestionDialogIntern(Form form, string title, string msg, bool defaultFocusButton)
			{
				var flyout = new FlyoutAction
				{
					Caption = title,
					Description = msg,
					Image = !UseBlackWhieIcons ? Resources.Question : Resources.Question_BW
				};

				//Default focussierten Button festlegen
				flyout.SelectedCommand = defaultFocusButton ? FlyoutCommand.Yes : FlyoutCommand.No;

				// Add custom buttons. 
				var action = flyout;
				// Yes is added first and No second; only DialogResult.Yes counts as true, so
				// closing the flyout any other way yields false.
				action.Commands.Add(new FlyoutCommand { Text = "Ja", Result = DialogResult.Yes });
				action.Commands.Add(new FlyoutCommand { Text = "Nein", Result = DialogResult.No });

				// Show flyout dialog 
				if (form.InvokeRequired)
				{
					// Captured by the lambda and written on the UI thread; Invoke is synchronous,
					// so the value is set before it is read below.
					var resultYes = false;
					form.Invoke(new Action(() => { resultYes = FlyoutDialog.Show(form, action) == DialogResult.Yes; }));

					// Returns false if the flyout returned anything other than Yes.
					return resultYes;
				}

				// Any result other than Yes, including a closed or cancelled flyout, returns
				// false.
				return FlyoutDialog.Show(form, action) == DialogResult.Yes;
			}

			/// <summary>
			///     Zeigt einen Warnmeldung-Dialog mit Okay-Button an.
			/// </summary>
			/// <param name="f">Owner-Form des Dialogs.</param>
			/// <param name="msg">Meldungstext.</param>
			public static void ShowWarningDialog(this Form f, string msg)
			{
				// Title is a single space when none is given.
				ShowWarningDialogIntern(f, " ", msg);
			}

			/// <summary>
			///     Zeigt einen Warnmeldung-Dialog mit Okay-Button an.
			/// </summary>
			/// <param name="f">Owner-Form des Dialogs.</param>
			/// <param name="title">Titelzeile.</param>
			/// <param name="msg">Meldungstext.</param>
			public static void ShowWarningDialog(this Form f, string title, string msg)
			{
				ShowWarningDialogIntern(f, title, msg);
			}

			/// <summary>
			///     Zeigt einen Warnmeldung-Dialog mit Okay-Button an.
			/// </summary>
			/// <param name="form">Owner-Form des Dialogs.</param>
			/// <param name="title">Titelzeile.</param>
			/// <param name="msg">Meldungstext.</param>
			private static void ShowWarningDialogIntern(Form form, string title, string msg)
			{
				var flyout = new FlyoutAction
				{
					Caption = title,
					Description = msg,
					Image = !UseBlackWhieIcons ? Resources.Warning : Resources.Warning_BW
				};

				// Add custom buttons. 
				var action = flyout;
				action.Commands.Add(new FlyoutCommand { Text = "OK", Result = DialogResult.OK });

				// Show flyout dialog 
				if (form.InvokeRequired)
				{
					// Synchronous marshalling; the calling thread waits until OK is pressed.
					form.Invoke(new Action(() => { FlyoutDialog.Show(form, action); }));
				}
				else
				{
					FlyoutDialog.Show(form, action);
				}
			}

			/// <summary>
			///     Zeigt einen Fehler-Dialog mit Okay-Button an.
			/// </summary>
			/// <param name="f">Owner-Form des Dialogs.</param>
			/// <param name="msg">Meldungstext.</param>
			public static void ShowErrorDialog(this Form f, string msg)
			{
				// No exception is passed, so only msg is shown.
				ShowErrorDialogIntern(f, null, " ", msg);
			}

			/// <summary>
			///     Zeigt einen Fehler-Dialog mit Okay-Button an.
			/// </summary>
			/// <param name="f">Owner-Form des Dialogs.</param>
			/// <param name="title">Titelzeile.</param>
			/// <param name="msg">Meldungstext.</param>
			public static void ShowErrorDialog(this Form f, string title, string msg)
			{
				ShowErrorDialogIntern(f, null, title, msg);
			}

			/// <summary>
			///     Zeigt einen Fehler-Dialog mit Okay-Button an.
			/// </summary>
			/// <param name="f">Owner-Form des Dialogs.</param>
			/// <param name="ex">Exceptions die man anzeigen möchte.</param>
			/// <param name="msg">Meldungstext.</param>
			public static void ShowErrorDialog(this Form f, Exception ex, string msg)
			{
				// Title is a single space; the exception message is appended below msg.
				ShowErrorDialogIntern(f, ex, " ", msg);
			}

			/// <summary>
			///     Zeigt einen Fehler-Dialog mit Okay-Button an.
			/// </summary>
			/// <param name="f">Owner-Form des Dialogs.</param>
			/// <param name="ex">Exceptions die man anzeigen möchte.</param>
			/// <param name="title">Titelzeile.</param>
			/// <param name="msg">Meldungstext.</param>
			public static void ShowErrorDialog(this Form f, Exception ex, string title, string msg)
			{
				ShowErrorDialogIntern(f, ex, title, msg);
			}

			/// <summary>
			///     Zeigt einen Fehler-Dialog mit Okay-Button an.
			/// </summary>
			/// <param name="form">Owner-Form des Dialogs.</param>
			/// <param name="ex">Exceptions die man anzeigen möchte.</param>
			/// <param name="title">Titelzeile.</param>
			/// <param name="msg">Meldungstext.</param>
			private static void ShowErrorDialogIntern(Form form, Exception ex, string title, string msg)
			{
				// With ex null or ex.Message null nothing is appended; otherwise a blank line
				// separates msg from the exception message, e.g. "Save failed" + "\r\n\r\n" +
				// "Disk full".
				var flyout = new FlyoutAction
				{
					Caption = title,
					Description = msg + (ex?.Message != null ? "\r\n\r\n" + ex.Message : null),
					Image = !UseBlackWhieIcons ? Resources.Error : Resources.Error_BW
				};

				// Add custom buttons. 
				var action = flyout;
				action.Commands.Add(new FlyoutCommand { Text = "OK", Result = DialogResult.OK });

				// Show flyout dialog 
				if (form.InvokeRequired)
				{
					// Invoke waits until the flyout closes, so the caller continues only after the
					// user confirms.
					form.Invoke(new Action(() => { FlyoutDialog.Show(form, action); }));
				}
				else
				{
					FlyoutDialog.Show(form, action);
				}
			}
		}
	}
