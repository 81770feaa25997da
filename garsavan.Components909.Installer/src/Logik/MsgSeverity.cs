/*
 * Lists three message severities; Normal, declared first, is the zero default.
 */
namespace garsavan.Components909.Installer.Logik
{
  public enum MsgSeverity
  {
    Normal,
    Error,
    Warning
  }
}
