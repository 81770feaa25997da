using garsavan.Basics.Devexpress.Winforms.UI;
using Form = System.Windows.Forms.Form;

namespace garsavan.Basics.Devexpress.Winforms.Helpers.MessageBoxEx {
  /// <summary>
  /// Every overload passes a null owner, so the box is always opened by ShowDialog() without an
  /// explicit owner.
  /// </summary>
  public static class MessageBoxExHelper {
    /// <summary>
    /// Zeigt ein Info-MessageBoxEx-Fenster.
    /// </summary>
    /// <param name="text"></param>
    public static void ShowInfo(string text) {
      // The title " " is used as a single-space default in place of an empty title.
      ShowInternal(MessageBoxExType.Info, null, text, " ", null);
    }

    /// <summary>
    /// Zeigt ein Info-MessageBoxEx-Fenster mit Option für einen eigenen Titeltext.
    /// </summary>
    /// <param name="title">Titel des Fensters.</param>
    /// <param name="text">Der anzuzeigende Hinweis bzw. die Information.</param>
    public static void ShowInfo(string title, string text) {
      ShowInternal(MessageBoxExType.Info, null, text, title, null);
    }

    /// <summary>
    /// Zeigt ein Info-MessageBoxEx-Fenster mit Optionen.
    /// </summary>
    /// <param name="text">Der anzuzeigende Hinweis bzw. die Information.</param>
    /// <param name="options">Optionen für das Fenster.</param>
    public static void ShowInfo(string text, Options options) {
      ShowInternal(MessageBoxExType.Info, null, text, " ", options);
    }

    /// <summary>
    /// Zeigt ein Info-MessageBoxEx-Fenster mit Option für einen eigenen Titeltext und Optionen.
    /// </summary>
    /// <param name="title">Titel des Fensters.</param>
    /// <param name="text">Der anzuzeigende Hinweis bzw. die Information.</param>
    /// <param name="options">Optionen für das Fenster.</param>
    public static void ShowInfo(string title, string text, Options options) {
      ShowInternal(MessageBoxExType.Info, null, text, title, options);
    }

    /// <summary>
    /// Zeigt ein Question-MessageBoxEx-Fenster.
    /// </summary>
    /// <param name="text">Der anzuzeigende Hinweis bzw. die Information.</param>
    public static bool ShowQuestion(string text) {
      // Returns true only when the dialog result is Yes. Closing the box any other way returns
      // false.
      return ShowInternal(MessageBoxExType.Question, null, text, " ", null);
    }

    /// <summary>
    /// Zeigt ein Question-MessageBoxEx-Fenster mit Option für einen eigenen Titeltext.
    /// </summary>
    /// <param name="title">Titel des Fensters.</param>
    /// <param name="text">Der anzuzeigende Hinweis bzw. die Information.</param>
    public static bool ShowQuestion(string title, string text) {
      return ShowInternal(MessageBoxExType.Question, null, text, title, null);
    }

    /// <summary>
    /// Zeigt ein Question-MessageBoxEx-Fenster mit Optionen.
    /// </summary>
    /// <param name="text">Der anzuzeigende Hinweis bzw. die Information.</param>
    /// <param name="options">Optionen für das Fenster.</param>
    public static bool ShowQuestion(string text, Options options) {
      return ShowInternal(MessageBoxExType.Question, null, text, " ", options);
    }

    /// <summary>
    /// Zeigt ein Question-MessageBoxEx-Fenster mit Option für einen eigenen Titeltext mit Optionen.
    /// </summary>
    /// <param name="title">Titel des Fensters.</param>
    /// <param name="text">Der anzuzeigende Hinweis bzw. die Information.</param>
    /// <param name="options">Optionen für das Fenster.</param>
    public static bool ShowQuestion(string title, string text, Options options) {
      return ShowInternal(MessageBoxExType.Question, null, text, title, options);
    }

    /// <summary>
    /// Zeigt ein Warning-MessageBoxEx-Fenster.
    /// </summary>
    /// <param name="text">Der anzuzeigende Hinweis bzw. die Information.</param>
    public static void ShowWarning(string text) {
      ShowInternal(MessageBoxExType.Warning, null, text, " ", null);
    }

    /// <summary>
    /// Zeigt ein Warning-MessageBoxEx-Fenster mit Option für einen eigenen Titeltext.
    /// </summary>
    /// <param name="title">Titel des Fensters.</param>
    /// <param name="text">Der anzuzeigende Hinweis bzw. die Information.</param>
    public static void ShowWarning(string title, string text) {
      ShowInternal(MessageBoxExType.Warning, null, text, title, null);
    }

    /// <summary>
    /// Zeigt ein Warning-MessageBoxEx-Fenster mit Optionen.
    /// </summary>
    /// <param name="text">Der anzuzeigende Hinweis bzw. die Information.</param>
    /// <param name="options">Optionen für das Fenster.</param>
    public static void ShowWarning(string text, Options options) {
      ShowInternal(MessageBoxExType.Warning, null, text, " ", options);
    }

