using System;

namespace garsavan.Basics.Sage.Wrappers.RueckmeldeTypSettings
{
    public class BaseSettings
    {
        public DateTime DatumZeitStart { get; set; }
        public DateTime DatumZeitEnde { get; set; }
        public bool IstVerusacherManuell { get; set; }
        public string Zusatztext { get; set; }
        public short MandantenJahr { get; set; }
        public decimal Menge { get; set; }
        public decimal MengeGut { get; set; }
        public string Referenz { get; set; }
        public int BelegHandle { get; set; }
        public int BelegPositionsHandle { get; set; }
        internal PPS.RueckmeldeTyp RueckmeldeTyp { get; set; }

        /// <summary>
        /// Wenn ein Einzelpreis hier explizit angegeben wird muss der gesetzten Zeitspanne auch entsprechen
        /// </summary>
        public decimal Einzelpreis { get; set; }

        /// <summary>
        /// Faktor der sich multiplezierend auf die Zeitangaben auswirken soll
        /// </summary>
        public decimal ArbeitsplatzAnteilFaktor { get; set; } = 1;

        /// <summary>
        /// MandantenJahr 0 means the year of today's period, and Einzelpreis 0 means no manual
        /// price.
        /// </summary>
        public BaseSettings(int beleghandle, int belegpositionshandle, PPS.RueckmeldeTyp ruckmeldetyp)
        {
            this.RueckmeldeTyp = ruckmeldetyp;
            this.BelegHandle = beleghandle;
            this.BelegPositionsHandle = belegpositionshandle;
            this.RueckmeldeTyp = RueckmeldeTyp;

        }
    }
}
