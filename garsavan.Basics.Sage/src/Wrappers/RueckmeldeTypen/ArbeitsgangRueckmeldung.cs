/*
 * Feedback for a work step, built from ArbeitsplatzSettings.
 */
using garsavan.Basics.Sage.Wrappers.RueckmeldeTypSettings;
using Sagede.OfficeLine.Engine;

namespace garsavan.Basics.Sage.Wrappers.RueckmeldeTypen
{
    public class ArbeitsgangRueckmeldung : BaseRueckmeldung
    {
        /// <summary>
        /// The base constructor runs first and copies the shared values, so this constructor only
        /// adds the workplace, employee, wage-cost flag and setup flag afterwards.
        /// </summary>
        public ArbeitsgangRueckmeldung(Mandant mandant, ArbeitsplatzSettings settings) : base(mandant, settings)
        {
            this.ParseSettings(settings);

        }
        private void ParseSettings(ArbeitsplatzSettings settings)
        {
            this.Arbeitsplatznummer = settings.ArbeitsplatzNummer;
            this.LohnKostenArbeitsplatzGet = settings.LohnKostenArbeitsplatzGet;
            this.Mitarbeiternummer = settings.MitarbeiterNummer;
            this.IstRuesten = settings.IstRuesten;
        }
    }
}
