/*
 * Cost feedback. After the base constructor copies the shared values, the constructor adds the
 * supplier account from KostenSettings.
 */
using garsavan.Basics.Sage.Wrappers.RueckmeldeTypSettings;
using Sagede.OfficeLine.Engine;

namespace garsavan.Basics.Sage.Wrappers.RueckmeldeTypen
{
    public class KostenRueckmeldung : BaseRueckmeldung
    {
        public KostenRueckmeldung(Mandant mandant, KostenSettings settings) : base(mandant, settings)
        {
            this.ParseSettings(settings);
        }

        private void ParseSettings(KostenSettings settings)
        {
            LieferantKonto = settings.LieferantKonto;
        }
    }
}
