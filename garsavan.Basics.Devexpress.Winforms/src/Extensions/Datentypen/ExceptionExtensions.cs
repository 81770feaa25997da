using System;
using garsavan.Basics.Core.Helpers;
using garsavan.Basics.Devexpress.Winforms.Helpers.MessageBoxEx;

namespace garsavan.Basics.Devexpress.Winforms.Extensions.Datentypen {
  public static class ExceptionExtensions {
    /// <summary>
    /// Zeigt die Meldungen der Exception und aller inneren Exceptions in einer Fehler-MessageBoxEx an.
    /// </summary>
    /// <param name="ex">Die Exception.</param>
    /// <param name="prefix">Text vor den Meldungen.</param>
    /// <param name="title">Titel des Fensters.</param>
    /// <param name="showStackTrace">Gibt an, ob der Stacktrace als weitere Details angezeigt wird.</param>
    public static void ShowErrorsInMessageBox(this Exception ex, string prefix, string title, bool showStackTrace) {
      MessageBoxExHelper.ShowError(title, prefix + ErrorHelper.Message(ex), showStackTrace ? new Options(ex) : null);
    }
  }
}
