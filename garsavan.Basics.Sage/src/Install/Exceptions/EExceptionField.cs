/*
 * An exception for a failure while creating user fields. It carries the installer file and index,
 * the class and field, and the error text, and reports them as a German message.
 */
using System;

namespace garsavan.Basics.Sage.Install.Exceptions
{
    public class EExceptionField : Exception
    {
        public string InstallerFile { get; set; }
        public string InstallIndex { get; set; }

        public string ClassName { get; set; }
        public string Field { get; set; }
        public string ErrorMessage { get; set; }


        public EExceptionField(string installerfile, string installindex, string classname, string field, string errormessage)
        {
            InstallerFile = installerfile;
            InstallIndex = installindex;
            ClassName = classname;
            Field = field;
            ErrorMessage = errormessage;
        }

        /// <summary>
        /// The text is built on each read from the current property values, so later changes to a
        /// property show up in the message.
        /// </summary>
        public override string Message
        {
            get
            {
                return "Es trat ein Fehler während der Anlage der Benutzerfelder auf.\r\n" +
                       "Installfile: " + InstallerFile + "  InstallIndex: " + InstallIndex + "\r\n" +
                       "Klasse: " + ClassName + "  Field: " + Field + "\r\n" +
                       "Die Fehlermeldung lautete:\r\n" +
                       ErrorMessage;

            }
        }
    }
}
