/*
 * Settings for a cost feedback, typed Kosten, that add only the supplier account LieferantKonto to
 * the base values.
 */
namespace garsavan.Basics.Sage.Wrappers.RueckmeldeTypSettings
{
    public class KostenSettings : BaseSettings
    {
        public string LieferantKonto { get; set; }
        public KostenSettings(int beleghandle, int belegpositionshandle)
            : base(beleghandle, belegpositionshandle, PPS.RueckmeldeTyp.Kosten)
        { }
    }


}
