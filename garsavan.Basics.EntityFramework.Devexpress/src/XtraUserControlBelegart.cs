using System.Linq;
using garsavan.Basics.EntityFramework.Devexpress.Data;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    /// <summary>
    /// Search over iskVwCustomSuchklasseBelegart (no Mandant): the document types of one area,
    /// sales (true) or purchasing (false), or of both (null), sorted by Kennzeichen.
    /// </summary>
    public class XtraUserControlBelegart : XtraUserControlSuchview<iskVwCustomSuchklasseBelegart>
    {
        public XtraUserControlBelegart(bool? verkauf)
            : base((db, mandantId) => Bereich(db, verkauf), "Kennzeichen ASC", "Belegart",
                   "Kennzeichen", "Belegart", "Bereich", "Bestelltwirkung", "Geliefertwirkung", "Berechnetwirkung", "Nummernkreis")
        {
        }

        private static IQueryable<iskVwCustomSuchklasseBelegart> Bereich(garsavanEntities db, bool? verkauf)
        {
            if (verkauf == null) return db.iskVwCustomSuchklasseBelegart;
            var bereich = verkauf.Value ? "Verkauf" : "Einkauf";
            return db.iskVwCustomSuchklasseBelegart.Where(x => x.Bereich == bereich);
        }
    }
}
