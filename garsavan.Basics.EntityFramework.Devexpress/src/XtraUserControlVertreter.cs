using System.Linq;
using garsavan.Basics.EntityFramework.Devexpress.Data;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    /// <summary>
    /// Search over iskVwCustomSuchklasseVertreter: the rows of the Mandant, sorted by Matchcode.
    /// </summary>
    public class XtraUserControlVertreter : XtraUserControlSuchview<iskVwCustomSuchklasseVertreter>
    {
        public XtraUserControlVertreter()
            : base((db, mandantId) => db.iskVwCustomSuchklasseVertreter.Where(x => x.Mandant == mandantId), "Matchcode ASC", "Matchcode",
                   "Matchcode", "Vertreternummer", "Aufnahme", "Aktiv")
        {
        }
    }
}
