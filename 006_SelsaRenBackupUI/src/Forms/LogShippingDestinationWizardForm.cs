using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Asks for one log shipping destination.</summary>
    public class LogShippingDestinationWizardForm : XtraForm
    {
        public LogShippingDestinationWizardForm(LogShippingDestination destination)
        {
            Destination = destination;
        }

        public LogShippingDestination Destination { get; private set; }
    }
}
