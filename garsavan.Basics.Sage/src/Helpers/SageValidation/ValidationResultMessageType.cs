/*
 * Declares whether a validation message is an error or a warning.
 */
namespace garsavan.Basics.Sage.Helpers.SageValidation
{
    public enum ValidationResultMessageType
    {
        Error,
        Warning,
    }
}
