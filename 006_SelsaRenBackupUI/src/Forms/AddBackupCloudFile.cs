using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Asks for a backup file in cloud storage.</summary>
    public class AddBackupCloudFile : XtraForm
    {
        public enum CloudType
        {
            Amazon
        }

        public AddBackupCloudFile(Amazon.Runtime.BasicAWSCredentials credentials, CloudType cloudType)
        {
            Credentials = credentials;
            Cloud = cloudType;
        }

        public Amazon.Runtime.BasicAWSCredentials Credentials { get; }

        public CloudType Cloud { get; }

        public string SelectedLocation { get; set; }
    }
}
