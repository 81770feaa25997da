/*
 * Exception describing a failure while preparing one ClassIndex entry, holding the installer file,
 * install index, class name, numeric index, key description and error text. Message is rebuilt
 * from the current property values on every read, as German lines joined by CRLF, with the int
 * Index formatted through string interpolation. The base exception gets no message of its own.
 */
using System;

namespace garsavan.Basics.Sage.Install.Exceptions
{
    public class EExceptionClassIndex : Exception
    {
        public string InstallerFile { get; set; }

        public string InstallIndex { get; set; }

        public string ClassName { get; set; }

        public int Index { get; set; }

        public string KeyDescription { get; set; }

        public string ErrorMessage { get; set; }

        public EExceptionClassIndex(string installerfile, string installindex, 
            string classname, int index, string keydescription, string errormessage) : base()
        {
            InstallerFile = installerfile;
            InstallIndex = installindex;
            ClassName = classname;
            Index = index;
            KeyDescription = keydescription;
            ErrorMessage = errormessage;
        }

        public override string Message
        {
            get
            {
                return "Es trat ein Fehler während der Aufbereitung eines ClassIndex-Eintrages auf.\r\n" +
                    "Installfile: " + InstallerFile + "  InstallIndex: " + InstallIndex + "\r\n" + 
                    $"ClassName: {ClassName}  Index: {Index}  KeyDescription: {KeyDescription}\r\n" +
                    "Die Fehlermeldung lautete:\r\n" + ErrorMessage;
            }
        }
    }
}
