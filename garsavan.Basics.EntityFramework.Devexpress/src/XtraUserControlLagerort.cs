using System.Linq;
using garsavan.Basics.EntityFramework.Devexpress.Data;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    /// <summary>
    /// Search over iskVwCustomSuchklasseLagerort: the rows of the Mandant, sorted by Lagerkennung.
    /// </summary>
    public class XtraUserControlLagerort : XtraUserControlSuchview<iskVwCustomSuchklasseLagerort>
    {
        public XtraUserControlLagerort()
            : base((db, mandantId) => db.iskVwCustomSuchklasseLagerort.Where(x => x.Mandant == mandantId), "Lagerkennung ASC", "Bezeichnung",
                   "Lagerkennung", "Bezeichnung", "Aktiv", "Sperrlager", "Dispolager", "Fremdlager", "Bestand")
        {
        }
    }
}
