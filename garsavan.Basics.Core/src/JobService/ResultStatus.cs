/*
 * Declares a two-value job result status and a memberless SupportedMode enum.
 */
namespace garsavan.Basics.Core.JobService
{
    public enum ResultStatus
    {
        Ok,
        Error
    }

    public enum SupportedMode
    {
    }
}
