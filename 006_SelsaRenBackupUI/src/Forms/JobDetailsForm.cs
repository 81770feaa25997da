using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Shows a job's properties.</summary>
    public class JobDetailsForm : XtraForm
    {
        public JobDetailsForm(List<Property> properties)
        {
            JobProperties = properties;
        }

        public List<Property> JobProperties { get; }
    }
}
