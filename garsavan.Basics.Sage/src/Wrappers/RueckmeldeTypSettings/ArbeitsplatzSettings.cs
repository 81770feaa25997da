/*
 * Settings for a workplace feedback. The constructor fixes the type to Arbeitsplatz, stores the
 * workplace and employee numbers, and turns LohnKostenArbeitsplatzGet on.
 */
namespace garsavan.Basics.Sage.Wrappers.RueckmeldeTypSettings
{
    public class ArbeitsplatzSettings : BaseSettings
    {
        public string ArbeitsplatzNummer { get; set; }
        public string MitarbeiterNummer { get; set; }

        public bool LohnKostenArbeitsplatzGet { get; set; }
        public bool IstRuesten { get; set; }

        /// <summary>
        /// IstRuesten defaults to false when it is omitted. All other BaseSettings values keep
        /// their defaults until they are set afterwards.
        /// </summary>
        public ArbeitsplatzSettings(int beleghandle, int belegpositionshandle, string arbeitsplatznummer, string mitarbeiternummer, bool istRuesten = false)
        : base(beleghandle, belegpositionshandle, PPS.RueckmeldeTyp.Arbeitsplatz)
        {
            this.LohnKostenArbeitsplatzGet = true;
            this.ArbeitsplatzNummer = arbeitsplatznummer;
            this.MitarbeiterNummer = mitarbeiternummer;
            this.IstRuesten = istRuesten;
        }
    }
}
