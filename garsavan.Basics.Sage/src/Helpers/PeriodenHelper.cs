/*
 * Maps dates to a Mandant's accounting periods through its period manager, and to DIN 1355
 * calendar weeks.
 */
using System;

using static Sagede.Core.Tools.ConversionHelper;
using static Sagede.Core.Tools.CalendarWeekDIN1355;
using Sagede.OfficeLine.Engine;

namespace garsavan.Basics.Sage.Helpers
{
   public static class PeriodenHelper {

        /// <summary>
        /// A missing date (default DateTime) means today. The result is the period's Value, whereas
        /// the other methods return the period's Jahr cast to short.
        /// </summary>
        public static int Date2Periode(Mandant mandant, DateTime datum = default(DateTime)) {
            if (datum == default(DateTime)) datum = DateTime.Today;
            var periode = mandant.PeriodenManager.Perioden.Date2Periode(datum);
            return periode.Value;
        }

        internal static short GetDateTimePeriode(Mandant mandant) {


            return (short)mandant.PeriodenManager.Perioden.Date2Periode(DateTime.Today).Jahr;


        }

        internal static short GetDateTimePeriode(Mandant mandant, DateTime dt) {


            return (short)mandant.PeriodenManager.Perioden.Date2Periode(dt).Jahr;


        }

        /// <summary>
        /// Gives the same result as GetDateTimePeriode(mandant), but is public.
        /// </summary>
        public static short GetCurrentPeriode(Mandant mandant) {
            return (short)mandant.PeriodenManager.Perioden.Date2Periode(DateTime.Today).Jahr;
        }

        /// <summary>
        /// Berechnet die Woche nach DIN
        /// </summary>
        /// <param name="dt">Datum</param>
        /// <returns>eine Jahreszahl 201721</returns>
        internal static int ToWeekDIN1355(DateTime dt) {
            // FromDate comes from the static import of CalendarWeekDIN1355.
            return FromDate(dt).ToInt32;
        }
    }
}
