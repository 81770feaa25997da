/*
 * Runs after a client database is opened, as registered by CustomAppInstaller. It first
 * initialises license checking with a cloned SQL connection and the client's serial number, then
 * runs the Installer for that client. Entry returns true on every path, so no failure here stops
 * the client from opening. Errors are logged and written to the application error log instead.
 */
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Shared;
using Sagede.OfficeLine.Shared.Customizing;
using System;
using garsavan.Basics.Core.Helpers;
using garsavan.Basics.Sage.Install;
using garsavan.Logging;
using Sagede.OfficeLine.Data.Devices.Main;
using Sagede.OfficeLine.Engine.MandantStructure;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data.Common;

namespace garsavan.Basis.Tools
{
    using garsavan.Logging;

    public class DcmCallback : IDcmCallback
    {
        public bool Entry(IDcmContext context)
        {
            try
            {
                DcmDefinitionManager.DcmListId listId = context.ListId;
                // Other lists are ignored but still answered with true.
                if (listId != DcmDefinitionManager.DcmListId.AfterOpenMandant)
                    return true;
                Log.Verbose("Entry DCM Callback AfterOpenMandant");
                Mandant mandant = ((DCMContextAfterOpenMandant)context).Mandant;
                if (mandant == null)
                {
                    return true;
                }

                try
                {
                    Log.Verbose("Entry Calling LicenseCheck.Init mit der mandant.License.SerialNumber");
                    Log.Verbose(mandant.License.SerialNumber.ToString());
                    garsavan.Basics.Core.License.LicenseCheck.Init(
                        ((GenericDevice)mandant.MainDevice).ConnectionAdoNet.CloneRealConnection() as SqlConnection, 
                        mandant.License.SerialNumber.ToString(),
                        9,
                        0);
                }
                catch (Exception e)
                {
                    Log.Error("Entry LicenseCheck.Init try catch block threw an Exception", e);
                    // Rethrowing sends the error to the outer catch, which skips the installer
                    // run. The Installer therefore starts only after license initialisation has
                    // succeeded.
                    throw new Exception("Fehler beim Initialisieren der Lizenzprüfung.", e);
                }

                Log.Verbose("Entry Calling Installer.Execute(mandant)");

                var inst = new Installer();
                inst.Execute(mandant);
            }
            catch (Exception e)
            {
                Log.Error("Entry Exception", e);
                LogHelper.WriteAppError(e);
            }
            return true;
        }
    }
}
