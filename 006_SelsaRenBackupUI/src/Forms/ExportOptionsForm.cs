using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Edits the export options of the reports (Reports/Models/ExportOptionsViewModel).</summary>
    public class ExportOptionsForm : XtraForm
    {
    }
}
