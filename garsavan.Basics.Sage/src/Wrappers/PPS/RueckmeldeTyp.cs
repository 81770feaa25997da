/*
 * Declares report-back types with explicit values from 1 to 8, so none equals 0.
 */
namespace garsavan.Basics.Sage.Wrappers.PPS
{
    public enum RueckmeldeTyp
    {
        Arbeitsplatz = 1,
        Material = 2,
        Kosten = 3,
        Fremdfertigung = 4,
        Stillstand = 5,
        Fertigmeldung = 6,
        Verschnitt = 7,
        Werkzeug = 8
    }
}
