using System.Xml.Serialization;
using Sagede.OfficeLine.Data;
using garsavan.Basics.Sage.Install;
using garsavan.Basics.Sage.Install.Dcm;
using Sagede.OfficeLine.Data.Devices.Main;

namespace garsavan.Basis.Tools
{
    using garsavan.Logging;

    public class CustomAppInstaller : AppInstallerBase
    {

        public override void Init()
        {
			// Dcm:
			Log.Verbose ("Init Registering DCM AfterOpenMandant onto garsavan.Basis.Tools.DcmCallback");
			// Registers DcmCallback for AfterOpenMandant. The class name and the assembly
			// "garsavan.Basis.Tools" must match the actual type, or the callback is never found.
			Dcm.Add (new AppDcmEntry
				(
					"AfterOpenMandant",
					"iskAfterOpenMandant",
					"garsavan.Basis.Tools.DcmCallback",
					10,
					"Lizenzcheck-Init und Installeraufruf",
					2,
					"garsavan.Basis.Tools",
					false
				)
			);
		}
    }
    
}
