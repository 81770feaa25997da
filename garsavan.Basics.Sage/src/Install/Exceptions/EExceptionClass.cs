/*
 * Exception recording where a class adjustment failed: installer file, install index, class name,
 * table and error text. Message is overridden to build a German multi-line text from these
 * properties each time it is read, so changing a property after construction changes the message.
 * The base constructor is called without a message of its own.
 */
using System;

namespace garsavan.Basics.Sage.Install.Exceptions
{
    public class EExceptionClass : Exception
    {
        public string InstallerFile { get; set; }

        public string InstallIndex { get; set; }

        public string ClassName { get; set; }

        public string Table { get; set; }

        public string ErrorMessage { get; set; }

        public EExceptionClass(string installerfile, string installindex, 
            string classname, string table, string errormessage) : base()
        {
            InstallerFile = installerfile;
            InstallIndex = installindex;
            ClassName = classname;
            Table = table;
            ErrorMessage = errormessage;
        }

        public override string Message
        {
            get
            {
                return "Es trat ein Fehler während der Anpassung der Klassen auf.\r\n" +
                    "Installfile: " + InstallerFile + "  InstallIndex: " + InstallIndex + "\r\n" +
                    "Klasse: " + ClassName + "  Tabellen: " + Table + "\r\n" +
                    "Die Fehlermeldung lautete:\r\n" + ErrorMessage;
            }
        }
    }
}
