using System;

namespace SelsaRen.Common.Cli
{
    /// <summary>
    /// A command-line failure; CliErrorCode is the exit code the program returns for it.
    /// </summary>
    public class CliException : Exception
    {
        public int CliErrorCode { get; private set; }

        public CliException(int cliErrorCode, string message) : base(message)
        {
            CliErrorCode = cliErrorCode;
        }
    }
}
