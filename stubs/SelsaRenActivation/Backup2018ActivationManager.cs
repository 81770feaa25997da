// Stands in for the maker's activation library (SelsaRen.Activation), which is not part of this
// repository and whose licence server cannot be had. The product is never activated here: no
// registration information, no licences, and nothing sets it otherwise.
namespace SelsaRen.Activation
{
    public enum ActivationState
    {
        NotActivated,
        Activated
    }

    public class Backup2018ActivationManager
    {
        public ActivationState State => ActivationState.NotActivated;

        public string RegistrationInformation => null;

        public int NumberOfLicenses => 0;
    }
}
