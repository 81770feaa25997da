/*
 * Holds a currency's code, decimal places, cash rounding unit and conversion factor, and answers
 * whether it is EUR, EUR-compatible or foreign relative to the own currency. Round and RoundCash
 * apply the two rounding settings through SageMath.
 */
namespace garsavan.Basics.Sage.Helpers.BelegCalculate
{
    public class WaehrungCalculate
    {
        public const string WaehrungskennzeichenEur = "EUR";
        private int _beitritt;
        private WaehrungCalculate _waehrungCalculateEur;

        public bool IsEUR
        {
            get
            {
                return SageHelper.EqualsIgnCase(Wkz, WaehrungskennzeichenEur);
            }
        }

        public int Nachkommastellen { get; set; }

        public decimal Rundung { get; set; }

        public double Umrechnung { get; set; }

        /// <summary>
        /// Falls back to this instance when no separate EUR currency is held, which makes
        /// IsFremdwaehrung false.
        /// </summary>
        public WaehrungCalculate WaehrungCalculateEur
        {
            get
            {
                if (_waehrungCalculateEur == null)
                {
                    return this;
                }
                return _waehrungCalculateEur;
            }
        }

        public string Wkz { get; set; }

        /// <summary>
        /// Converts to EUR by dividing by Umrechnung, for example 200 at factor 2 gives 100. A zero
        /// factor returns 0, and a currency that is not compatible throws.
        /// </summary>
        internal double CalculateEUR(int periode, double betrag)
        {
            if (IsEUR)
            {
                return betrag;
            }
            if (!IsEURCompatible(periode))
            {
                throw new System.Exception("Währung ist nicht Euro-Kompatibel");
            }
            if (Umrechnung == 0.0)
            {
                return 0.0;
            }
            return betrag / Umrechnung;
        }

        private WaehrungCalculate GetEigenwaehrung()
        {
            return WaehrungCalculateEur;
        }

        /// <summary>
        /// Needs a positive _beitritt and either periode on or after it, or periode of zero or
        /// less. EUR itself never counts as compatible.
        /// </summary>
        public bool IsEURCompatible(int periode)
        {
            return (_beitritt <= periode || periode <= 0) && _beitritt > 0 && !IsEUR;
        }

        public bool IsEUROrCompatible(int periode)
        {
            return IsEUR || IsEURCompatible(periode);
        }

        public bool IsFloatingFremdwaehrung(int periode)
        {
            if (GetEigenwaehrung().IsEUROrCompatible(periode))
            {
                return IsFremdwaehrung(periode) && !IsEUROrCompatible(periode);
            }
            return IsFremdwaehrung(periode);
        }

        /// <summary>
        /// Decided by comparing the codes alone, without regard to case.
        /// </summary>
        public bool IsFremdwaehrung(int periodeOderJahr)
        {
            return !SageHelper.EqualsIgnCase(Wkz, GetEigenwaehrung().Wkz);
        }

        public decimal Round(decimal betrag)
        {
            return SageMath.Round(betrag, Nachkommastellen);
        }

        public decimal RoundCash(decimal betrag)
        {
            return SageMath.RoundToUnit(betrag, Rundung);
        }
    }
}
