using System;
using garsavan.Basics.Devexpress.Winforms.Extensions.Datentypen;
using DevExpress.XtraSplashScreen;

namespace garsavan.Basics.Devexpress.Winforms.Helpers {
  /// <summary>
  /// Zeigt in einem externen Fenster zeitweilig einen Text an
  /// </summary>
  public static class ShowWaitHelper {
    /// <summary>
    /// This flag tracks only calls through this class. A wait form opened elsewhere through
    /// SplashScreenManager is not reflected here.
    /// </summary>
    public static bool IsVisible { get; private set; }

    /// <summary>
    /// Zeigt das Fenster an
    /// </summary>
    public static void Show() {
      // wenn das Fenster schon offen ist, NIX tun
      if (IsVisible) {
        return;
      }

      try {
        // Errors while showing are swallowed. IsVisible is still set to true, so a later Hide
        // still tries to close the wait form.
        SplashScreenManager.ShowDefaultWaitForm("Lädt...", "Bitte warten");
      }
      catch {
        // Fehler beim Anzeigen ignorieren
      }

      IsVisible = true;
    }

    /// <summary>
    /// Versteckt das Fenster
    /// </summary>
    public static void Hide() {
      // Wenn das Fenster nicht angezeigt wird, dann hat es KEINEN Sinn, es zu verstecken
      if (!IsVisible) {
        return;
      }

      try {
        SplashScreenManager.CloseDefaultWaitForm();
      }
      catch {
        // Fehler beim Verstecken ignorieren
      }

      // The flag is reset even if closing failed, so the next Show tries again.
      IsVisible = false;
    }

    /// <summary>
    /// Führt die angegebene Arbeit im UI-Thread aus und zeigt währenddessen ein Wartefenster an, um den Benutzer zu informieren, dass eine Aktion im Gange ist.
    /// </summary>
    /// <param name="work"></param>
    /// <returns>Gibt true, wenn Arbeit erfolgreich ausgeführt worden ist, ansonsten false</returns>
    public static bool DoWorkInUI(Action work) {
      // On failure the exception is shown in a message box and false is returned. The caller does
      // not get the exception.
      var success = DoWorkInUI(work, out var ex);
      if (ex != null) {
        ex.ShowErrorsInMessageBox("Es ist ein Fehler aufgetreten:\r\n\r\n", "Fehler", false);
      }

      return success;
    }

    public static bool DoWorkInUI(Action work, out Exception ex) {
      ex = null;
      var success = true;

      // Null work counts as success, and no wait form is shown.
      if (work == null) {
        return success;
      }

      try {
        // Show runs inside try, so Hide in finally always pairs with it. The work runs on the
        // calling thread, so the wait form must be animated by SplashScreenManager's own thread.
        Show();

        work?.Invoke();
      }
      catch (Exception exception) {
        ex = exception;
        success = false;
      }
      finally {
        Hide();
      }

      return success;
    }
  }
}
