/*
 * Standstill feedback that copies the workplace, employee, wage-cost, setup and standstill values
 * after the base constructor has applied the shared ones.
 */
using garsavan.Basics.Sage.Wrappers.PPS;
using garsavan.Basics.Sage.Wrappers.RueckmeldeTypSettings;
using Sagede.OfficeLine.Engine;

namespace garsavan.Basics.Sage.Wrappers.RueckmeldeTypen
{
    public class StillStandRueckmeldung : BaseRueckmeldung
    {
        public StillStandRueckmeldung(Mandant mandant, StillStandSettings settings) : base(mandant, settings)
        {
            // The base constructor has already taken the type from the settings, which
            // StillStandSettings fixes to Stillstand, so the quantity clearing there has already
            // run.
            this.RueckmeldungTyp = RueckmeldeTyp.Stillstand;
            this.ParseSettings(settings);
        }

        private void ParseSettings(StillStandSettings settings)
        {
            this.Arbeitsplatznummer = settings.ArbeitsplatzNummer;
            this.LohnKostenArbeitsplatzGet = settings.LohnKostenArbeitsplatzGet;
            this.Mitarbeiternummer = settings.MitarbeiterNummer;
            this.IstRuesten = settings.IstRuesten;
            this.StillstandNummer = settings.Stillstandnummer;

        }
    }
}
