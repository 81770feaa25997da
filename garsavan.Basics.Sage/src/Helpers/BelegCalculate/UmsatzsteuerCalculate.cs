/*
 * Computes the VAT amount of a gross or net sum for one tax code, with the rate chosen per period
 * and the result cash-rounded in the attached currency. Steuerberechnung selects the formula,
 * GetSteuerberechnung can swap mode 2 for mode 0, and GetSteuersatz picks the rate.
 * WaehrungCalculate must be set before either tax method runs, since every non-zero branch rounds
 * through it.
 */
using System;
using System.Collections.Generic;

namespace garsavan.Basics.Sage.Helpers.BelegCalculate
{
    public class UmsatzsteuerCalculate
    {
        public int AltBuchenVariante { get; set; }

        public bool IsAnzahlungsrechnung { get; set; }

        public short Steuerberechnung { get; set; }

        public short Steuercode { get; set; }

        public decimal Steuersatz { get; set; }

        public WaehrungCalculate WaehrungCalculate { get; set; }

        private readonly List<SteuersatzPeriode> _steuersatzPeriodeList = new List<SteuersatzPeriode>();

        /// <summary>
        /// With calculateEuErwerb set, mode 2 (no tax) is computed as mode 0.
        /// </summary>
        private short GetSteuerberechnung(bool calculateEuErwerb)
        {
            if (calculateEuErwerb && Steuerberechnung == 2)
            {
                return 0;
            }
            return Steuerberechnung;
        }

        public decimal GetSteuerBrutto(decimal brutto, int periode)
        {
            return GetSteuerBrutto(brutto, periode, false);
        }

        /// <summary>
        /// Tax contained in a gross amount, for example 119 at 19 percent: mode 0 gives 119 - 100 =
        /// 19, mode 1 gives 22.61, and mode 3 gives half of mode 0 (9.5). Codes outside 0 to 3
        /// throw.
        /// </summary>
        public decimal GetSteuerBrutto(decimal brutto, int periode, bool calculateEuErwerb)
        {
            decimal steuersatz = GetSteuersatz(periode);
            switch (GetSteuerberechnung(calculateEuErwerb))
            {
                case 0:
                    return WaehrungCalculate.RoundCash(brutto - brutto * 100M / (steuersatz + 100M));
                case 1:
                    return WaehrungCalculate.RoundCash(brutto * steuersatz / 100M);
                case 2:
                    return 0M;
                case 3:
                    return WaehrungCalculate.RoundCash((brutto - brutto * 100M / (steuersatz + 100M)) / 2M);
                default:
                    throw new Exception("GetSteuerBrutto Invalid");
            }
        }

        public decimal GetSteuerNetto(decimal netto, int periode)
        {
            return GetSteuerNetto(netto, periode, false);
        }

        /// <summary>
        /// Tax on a net amount, for example 100 at 19 percent: mode 0 gives 19, mode 1 grosses up
        /// to 19 / 0.81 (about 23.46), and mode 3 gives 9.5.
        /// </summary>
        public decimal GetSteuerNetto(decimal netto, int periode, bool calculateEuErwerb)
        {
            decimal steuersatz = GetSteuersatz(periode);
            switch (GetSteuerberechnung(calculateEuErwerb))
            {
                case 0:
                    return WaehrungCalculate.RoundCash(netto * steuersatz / 100M);
                case 1:
                    return WaehrungCalculate.RoundCash(netto * steuersatz / 100M / (1M - steuersatz / 100M));
                case 2:
                    return 0M;
                case 3:
                    return WaehrungCalculate.RoundCash(netto * steuersatz / 100M / 2M);
                default:
                    throw new Exception("GetSteuerNetto Invalid");
            }
        }

        /// <summary>
        /// Returns the first list entry whose GueltigAbPeriode is 0 or not after periode, so the
        /// list order decides. An entry with -1 throws, and an empty list or no match falls back to
        /// Steuersatz.
        /// </summary>
        public decimal GetSteuersatz(int periode)
        {
            foreach (var steuersatzPeriode in _steuersatzPeriodeList)
            {
                if (steuersatzPeriode.GueltigAbPeriode == -1)
                {
                    throw new Exception("SteuersatzPeriode GueltigAbPeriode == -1");
                }
                if (steuersatzPeriode.GueltigAbPeriode == 0 || periode >= steuersatzPeriode.GueltigAbPeriode)
                {
                    return steuersatzPeriode.Steuersatz;
                }
            }
            return Steuersatz;
        }

        private class SteuersatzPeriode
        {
            internal readonly int GueltigAbPeriode;

            internal readonly short Steuercode;

            internal readonly decimal Steuersatz;

            public SteuersatzPeriode(int gueltigAbPeriode, short steuercode, decimal steuersatz)
            {
                GueltigAbPeriode = gueltigAbPeriode;
                Steuercode = steuercode;
                Steuersatz = steuersatz;
            }
        }
    }
}
