using System.IO;

namespace SelsaRen.Common.Misc
{
    /// <summary>
    /// The program's console output, buffered until flushed.
    /// </summary>
    public static class Console
    {
        public static TextWriter Out { get; } = new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = false };
    }
}
