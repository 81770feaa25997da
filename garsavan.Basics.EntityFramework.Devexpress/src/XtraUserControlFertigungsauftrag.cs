/*
 * Lists the current Mandant's production orders in the shared search grid, highest FA_Nummer
 * first.
 */
using System.Linq;
using garsavan.Basics.EntityFramework.Devexpress.Data;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    /// <summary>
    /// Search over iskVwCustomSuchklasseFertigungsauftrag: the rows of the Mandant, sorted by FA_Nummer.
    /// </summary>
    public class XtraUserControlFertigungsauftrag : XtraUserControlSuchview<iskVwCustomSuchklasseFertigungsauftrag>
    {
        /// <summary>
        /// The DESC suffix makes the base sort descending; FA_Nummer leads the columns while the
        /// caret starts in Matchcode, the third visible column.
        /// </summary>
        public XtraUserControlFertigungsauftrag()
            : base((db, mandantId) => db.iskVwCustomSuchklasseFertigungsauftrag.Where(x => x.Mandant == mandantId), "FA_Nummer DESC", "Matchcode",
                   "FA_Nummer", "Artikelnummer", "Matchcode", "Belegjahr", "Aktiv", "Eingelastet", "Begonnen", "Beendet", "Sollstarttermin", "Iststarttermin", "Sollendtermin", "Fertigungmenge", "Istmenge", "Sollmenge")
        {
        }
    }
}
