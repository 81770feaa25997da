/*
 * Writes log records through one shared GarsavanEventSource. Each overload fixes the event level
 * and whether the call carries a message, data values or an exception, then forwards it with the
 * calling assembly and the caller's member name, file path and line number, which the compiler
 * fills in through the caller-info parameters. No state is kept between calls beyond that single
 * event source.
 */
namespace garsavan.Logging
{
    using System;
    using System.Diagnostics.Tracing;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Static entry point for logging; every call is written through the one GarsavanEventSource.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Created once, when the Log class is first used, and shared by every overload.
        /// </summary>
        private static readonly GarsavanEventSource Source = new GarsavanEventSource();

        /// <summary>
        /// NoInlining keeps each method as a frame of its own. Assembly.GetCallingAssembly reports
        /// the assembly of the method that called the current one, so if this method were inlined
        /// into its caller, the assembly one step further out would be recorded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Verbose(string message, [CallerMemberName] string methodName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Source.Message(EventLevel.Verbose, message, Assembly.GetCallingAssembly(), methodName, sourceFilePath, sourceLineNumber);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Verbose(string message, object data, [CallerMemberName] string methodName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            // The single value is wrapped in a one-element array so it takes the same Data path as
            // the params overload.
            Source.Data(EventLevel.Verbose, new[] { data }, Assembly.GetCallingAssembly(), methodName, sourceFilePath, sourceLineNumber, message);
        }

        /// <summary>A message with several data values (the caller is not recorded)</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Verbose(string message, params object[] data)
        {
            // A params parameter must come last, so no caller-info parameters can follow it; the
            // method name, file path and line go out as empty strings and 0.
            Source.Data(EventLevel.Verbose, data, Assembly.GetCallingAssembly(), "", "", 0, message);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Info(string message, [CallerMemberName] string methodName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Source.Message(EventLevel.Informational, message, Assembly.GetCallingAssembly(), methodName, sourceFilePath, sourceLineNumber);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Info(string message, Exception ex, [CallerMemberName] string methodName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Source.Exception(EventLevel.Informational, message, ex, Assembly.GetCallingAssembly(), methodName, sourceFilePath, sourceLineNumber);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Warning(string message, [CallerMemberName] string methodName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Source.Message(EventLevel.Warning, message, Assembly.GetCallingAssembly(), methodName, sourceFilePath, sourceLineNumber);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Error(string message, [CallerMemberName] string methodName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Source.Message(EventLevel.Error, message, Assembly.GetCallingAssembly(), methodName, sourceFilePath, sourceLineNumber);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Error(string message, Exception ex, [CallerMemberName] string methodName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Source.Exception(EventLevel.Error, message, ex, Assembly.GetCallingAssembly(), methodName, sourceFilePath, sourceLineNumber);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Error(Exception ex, [CallerMemberName] string methodName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            // The exception's own message becomes the log message; a null exception throws
            // NullReferenceException here before anything is written.
            Source.Exception(EventLevel.Error, ex.Message, ex, Assembly.GetCallingAssembly(), methodName, sourceFilePath, sourceLineNumber);
        }
    }
}
