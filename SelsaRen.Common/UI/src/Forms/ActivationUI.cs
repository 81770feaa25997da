/*
 * Shows the About and activation message boxes through MetroMessage; both use StateText, which
 * reads the activation manager's state, registration text and licence count.
 */
using System.Reflection;
using System.Windows.Forms;
using SelsaRen.Activation;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Common.UI
{
    /// <summary>The About and activation screens: product, version, activation state and licences.</summary>
    public static class ActivationUI
    {
        public static void ShowAbout(Form owner, Backup2018ActivationManager manager, int registeredInstances)
        {
            var product = Assembly.GetEntryAssembly()?.GetName();
            // When there is no entry assembly, product is null, so the version shows as empty
            // text.
            MetroMessage.Info(owner, string.Format("SelsaRen Backup\nVersion {0}\n\n{1}\nRegistered agents: {2}",
                product?.Version, StateText(manager), registeredInstances));
        }

        public static void ShowActivation(Form owner, Backup2018ActivationManager manager, string key, bool silent)
        {
            if (!silent)
                MetroMessage.Info(owner, StateText(manager));
        }

        private static string StateText(Backup2018ActivationManager manager)
        {
            // Every state other than Activated reads as Not activated.
            return manager.State == ActivationState.Activated
                ? string.Format("Activated: {0} ({1} licences)", manager.RegistrationInformation, manager.NumberOfLicenses)
                : "Not activated";
        }
    }
}
