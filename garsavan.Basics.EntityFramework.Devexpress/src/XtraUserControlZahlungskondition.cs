using System.Linq;
using garsavan.Basics.EntityFramework.Devexpress.Data;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    /// <summary>
    /// Search over iskVwCustomSuchklasseZahlungskondition: all rows (the view has no Mandant), sorted by Zahlungskondition.
    /// </summary>
    public class XtraUserControlZahlungskondition : XtraUserControlSuchview<iskVwCustomSuchklasseZahlungskondition>
    {
        public XtraUserControlZahlungskondition()
            : base((db, mandantId) => db.iskVwCustomSuchklasseZahlungskondition, "Zahlungskondition ASC", "Bezeichnung",
                   "Zahlungskondition", "Bezeichnung", "Inkassoart", "Nettobedingung", "Skontobedingung1", "Skontoprozent1", "Skontobedingung2", "Skontoprozent2")
        {
        }
    }
}
