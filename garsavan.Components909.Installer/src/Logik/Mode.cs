/*
 * Enumerates the two run modes, installing or uninstalling; Install is zero.
 */
namespace garsavan.Components909.Installer.Logik
{
  public enum Mode
  {
    Install,
    Uninstall
  }
}
