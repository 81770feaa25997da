using System.Diagnostics;
using garsavan.Basics.Core;

namespace garsavan.Basics.Devexpress.Winforms.Helpers {
  /// <summary>
  /// Verwaltet die Anzeige von Dokumentationen (Dokus) und ermöglicht das Öffnen der zugehörigen Dateien.
  /// </summary>
  public static class DokuHelper {
    /// <summary>
    /// Zeigt den Doku-Viewer an und öffnet die ausgewählte Datei über den Explorer.
    /// </summary>
    public static void ShowDokus() {
      // Erstellt eine Instanz der Doku-Anzeige.
      var view = new DokuViewer();

      // Öffnet den Doku-Viewer als modalen Dialog, d.h., der Benutzer kann erst weiterarbeiten, wenn der Dialog geschlossen wird.
      view.ShowDialog();

      // Prüft, ob ein Doku-Eintrag ausgewählt wurde.
      if (view.SelectedDokuEintrag != null) {
        // Erstellt eine neue Process-Instanz, um die Datei zu öffnen.
        var process = new Process();
        // The selected file name is passed as the only argument to explorer.exe, which opens it
        // with the program associated with its file type. The process is started without waiting
        // for it, so this method returns at once.
        var startinfo =
          new ProcessStartInfo("explorer.exe",
            view.SelectedDokuEintrag.Filename) {
            UseShellExecute = false,
            RedirectStandardOutput = true
          };
        // The Process object is never disposed here. Output is redirected, but nothing reads it.
        process.StartInfo = startinfo;
        process.Start();
      }

      // Gibt die Ressourcen des Dialogs frei.
      view.Dispose();
    }
  }
}
