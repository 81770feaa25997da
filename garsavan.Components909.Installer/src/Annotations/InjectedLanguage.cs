namespace garsavan.Components909.Installer.Annotations
{
  /// <summary>
  /// Specifies the injected language.
  /// </summary>
  public enum InjectedLanguage
  {
    /// <summary>
    /// Specifies the injected CSS language.
    /// </summary>
    CSS = 0,

    /// <summary>
    /// Specifies the injected HTML language.
    /// </summary>
    HTML = 1,

    /// <summary>
    /// Specifies the injected JAVASCRIPT language.
    /// </summary>
    JAVASCRIPT = 2,

    /// <summary>
    /// Specifies the injected JSON language.
    /// </summary>
    JSON = 3,

    /// <summary>
    /// Specifies the injected XML language.
    /// </summary>
    XML = 4
  }
}
