/*
 * Holds a log entry's message, its source location, and the name and path of the calling and entry
 * assemblies, all as strings.
 */
namespace garsavan.Logging.Data
{
    public class LogBaseData
    {
        public string Message { get; set; }
        public string MethodName { get; set; }
        public string SourceFile { get; set; }
        /// <summary>
        /// The line is kept as text, not as a number.
        /// </summary>
        public string SourceLine { get; set; }
        public string CallingAssembly { get; set; }
        public string CallingAssemblyLocation { get; set; }
        public string EntryAssembly { get; set; }
        public string EntryAssemblyLocation { get; set; }

    }
}
