/*
 * Configures logging, then passes the command-line arguments to ManageConsole and returns its
 * result as the process exit code. A CliException supplies its own exit code, while any other
 * exception leaves the code at 1; both are logged.
 */
using System;
using SelsaRen.Backup.CLI;
using SelsaRen.Common.Cli;
using SelsaRen.Common.Logging;
using SelsaRen.Common.Misc;

namespace SelsaRen.Backup.ConsoleApp
{
    internal class Program
    {
        private static int Main(string[] args)
        {
            // Logging is set up first because RunCli writes a log line right away.
            InitializeLogging();
            return RunCli(args);
        }

        static int RunCli(string[] args)
        {
            Logger.Info("Running in CLI mode.");

            // The value 1 stays the exit code when a non-CLI exception escapes, since that handler
            // does not change it.
            var returnScore = 1;
            try
            {
                using (var manageConsole = new ManageConsole())
                    returnScore = manageConsole.Process(args);
            }
            catch (CliException cliException)
            {
                returnScore = cliException.CliErrorCode;
                Logger.Exception(cliException);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
            }
            finally
            {
                // The flush runs whether Process returns or throws.
                SelsaRen.Common.Misc.Console.Out.Flush();
            }
            return returnScore;
        }

        static void InitializeLogging()
        {
            Logger.LogFolder = string.Format("{0}\\SelsaRen\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "DalroNo\\Log");
            // A second-resolution timestamp gives each run its own file, e.g.
            // DalroNo.20240131143005.log.
            Logger.LogFileName = string.Format("DalroNo.{0}.log", DateTime.Now.ToString("yyyyMMddHHmmss"));
            Logger.Level = LoggingLevel.AllNotInternal;
            // 10 * 1024 * 1024 is 10,485,760 bytes.
            Logger.MaxLogSize = 10 * 1024 * 1024;
        }
    }
}
