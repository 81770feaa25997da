/*
 * Declares the position types that the document calculation helpers use, numbered from 0 to 7.
 */
namespace garsavan.Basics.Sage.Helpers.BelegCalculate
{
    public enum PositionstypCalculate
    {
        Titel = 0,
        Artikel = 1,
        Zwischensumme = 2,
        Texte = 3,
        Alternativ = 4,
        AnzahlungFuerLeistung = 5,
        AnzahlungOhneLeistung = 6,
        Optional = 7
    }
}
