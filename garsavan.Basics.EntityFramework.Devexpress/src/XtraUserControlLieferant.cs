/*
 * Lists the current Mandant's suppliers in the shared search grid, sorted by Matchcode.
 */
using System.Linq;
using garsavan.Basics.EntityFramework.Devexpress.Data;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    /// <summary>
    /// Search over iskVwCustomSuchklasseLieferant: the rows of the Mandant, sorted by Matchcode.
    /// </summary>
    public class XtraUserControlLieferant : XtraUserControlSuchview<iskVwCustomSuchklasseLieferant>
    {
        /// <summary>
        /// Matchcode serves as sort field, caret column and first visible column.
        /// </summary>
        public XtraUserControlLieferant()
            : base((db, mandantId) => db.iskVwCustomSuchklasseLieferant.Where(x => x.Mandant == mandantId), "Matchcode ASC", "Matchcode",
                   "Matchcode", "Lieferantennummer", "Name1", "Name2", "Aktiv", "EULand", "Referenznummer", "Land", "PLZ", "Ort", "Strasse", "Adresszusatz")
        {
        }
    }
}
