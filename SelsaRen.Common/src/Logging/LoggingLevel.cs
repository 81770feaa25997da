namespace SelsaRen.Common.Logging
{
    /// <summary>
    /// How much the <see cref="Logger"/> writes: Full writes every entry, Verbose all but internal
    /// detail, AllNotInternal the same for programs run by users.
    /// </summary>
    public enum LoggingLevel
    {
        Full,
        Verbose,
        AllNotInternal
    }
}
