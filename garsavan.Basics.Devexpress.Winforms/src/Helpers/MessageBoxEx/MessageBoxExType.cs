namespace garsavan.Basics.Devexpress.Winforms.Helpers.MessageBoxEx {
  /// <summary>
  /// Art der MessageBoxEx: bestimmt Ikone und Buttons (Question zeigt Ja/Nein, alle anderen OK).
  /// </summary>
  public enum MessageBoxExType {
    Info,
    Question,
    Warning,
    Error,
    Success
  }
}
