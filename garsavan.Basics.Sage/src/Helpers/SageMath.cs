using System;

namespace garsavan.Basics.Sage.Helpers
{
    public static class SageMath
    {
        /// <summary>
        ///     Die Sage Rundungsfunktion
        /// </summary>
        /// <param name="value">Der zu rundende Wert</param>
        /// <param name="rundung">Die Einheit auf die in Sage gerundet wird: Rundung auf Preisformat e.g. 0,01 EUR => rundung = 0,01</param>
        /// <returns></returns>
        public static decimal RoundToUnit(decimal value, decimal rundung)
        {
            // Rounds half away from zero. For example, value 2.345 with rundung 0.01 gives 234.5 +
            // 0.5 = 235, so the result is 2.35, and -2.345 gives -2.35. A zero rundung throws
            // DivideByZeroException.
            return
                Math.Sign(value) *
                Fix((Math.Abs(value)) / rundung + 0.5M ) *
                rundung;
        }

        // Sage rundet alle hälften auf (0,005 -> 0,01).
        // Betrag runden, da aus VB portiert
        public static double RoundToUnit(double value, double unit)
        {
            // The added 0.0000001 covers binary error in doubles. For example, 1.005 / 0.01
            // evaluates just under 100.5, and the extra bit still lifts it to 101.
            return Math.Sign(value) * Math.Floor(Math.Abs(value) / unit + 0.5000001) * unit;
        }
        /// <summary>
        /// Truncates toward zero, e.g. -2.7 gives -2.
        /// </summary>
        public static decimal Fix(decimal value)
        {
            return Math.Sign(value) * Math.Floor(Math.Abs(value));
        }

        public static double Round(double value, int decimals)
        {
            // decimals = 2 gives a unit of 0.01. Negative decimals round to tens, hundreds and so
            // on.
            return RoundToUnit(value, 1 / Math.Pow(10, decimals));
        }

        public static decimal Round(decimal value, int decimals)
        {
            // Math.Pow works in double before the conversion to decimal; very large decimals
            // overflow the conversion.
            return RoundToUnit(value, 1M / Convert.ToDecimal(Math.Pow(10, decimals)));
        }

        public static decimal Max(decimal c1, decimal c2)
        {
            return Math.Max(c1, c2);
        }

        public static decimal Min(decimal c1, decimal c2)
        {
            return Math.Min(c1, c2);
        }
    }
}
