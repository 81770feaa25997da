/*
 * Holds the price inputs of one document line and turns them into a line total and a discount
 * amount. Calculate copies the Erfassungsart from the owning BelegCalculator. Then, only for the
 * article and down-payment line types grouped by IstPositionstypWirkung, it derives Gesamtpreis
 * and RabattBetrag using the cash rounding of the currency passed in. Preisquotient scales the
 * unit price by the Preiseinheit.
 */
using System;

namespace garsavan.Basics.Sage.Helpers.BelegCalculate
{
    public class BelegpositionCalculate
    {
        public decimal GesamtpreisInternEw;
        /// <summary>
        /// Read by Calculate: when false on a sale line, Rabatt and RabattBetrag are reset to zero,
        /// while purchase lines keep their discount either way.
        /// </summary>
        public bool VkIstRabattfaehig;
        public BelegCalculator Beleg { get; set; }

        public decimal Einzelpreis { get; set; }

        public int EinzelpreisNks { get; set; }

        public ErfassungsartCalculate ErfassungsartCalculate { get; set; }

        public decimal Gesamtpreis { get; set; }

        public decimal GesamtpreisIntern { get; set; }

        public decimal GesamtpreisInternBrutto { get; set; }

        public bool IstSkontierfaehig { get; set; }

        /// <summary>
        /// Defaults to one, so a line whose quantity is never set prices a single unit.
        /// </summary>
        public decimal Menge { get; set; } = 1.0M;

        public PositionstypCalculate PositionstypCalculate { get; set; }

        public int Preiseinheit { get; set; }

        /// <summary>
        /// Divisor for the price: 10 to the power of Preiseinheit minus one. For example,
        /// Preiseinheit 3 gives 100, so the price counts per 100 units, and both 0 and 1 give 1.
        /// The checked cast throws OverflowException once the power exceeds the int range, for
        /// example at Preiseinheit 11.
        /// </summary>
        public int Preisquotient
        {
            get
            {
                int result;
                if (Preiseinheit != 0)
                {
                    result = checked((int)Math.Round(Math.Pow(10.0, Preiseinheit - 1)));
                }
                else
                {
                    result = 1;
                }
                return result;
            }
        }

        public decimal Rabatt { get; set; }

        public decimal RabattBetrag { get; set; }

        public short Steuercode { get; set; }

        public decimal VkGesamtgewicht { get; set; }

        public decimal ZwischensummeRabatt { get; set; }

        public BelegpositionCalculate(BelegCalculator beleg)
        {
            Beleg = beleg;
        }

        /// <summary>
        /// Overwrites ErfassungsartCalculate from the Beleg on every call, so a value set directly
        /// on the line does not survive. Lines outside ArtikelAlle keep all their amounts
        /// untouched.
        /// </summary>
        public void Calculate(WaehrungCalculate waehrungCalculate)
        {
            ErfassungsartCalculate = Beleg.ErfassungsartCalculate;
            if (IstPositionstypWirkung(PositionstypWirkungCalculate.ArtikelAlle))
            {
                // Sale prices are first rounded to EinzelpreisNks places and purchase prices are
                // used as they are. Any other Erfassungsart leaves the price at zero, which gives
                // a zero Gesamtpreis.
                decimal value = 0M;
                if (ErfassungsartCalculate == ErfassungsartCalculate.Verkauf)
                {
                    value = SageMath.Round(Einzelpreis, EinzelpreisNks);
                }
                else if (ErfassungsartCalculate == ErfassungsartCalculate.Einkauf)
                {
                    value = Einzelpreis;
                }
                // Example: Menge 5, Einzelpreis 250 and Preiseinheit 3 give 5 * 250 / 100 = 12.5,
                // which is rounded to two places and then to the currency's cash unit.
                decimal value2 = SageMath.Round(Menge * value / Preisquotient, 2);
                Gesamtpreis = waehrungCalculate.RoundCash(value2);
                // The discount is a percentage of the already rounded Gesamtpreis, for example 10
                // on 12.50 gives 1.25 before cash rounding. The early return leaves Rabatt as
                // entered.
                if (VkIstRabattfaehig || ErfassungsartCalculate == ErfassungsartCalculate.Einkauf)
                {
                    RabattBetrag = waehrungCalculate.RoundCash(Gesamtpreis * Rabatt / 100M);
                    return;
                }
                Rabatt = 0M;
                RabattBetrag = 0M;
            }
        }

        /// <summary>
        /// Tests the line's Positionstyp against a group. ArtikelAlle is the union of ArtikelNormal
        /// and ArtikelAnzahlung, MitBetrag adds Zwischensumme to that, and
        /// ArtikelMitWirkungBelegsumme leaves out Alternativ and Optional lines. Any group without
        /// a case returns false.
        /// </summary>
        public bool IstPositionstypWirkung(PositionstypWirkungCalculate wirkungCalculate)
        {
            switch (wirkungCalculate)
            {
                case PositionstypWirkungCalculate.ArtikelNormal:
                    if (PositionstypCalculate == PositionstypCalculate.Artikel || PositionstypCalculate == PositionstypCalculate.Alternativ || PositionstypCalculate == PositionstypCalculate.Optional)
                    {
                        return true;
                    }
                    break;
                case PositionstypWirkungCalculate.ArtikelAnzahlung:
                    if (PositionstypCalculate == PositionstypCalculate.AnzahlungFuerLeistung || PositionstypCalculate == PositionstypCalculate.AnzahlungOhneLeistung)
                    {
                        return true;
                    }
                    break;
                case PositionstypWirkungCalculate.ArtikelAlle:
                    if (PositionstypCalculate == PositionstypCalculate.Artikel || PositionstypCalculate == PositionstypCalculate.Alternativ || PositionstypCalculate == PositionstypCalculate.Optional || PositionstypCalculate == PositionstypCalculate.AnzahlungFuerLeistung || PositionstypCalculate == PositionstypCalculate.AnzahlungOhneLeistung)
                    {
                        return true;
                    }
                    break;
                case PositionstypWirkungCalculate.MitBetrag:
                    if (PositionstypCalculate == PositionstypCalculate.Artikel || PositionstypCalculate == PositionstypCalculate.Alternativ || PositionstypCalculate == PositionstypCalculate.Optional || PositionstypCalculate == PositionstypCalculate.AnzahlungFuerLeistung || PositionstypCalculate == PositionstypCalculate.AnzahlungOhneLeistung || PositionstypCalculate == PositionstypCalculate.Zwischensumme)
                    {
                        return true;
                    }
                    break;
                case PositionstypWirkungCalculate.ArtikelMitWirkungBelegsumme:
                    if (PositionstypCalculate == PositionstypCalculate.Artikel || PositionstypCalculate == PositionstypCalculate.AnzahlungFuerLeistung || PositionstypCalculate == PositionstypCalculate.AnzahlungOhneLeistung)
                    {
                        return true;
                    }
                    break;
                case PositionstypWirkungCalculate.Titel:
                    if (PositionstypCalculate == PositionstypCalculate.Titel)
                    {
                        return true;
                    }
                    break;
                case PositionstypWirkungCalculate.Texte:
                    if (PositionstypCalculate == PositionstypCalculate.Texte)
                    {
                        return true;
                    }
                    break;
                case PositionstypWirkungCalculate.Zwischensumme:
                    if (PositionstypCalculate == PositionstypCalculate.Zwischensumme)
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }
    }
}
