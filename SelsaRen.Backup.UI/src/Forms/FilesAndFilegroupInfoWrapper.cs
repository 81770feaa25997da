using System;
using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Object containing restore operation data used in report
    /// </summary>
    public class FilesAndFilegroupInfoWrapper
    {
        #region Auto Properties (17)
        /// <summary>
        /// Gets or sets the backup type
        /// </summary>
        public BackupType BackupType { get; set; }

        /// <summary>
        /// Gets or sets the group ID
        /// </summary>
        public int FileGroupID { get; set; }

        /// <summary>
        /// Gets or sets the name of the file goup
        /// </summary>
        public string FileGroupName { get; set; }

        /// <summary>
        /// Gets or sets the logical name
        /// </summary>
        public string LogicalName { get; set; }

        /// <summary>
        /// Gets or sets the physial name
        /// </summary>
        public string PhysicalName { get; set; }

        /// <summary>
        /// Gets or sets the location
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// Gets or sets the IsPresent flag
        /// </summary>
        public bool IsPresent { get; set; }

        /// <summary>
        /// Gets or sets the Selected flag
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// Gets or sets the type
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the database name
        /// </summary>
        public string DatabaseName { get; set; }

        /// <summary>
        /// Gets or sets the start date
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Gets or sets the end date
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Gets or sets the duration
        /// </summary>
        public string Duration { get; set; }

        /// <summary>
        /// Gets or sets the backup size
        /// </summary>
        public string Size { get; set; }

        /// <summary>
        /// Gets or sets the flag if backup is compressed
        /// </summary>
        public bool Compressed { get; set; }

        /// <summary>
        /// Gets or sets the flag if backup is encrypted
        /// </summary>
        public bool Encrypted { get; set; }

        /// <summary>
        /// Gets or sets the flag if backup is checked for errors
        /// </summary>
        public bool Checker { get; set; }
        #endregion Auto Properties
    }
}
