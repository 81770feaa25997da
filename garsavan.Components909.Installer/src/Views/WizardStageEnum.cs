/*
 * Wizard stages as implicit integers, from Start at zero to Finish at six.
 */
namespace garsavan.Components909.Installer.Views
{
  public enum WizardStageEnum
  {
    Start,
    Install,
    Installing,
    ServiceChoice,
    Installed,
    Failed,
    Finish
  }
}
