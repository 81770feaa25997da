using System.Linq;
using garsavan.Basics.EntityFramework.Devexpress.Data;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    /// <summary>
    /// Search over iskVwCustomSuchklasseAdresse: the rows of the Mandant, sorted by Matchcode.
    /// </summary>
    public class XtraUserControlAdresse : XtraUserControlSuchview<iskVwCustomSuchklasseAdresse>
    {
        public XtraUserControlAdresse()
            : base((db, mandantId) => db.iskVwCustomSuchklasseAdresse.Where(x => x.Mandant == mandantId), "Matchcode ASC", "Matchcode",
                   "Matchcode", "Adresse", "Name1", "Name2", "Aktiv", "Land", "PLZ", "Ort", "Strasse", "Adresszusatz")
        {
        }
    }
}
