using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;

namespace garsavan.Basics.Sage.Wrappers.PPS
{
    public class RueckmeldeEngine
    {
        /// <summary>
        /// Backed by short so the values match the stored numeric codes. -1 means automatic removal
        /// with the work step.
        /// </summary>
        public enum MaterialEntnahmeArten : short
        {
            /// <summary>
            /// Automatisch beim Arbeitsgang
            /// </summary>
            AutomatischMitArbeitsgang = -1,
            /// <summary>
            /// Manuell bei der Gesamt und Fertigmeldung
            /// </summary>
            ManuellOrderGesamtfertigmeldung = 0,
            KeinEintrag = ManuellOrderGesamtfertigmeldung,
        }

        /// <summary>
        /// Values start at 1 and give the point at which the material receipt is booked.
        /// </summary>
        public enum MaterialZugangArten : short
        {
            /// <summary>
            /// Bei einer Rückmeldung auf dem letzten Arbeitsgangsplatz
            /// </summary>
            BeiRueckmeldungAufLetzenArbeitsgang = 1,
            /// <summary>
            /// Bei einer Gesamtrückmeldung
            /// </summary>
            BeiGesamtRueckmeldung = 2,
            /// <summary>
            /// Bei Abschluss des Auftrages
            /// </summary>
            BeiFertigmeldung = 3
        }

        /// <summary>
        /// Batch status: 0 new, 1 change, 2 delete.
        /// </summary>
        public enum StatusBatchEnum : short
        { /// <summary>
          /// Neuanlage
          /// </summary>
          Neuanlage = 0,
            /// <summary>
            /// ändern
            /// </summary>
            Aendern = 1,
            /// <summary>
            /// löschen
            /// </summary>
            Loeschen = 2
        }
    }
}
