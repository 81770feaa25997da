using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Builds a backup file name or text from variables.</summary>
    public class BackupFilenameGenerator : XtraForm
    {
        public BackupFilenameGenerator(GeneratorMode mode, SqlInstanceAddress instanceAddress, string text, object extra = null)
        {
            Mode = mode;
            InstanceAddress = instanceAddress;
            Filename = text;
        }

        public GeneratorMode Mode { get; }

        public SqlInstanceAddress InstanceAddress { get; }

        public string Filename { get; private set; }

        /// <summary>1 while the wizard shows the dialog for the default name.</summary>
        public int ChooseDef { get; set; }
    }
}
