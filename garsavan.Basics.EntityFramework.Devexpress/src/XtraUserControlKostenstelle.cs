using System.Linq;
using garsavan.Basics.EntityFramework.Devexpress.Data;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    /// <summary>
    /// Search over iskVwCustomSuchklasseKostenstelle: the rows of the Mandant, sorted by KstStelle.
    /// </summary>
    public class XtraUserControlKostenstelle : XtraUserControlSuchview<iskVwCustomSuchklasseKostenstelle>
    {
        public XtraUserControlKostenstelle()
            : base((db, mandantId) => db.iskVwCustomSuchklasseKostenstelle.Where(x => x.Mandant == mandantId), "KstStelle ASC", "Bezeichnung",
                   "KstStelle", "Bezeichnung", "Aktiv", "HauptKstTraeger", "VerdichtungAuf")
        {
        }
    }
}
