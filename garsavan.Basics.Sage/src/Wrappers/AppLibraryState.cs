/*
 * Declares whether an app library operation succeeded or ran into an error.
 */
namespace garsavan.Basics.Sage.Wrappers
{
    public enum AppLibraryState
    {
        Successfull,
        Errored
    }
}
