/*
 * Two dialog outcomes; OK, declared first, is the zero default value.
 */
namespace garsavan.Components909.Installer.UI.ModalContent
{
  public enum DialogResult
  { 
    OK, Cancel
  }
}
