/*
 * Declares how position types take effect in calculations, with a gap between values 4 and 11.
 */
namespace garsavan.Basics.Sage.Helpers.BelegCalculate
{
    public enum PositionstypWirkungCalculate
    {
        ArtikelNormal = 0,
        ArtikelAnzahlung = 1,
        ArtikelAlle = 2,
        MitBetrag = 3,
        ArtikelMitWirkungBelegsumme = 4,

        Titel = 11,
        Texte = 12,
        Zwischensumme = 13
    }
}
