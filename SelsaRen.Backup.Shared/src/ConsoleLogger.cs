/*
 * Writes each info message and each exception both to the console and to the shared Common.Logging
 * logger, passing the same format string and arguments to both.
 */
using SelsaRen.Common.Logging;
using System;

namespace SelsaRen.Backup.Shared
{
    public class ConsoleLogger
    {
        public static void Info(string format, params object[] arguments)
        {
            Console.WriteLine(format, arguments);
            Common.Logging.Logger.Info(format, arguments);
        }

        public static void Exception(Exception ex)
        {
            Console.WriteLine("Exception: {0}", ex.ToString());
            Common.Logging.Logger.Exception(ex);
        }
    }      
}