    /// <summary>
    /// Zeigt ein Warning-MessageBoxEx-Fenster mit Option für einen eigenen Titeltext und Optionen.
    /// </summary>
    /// <param name="title">Titel des Fensters.</param>
    /// <param name="text">Der anzuzeigende Hinweis bzw. die Information.</param>
    /// <param name="options">Optionen für das Fenster.</param>
    public static void ShowWarning(string title, string text, Options options) {
      ShowInternal(MessageBoxExType.Warning, null, text, title, options);
    }

    /// <summary>
    /// Zeigt ein Error-MessageBoxEx-Fenster.
    /// </summary>
    /// <param name="text">Der anzuzeigende Hinweis bzw. die Information.</param>
    public static void ShowError(string text) {
      ShowInternal(MessageBoxExType.Error, null, text, " ", null);
    }

    /// <summary>
    /// Zeigt ein Error-MessageBoxEx-Fenster mit Option für einen eigenen Titeltext.
    /// </summary>
    /// <param name="title">Titel des Fensters.</param>
    /// <param name="text">Der anzuzeigende Hinweis bzw. die Information.</param>
    public static void ShowError(string title, string text) {
      ShowInternal(MessageBoxExType.Error, null, text, title, null);
    }

    /// <summary>
    /// Zeigt ein Error-MessageBoxEx-Fenster mit Optionen.
    /// </summary>
    /// <param name="text">Der anzuzeigende Hinweis bzw. die Information.</param>
    /// <param name="options">Optionen für das Fenster.</param>
    public static void ShowError(string text, Options options) {
      ShowInternal(MessageBoxExType.Error, null, text, " ", options);
    }

    /// <summary>
    /// Zeigt ein Error-MessageBoxEx-Fenster mit Option für einen eigenen Titeltext und Optionen.
    /// </summary>
    /// <param name="title">Titel des Fensters.</param>
    /// <param name="text">Der anzuzeigende Hinweis bzw. die Information.</param>
    /// <param name="options">Optionen für das Fenster.</param>
    public static void ShowError(string title, string text, Options options) {
      ShowInternal(MessageBoxExType.Error, null, text, title, options);
    }

    /// <summary>
    /// Zeigt ein Success-MessageBoxEx-Fenster.
    /// </summary>
    /// <param name="text">Der anzuzeigende Hinweis bzw. die Information.</param>
    public static void ShowSuccess(string text) {
      ShowInternal(MessageBoxExType.Success, null, text, " ", null);
    }

    /// <summary>
    /// Zeigt ein Success-MessageBoxEx-Fenster mit Option für einen eigenen Titeltext.
    /// </summary>
    /// <param name="title">Titel des Fensters.</param>
    /// <param name="text">Der anzuzeigende Hinweis bzw. die Information.</param>
    public static void ShowSuccess(string title, string text) {
      ShowInternal(MessageBoxExType.Success, null, text, title, null);
    }

    /// <summary>
    /// Zeigt ein Success-MessageBoxEx-Fenster mit Optionen.
    /// </summary>
    /// <param name="text">Der anzuzeigende Hinweis bzw. die Information.</param>
    /// <param name="options">Optionen für das Fenster.</param>
    public static void ShowSuccess(string text, Options options) {
      ShowInternal(MessageBoxExType.Success, null, text, " ", options);
    }

    /// <summary>
    /// Zeigt ein Success-MessageBoxEx-Fenster mit Option für einen eigenen Titeltext und Optionen.
    /// </summary>
    /// <param name="title">Titel des Fensters.</param>
    /// <param name="text">Der anzuzeigende Hinweis bzw. die Information.</param>
    /// <param name="options">Optionen für das Fenster.</param>
    public static void ShowSuccess(string title, string text, Options options) {
      ShowInternal(MessageBoxExType.Success, null, text, title, options);
    }

    /// <summary>
    /// Null options are replaced with a new Options instance, so callers never need to pass any.
    /// </summary>
    private static bool ShowInternal(MessageBoxExType type, Form owner, string text, string title, Options options) {
      // Wenn die Optionen null sind, verwende die Standardoptionen
      options = options ?? new Options();

      // Erstelle das MessageBoxEx-Fenster
      var view = new UI.MessageBoxEx(type, owner, text, title, options);

      // Zeige das MessageBoxEx-Fenster an. Bei ShowDialog wird das MessageBoxEx-Fenster modal geöffnet.
      // Modal bedeutet, dass der Benutzer das MessageBoxEx-Fenster schließen muss, bevor er weiterarbeiten kann.
      if (owner == null) {
        view.ShowDialog();
      }
      else {
        view.ShowDialog(owner);
      }

      // For Info, Warning, Error and Success the result is discarded, so only Question uses the
      // Yes check.
      return view.DialogResult == System.Windows.Forms.DialogResult.Yes;
    }
  }
}
