/*
 * Lists the current Mandant's storage places in the shared search grid, sorted by Kurzbezeichnung.
 */
using System.Linq;
using garsavan.Basics.EntityFramework.Devexpress.Data;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    /// <summary>
    /// Search over iskVwCustomSuchklasseLagerplatz: the rows of the Mandant, sorted by Kurzbezeichnung.
    /// </summary>
    public class XtraUserControlLagerplatz : XtraUserControlSuchview<iskVwCustomSuchklasseLagerplatz>
    {
        /// <summary>
        /// Kurzbezeichnung is sort field and caret column, but it is shown second, after
        /// Lagerkennung.
        /// </summary>
        public XtraUserControlLagerplatz()
            : base((db, mandantId) => db.iskVwCustomSuchklasseLagerplatz.Where(x => x.Mandant == mandantId), "Kurzbezeichnung ASC", "Kurzbezeichnung",
                   "Lagerkennung", "Kurzbezeichnung", "Platzbezeichnung", "PlatzID", "Aktiv", "Sperrlager", "Dispolager", "Fremdlager", "Platzbestand")
        {
        }
    }
}
