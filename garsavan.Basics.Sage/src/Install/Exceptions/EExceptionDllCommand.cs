/*
 * An exception for a failed DLL command. It carries the installer file and index, the method,
 * class and library that were called, and the error text. Its Message joins these values into a
 * German report.
 */
using System;

namespace garsavan.Basics.Sage.Install.Exceptions
{
    public class EExceptionDllCommand : Exception
    {
        public string InstallerFile { get; set; }
        public string InstallIndex { get; set; }

        public string Method { get; set; }
        public string Classname { get; set; }
        public string Library { get; set; }
        public string ErrorMessage { get; set; }


        public EExceptionDllCommand(string installerfile, string installindex, string method, string classname, string library, string errormessage)
        {
            InstallerFile = installerfile;
            InstallIndex = installindex;
            Method = method;
            Classname = classname;
            Library = library;
            ErrorMessage = errormessage;
        }

        /// <summary>
        /// The text is built on each read from the current property values, so changing a property
        /// after construction changes the message.
        /// </summary>
        public override string Message
        {
            get
            {
                return "Es trat ein Fehler während der Ausführung eines DllCommands auf.\r\n" +
                       "Installfile: " + InstallerFile + "  InstallIndex: " + InstallIndex + "\r\n" +
                       "Command: " + Method + "  Class: " + Classname + "  Library: " + Library + "\r\n" +
                       "Die Fehlermeldung lautete:\r\n" +
                       ErrorMessage;

            }
        }
    }
}
