/*
 * Settings for a standstill feedback, typed Stillstand, that carry workplace, employee and
 * standstill numbers besides the base values.
 */
namespace garsavan.Basics.Sage.Wrappers.RueckmeldeTypSettings
{
    public class StillStandSettings : BaseSettings
    {
        public string Stillstandnummer { get; set; }
        public string ArbeitsplatzNummer { get; set; }
        public string MitarbeiterNummer { get; set; }

        public bool LohnKostenArbeitsplatzGet { get; set; }
        public bool IstRuesten { get; set; }

        /// <summary>
        /// LohnKostenArbeitsplatzGet is always switched on here, and IstRuesten defaults to false.
        /// Positive quantities set on these settings are later cleared to zero by BaseRueckmeldung.
        /// </summary>
        public StillStandSettings(int beleghandle, int belegpositionshandle, string arbeitsplatznummer, string mitarbeiternummer, string stillstandnummer, bool istRuesten = false)
            : base(beleghandle, belegpositionshandle, PPS.RueckmeldeTyp.Stillstand)
        {
            this.LohnKostenArbeitsplatzGet = true;
            this.ArbeitsplatzNummer = arbeitsplatznummer;
            this.MitarbeiterNummer = mitarbeiternummer;
            this.Stillstandnummer = stillstandnummer;
            this.IstRuesten = istRuesten;
        }
    }
}
