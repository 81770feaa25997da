/*
 * An exception for a failed SQL command. It carries the installer file and index, the command and
 * the error text, and reports them as a German message.
 */
using System;

namespace garsavan.Basics.Sage.Install.Exceptions
{
    public class EExceptionSqlCommand : Exception
    {
        public string InstallerFile { get; set; }
        public string InstallIndex { get; set; }

        public string Method { get; set; }
        public string ErrorMessage { get; set; }


        public EExceptionSqlCommand(string installerfile, string installindex, string method, string errormessage)
        {
            InstallerFile = installerfile;
            InstallIndex = installindex;
            Method = method;
            ErrorMessage = errormessage;
        }

        /// <summary>
        /// The text is built on each read from the current property values. Method appears in the
        /// message under the label Command.
        /// </summary>
        public override string Message
        {
            get
            {
                return "Es trat ein Fehler während der Ausführung eines SQLCommands auf.\r\n" +
                       "Installfile: " + InstallerFile + "  InstallIndex: " + InstallIndex + "\r\n" +
                       "Command: " + Method + "\r\n" +
                       "Die Fehlermeldung lautete:\r\n" +
                       ErrorMessage;

            }
        }
    }
}
