namespace SelsaRen.Common.Logging
{
    /// <summary>
    /// The detail a program sets the <see cref="Logger"/> to.
    /// </summary>
    public enum LoggingLevel
    {
        Full,
        Verbose,
        AllNotInternal
    }
}
