namespace garsavan.Logging
{
    using System.Diagnostics.Tracing;

    /// <summary>
    /// Listeners enable this provider by the name "garsavan"; changing the name changes the
    /// provider identity.
    /// </summary>
    [EventSource(Name = "garsavan")]
    public class GarsavanEventSource : EventSourceBase
    {
    }
}
