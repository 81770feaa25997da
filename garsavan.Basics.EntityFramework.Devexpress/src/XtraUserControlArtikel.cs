/*
 * Lists the current Mandant's articles in the shared search grid, with the caret starting in the
 * Matchcode filter cell.
 */
using System.Linq;
using garsavan.Basics.EntityFramework.Devexpress.Data;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    /// <summary>
    /// Search over iskVwCustomSuchklasseArtikel: the rows of the Mandant, sorted by Matchcode.
    /// </summary>
    public class XtraUserControlArtikel : XtraUserControlSuchview<iskVwCustomSuchklasseArtikel>
    {
        /// <summary>
        /// Matchcode is sort field, caret column and first visible column; the base looks up the
        /// sort and caret fields among these columns.
        /// </summary>
        public XtraUserControlArtikel()
            : base((db, mandantId) => db.iskVwCustomSuchklasseArtikel.Where(x => x.Mandant == mandantId), "Matchcode ASC", "Matchcode",
                   "Matchcode", "Artikelnummer", "Bezeichnung1", "Bezeichnung2", "BME", "Aktiv", "ArtikelgruppeNr", "ArtikgelgruppeBezeichnung", "Lagerbestand", "Lagereinheit")
        {
        }
    }
}
