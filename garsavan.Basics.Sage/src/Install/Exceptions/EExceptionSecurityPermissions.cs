/*
 * An exception for a failure while creating security permissions. It carries the installer file
 * and index, the permission name, description, group and type, and the error text. Its Message
 * combines them into a German report.
 */
using System;

namespace garsavan.Basics.Sage.Install.Exceptions
{
    public class EExceptionSecurityPermissions : Exception
    {
        public string InstallerFile { get; set; }
        public string InstallIndex { get; set; }

        public string Name { get; set; }
        public string Description { get; set; }
        public string Group { get; set; }
        public string Type { get; set; }
        public string ErrorMessage { get; set; }


        public EExceptionSecurityPermissions(string installerfile, string installindex, string name, string description, string group, string type, string errormessage)
        {
            InstallerFile = installerfile;
            InstallIndex = installindex;
            Name = name;
            Description = description;
            Group = group;
            Type = type;
            ErrorMessage = errormessage;
        }

        /// <summary>
        /// The text is built on each read from the current property values. Group appears in the
        /// message under the label PermissionGroup.
        /// </summary>
        public override string Message
        {
            get
            {
                return "Es trat ein Fehler während der Anlage der SecurityPermissions auf.\r\n" +
                       "Installfile: " + InstallerFile + "  InstallIndex: " + InstallIndex + "\r\n" +
                       "PermissionName: " + Name + "  Description: " + Description + "  PermissionGroup: " + Group + "  Type: " + Type + "\r\n" +
                       "Die Fehlermeldung lautete:\r\n" +
                       ErrorMessage;

            }
        }
    }
}
