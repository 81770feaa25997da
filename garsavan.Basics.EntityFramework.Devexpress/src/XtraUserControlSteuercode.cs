using System.Linq;
using garsavan.Basics.EntityFramework.Devexpress.Data;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    /// <summary>
    /// Search over iskVwCustomSuchklasseSteuercode: all rows (the view has no Mandant), sorted by Steuercode.
    /// </summary>
    public class XtraUserControlSteuercode : XtraUserControlSuchview<iskVwCustomSuchklasseSteuercode>
    {
        public XtraUserControlSteuercode()
            : base((db, mandantId) => db.iskVwCustomSuchklasseSteuercode, "Steuercode ASC", "Bezeichnung",
                   "Steuercode", "Bezeichnung", "Land", "Steuersatz", "Lieferschwelle", "GueltigAb")
        {
        }
    }
}
