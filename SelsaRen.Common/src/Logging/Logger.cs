/*
 * Appends timestamped lines to one file under a lock shared by all callers, so entries from
 * several threads do not interleave; each write opens and closes the file. Once the file has grown
 * past MaxLogSize, the next write overwrites it instead of appending. I/O and access errors are
 * dropped rather than passed to the caller.
 */
using System;
using System.IO;

namespace SelsaRen.Common.Logging
{
    /// <summary>
    /// Writes log entries to LogFolder\LogFileName; a file grown past MaxLogSize is started over.
    /// </summary>
    public static class Logger
    {
        private static readonly object s_lock = new object();

        public static string LogFolder { get; set; } = ".";
        public static string LogFileName { get; set; } = "SelsaRen.log";
        public static LoggingLevel Level { get; set; } = LoggingLevel.Full;
        /// <summary>
        /// 10 × 1024 × 1024 = 10,485,760 bytes.
        /// </summary>
        public static long MaxLogSize { get; set; } = 10 * 1024 * 1024;

        public static void Info(string format, params object[] arguments)
        {
            Write("INFO", format, arguments);
        }

        public static void Warning(string format, params object[] arguments)
        {
            Write("WARNING", format, arguments);
        }

        public static void Error(string format, params object[] arguments)
        {
            Write("ERROR", format, arguments);
        }

        public static void Fatal(string format, params object[] arguments)
        {
            Write("FATAL", format, arguments);
        }

        public static void Exception(Exception exception)
        {
            // The exception goes in as an argument, so braces in its text are not read as format
            // items; the line shows its ToString, stack trace included.
            Write("EXCEPTION", "{0}", new object[] { exception });
        }

        private static void Write(string kind, string format, object[] arguments)
        {
            // With no arguments the format is written unchanged, so a plain message may contain
            // braces.
            string message = arguments == null || arguments.Length == 0 ? format : string.Format(format, arguments);
            lock (s_lock)
            {
                try
                {
                    Directory.CreateDirectory(LogFolder);
                    string path = Path.Combine(LogFolder, LogFileName);
                    var file = new FileInfo(path);
                    // The size is checked before writing, so a file just under the limit still
                    // takes one more line; a false append flag then truncates the file.
                    bool startOver = file.Exists && file.Length > MaxLogSize;
                    using (var writer = new StreamWriter(path, !startOver))
                        writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, kind, message);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
