using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Saves a command line of the command-line program as a batch file.</summary>
    public class SaveAsBatchForm : XtraForm
    {
        public SaveAsBatchForm(string executable, string command, string folder)
        {
            Executable = executable;
            Command = command;
            Folder = folder;
        }

        public string Executable { get; }

        public string Command { get; }

        public string Folder { get; }
    }
}
