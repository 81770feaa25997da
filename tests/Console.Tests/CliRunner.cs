using System;
using System.Diagnostics;
using System.IO;
using System.Resources;
using SelsaRen.Backup.CLI;

namespace Console.Tests
{
    /// <summary>
    /// Runs the command-line program from its entry with an argument line as a batch file of the console
    /// holds it, and gives its exit code and what it wrote.
    /// </summary>
    public static class CliRunner
    {
        static readonly ResourceManager s_strings = new ResourceManager("SelsaRen.Backup.Console.Properties.CliStrings", typeof(ManageConsole).Assembly);

        public static string Text(string key, params object[] arguments)
        {
            return string.Format(s_strings.GetString(key), arguments);
        }

        public static int Run(string line, out string output)
        {
            // Mono splits the line the way a shell does, so the backslashes of Windows paths are escaped.
            var start = new ProcessStartInfo("mono", "\"" + typeof(ManageConsole).Assembly.Location + "\" " + line.Replace("\\", "\\\\"))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
