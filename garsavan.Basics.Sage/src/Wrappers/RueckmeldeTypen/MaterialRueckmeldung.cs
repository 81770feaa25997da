/*
 * Material feedback with no fields of its own. It accepts any BaseSettings, so its type is
 * whatever the settings carry.
 */
using garsavan.Basics.Sage.Wrappers.RueckmeldeTypSettings;
using Sagede.OfficeLine.Engine;

namespace garsavan.Basics.Sage.Wrappers.RueckmeldeTypen
{
    public class MaterialRueckmeldung : BaseRueckmeldung
    {
        public MaterialRueckmeldung(Mandant mandant, BaseSettings settings) : base(mandant, settings)
        {
        }
    }
}
