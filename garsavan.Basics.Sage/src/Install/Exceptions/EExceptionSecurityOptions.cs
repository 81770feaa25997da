/*
 * An exception for a failure while creating security options. It carries the installer file and
 * index, the permission name, description, option name, rights mask and error text. Its Message
 * combines them into a German report.
 */
using System;

namespace garsavan.Basics.Sage.Install.Exceptions
{
    public class EExceptionSecurityOptions : Exception
    {
        public string InstallerFile { get; set; }
        public string InstallIndex { get; set; }

        public string Name { get; set; }
        public string Description { get; set; }
        public string OptionName { get; set; }
        public string RightsMask { get; set; }
        public string ErrorMessage { get; set; }


        public EExceptionSecurityOptions(string installerfile, string installindex, string name, string description, string optionName, string rightsMask, string errormessage)
        {
            InstallerFile = installerfile;
            InstallIndex = installindex;
            Name = name;
            Description = description;
            OptionName = optionName;
            RightsMask = rightsMask;
            ErrorMessage = errormessage;
        }

        /// <summary>
        /// The text is built on each read from the current property values. Name appears in the
        /// message under the label PermissionName.
        /// </summary>
        public override string Message
        {
            get
            {
                return "Es trat ein Fehler während der Anlage der SecurityOptions auf.\r\n" +
                       "Installfile: " + InstallerFile + "  InstallIndex: " + InstallIndex + "\r\n" +
                       "PermissionName: " + Name + "  Description: " + Description + "  OptionName: " + OptionName + "  RightsMask: " + RightsMask + "\r\n" +
                       "Die Fehlermeldung lautete:\r\n" +
                       ErrorMessage;

            }
        }
    }
}
