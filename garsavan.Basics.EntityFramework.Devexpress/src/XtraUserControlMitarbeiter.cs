using System.Linq;
using garsavan.Basics.EntityFramework.Devexpress.Data;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    /// <summary>
    /// Search over iskVwCustomSuchklasseMitarbeiter: the rows of the Mandant, sorted by Matchcode.
    /// </summary>
    public class XtraUserControlMitarbeiter : XtraUserControlSuchview<iskVwCustomSuchklasseMitarbeiter>
    {
        public XtraUserControlMitarbeiter()
            : base((db, mandantId) => db.iskVwCustomSuchklasseMitarbeiter.Where(x => x.Mandant == mandantId), "Matchcode ASC", "Matchcode",
                   "Matchcode", "Mitarbeiternummer", "Vorname", "Nachname", "Benutzername", "Aktiv")
        {
        }
    }
}
