using System.Linq;
using garsavan.Basics.EntityFramework.Devexpress.Data;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    /// <summary>
    /// Search over iskVwCustomSuchklasseKostentraeger: the rows of the Mandant, sorted by KstStelle.
    /// </summary>
    public class XtraUserControlKostentraeger : XtraUserControlSuchview<iskVwCustomSuchklasseKostentraeger>
    {
        public XtraUserControlKostentraeger()
            : base((db, mandantId) => db.iskVwCustomSuchklasseKostentraeger.Where(x => x.Mandant == mandantId), "KstStelle ASC", "Bezeichnung",
                   "KstStelle", "Bezeichnung", "Aktiv", "HauptKstTraeger", "VerdichtungAuf")
        {
        }
    }
}
