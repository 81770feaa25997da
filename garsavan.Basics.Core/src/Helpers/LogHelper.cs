/*
 * Writes error, warning and information messages both to the Log from garsavan.Logging and to the
 * Windows event log. The public overloads flatten an exception chain into one message and all
 * funnel into WriteAppLog. WriteAppLog picks the Log method by level, then writes the event entry
 * under the caller's product name, falling back to other sources. CreateEventSource registers such
 * a source in the Application log.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using garsavan.Logging;

namespace garsavan.Basics.Core.Helpers
{
    public static class LogHelper
    {
        public static void WriteAppError(Exception ex)
        {
            var s = ex.Message;
            // Messages run outer to inner, one per line. Example: outer "A" wrapping "B" gives
            // "A\r\nB".
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
                s = s + "\r\n" + ex.Message;
            }
            WriteAppError(s);
        }

        public static void WriteAppError(string msg, Exception ex)
        {
            // The caller's text comes first, followed by every exception message in the chain.
            msg = msg + "\r\n" + ex.Message;
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
                msg = msg + "\r\n" + ex.Message;
            }
            WriteAppError(msg);
        }

        public static void WriteAppError(string msg)
        {
            WriteAppLog(msg, EventLogEntryType.Error);
        }

        public static void WriteAppWarning(Exception ex)
        {
            var s = ex.Message;
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
                s = s + "\r\n" + ex.Message;
            }
            WriteAppWarning(s);
        }

        public static void WriteAppWarning(string msg, Exception ex)
        {
            msg = msg + "\r\n" + ex.Message;
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
                msg = msg + "\r\n" + ex.Message;
            }
            WriteAppWarning(msg);
        }

        public static void WriteAppWarning(string msg)
        {
            WriteAppLog(msg, EventLogEntryType.Warning);
        }

        public static void WriteAppInformation(Exception ex)
        {
            var s = ex.Message;
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
                s = s + "\r\n" + ex.Message;
            }
            WriteAppInformation(s);
        }

        public static void WriteAppInformation(string msg, Exception ex)
        {
            msg = msg + "\r\n" + ex.Message;
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
                msg = msg + "\r\n" + ex.Message;
            }
            WriteAppInformation(msg);
        }

        public static void WriteAppInformation(string msg)
        {
            WriteAppLog(msg, EventLogEntryType.Information);
        }

        /// <summary>
        /// Every public overload ends here, so both sinks always receive the same text.
        /// </summary>
        private static void WriteAppLog(string msg, EventLogEntryType type)
        {
            // Failures of Log are swallowed so that the event log write below still happens.
            try
            {
                switch (type)
                {
                    case EventLogEntryType.Error:
                        Log.Error(msg);
                        break;
                    case EventLogEntryType.Warning:
                        Log.Warning(msg);
                        break;
                    case EventLogEntryType.Information:
                    // Audit types are written as info to Log but keep their own type in the event
                    // log entry.
                    case EventLogEntryType.SuccessAudit:
                    case EventLogEntryType.FailureAudit:
                    default:
                        Log.Info(msg);
                        break;
                }
            }
            catch
            {
            }

            // GetCallerAssembly skips this library's frames, so the name comes from the
            // application's assembly. A null name makes the first WriteEntry fail and fall
            // through.
            var productName = VersionHelper.GetProductname(VersionHelper.GetCallerAssembly());

            try
            {
                EventLog.WriteEntry(productName, msg, type);
            }
            catch
            {
                // Fallback order is the product source, then the fixed "garsavan" source, then
                // "Application Error" with a German notice prepended. An exception from the last
                // write is not caught and reaches the caller.
                try
                {
                    EventLog.WriteEntry("garsavan", msg, type);
                }
                catch
                {
                    EventLog.WriteEntry("Application Error", "Source 'garsavan' nicht vorhanden, garsavan.Basis nicht (korrekt) installiert\r\n\r\n" + msg, type);
                }
            }
        }

        public static void CreateEventSource()
        {
            // Uses the assembly that called this method directly to name the source.
            string productName = VersionHelper.GetProductname(Assembly.GetCallingAssembly());
            CreateEventSource(productName);
        }

        /// <summary>
        /// EventLog.CreateEventSource needs administrative rights, so this throws when run from an
        /// unelevated process.
        /// </summary>
        public static void CreateEventSource(string source)
        {
            // Create the source, if it does not already exist.
            if (!EventLog.SourceExists(source))
            {
                EventLog.CreateEventSource(source, "Application");
            }
        }
    }
}
