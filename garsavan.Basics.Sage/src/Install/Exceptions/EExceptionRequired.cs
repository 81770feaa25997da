/*
 * An exception for a prerequisite that is not met. It names the installer file and the required
 * file and index, and its Message states in German that the requirement does not hold.
 */
using System;

namespace garsavan.Basics.Sage.Install.Exceptions
{
    public class EExceptionRequired : Exception
    {
        public string InstallerFile { get; set; }
        public string RequiredFile { get; set; }
        public string RequiredIndex { get; set; }

        public EExceptionRequired(string installerfile, string requiredfile, string requiredindex)
        {
            InstallerFile = installerfile;
            RequiredFile = requiredfile;
            RequiredIndex = requiredindex;
        }

        public override string Message
        {
            get
            {
                return "Die Voraussetzung für " + InstallerFile + " erfordern die Installation von " + RequiredFile + " Index " + RequiredIndex + ".\r\n" +
                       "Diese Voraussetzung ist nicht erfüllt!";

            }
        }
    }
}
