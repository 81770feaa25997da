namespace garsavan.Basics.Sage.Helpers.BelegCalculate
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;

    #endregion

    /// <summary>
    ///     Class to calculate an Sage100 Beleg.
    /// </summary>
    public class BelegCalculator
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="BelegCalculator" /> class.
        /// </summary>
        /// <param name="erfassungsartCalculate"></param>
        public BelegCalculator(ErfassungsartCalculate erfassungsartCalculate)
        {
            this.ErfassungsartCalculate = erfassungsartCalculate;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Brutto-Beleg: Prozentuale Summe der rabattierten Positionen.
        /// </summary>
        public decimal BelegPosRabattiertSumme { get; set; }

        /// <summary>
        ///     Gesamt-Bruttobetrag des Belegs, dient zur Ermittlung des Skontobetrag.
        /// </summary>
        public decimal Bruttobetrag { get; set; }

        /// <summary>
        ///     Brutto-Betrag in Basis-Währung.
        /// </summary>
        public decimal BruttobetragEw { get; set; }

        /// <summary>
        ///     Gesamt-Bruttobetrag eines Belegs, der aus nicht-skontierfähigen Positionen besteht, bzw. Anteile enthält.
        /// </summary>
        public decimal BruttobetragNichtSkontierfaehig { get; set; }

        /// <summary>
        ///     Brutto-Beleg: collection of position.
        /// </summary>
        public BelegCalculatePositionSortiert BruttoCalculatePos { get; set; }

        /// <summary>
        ///     Nur zum Ermitteln der VkWaehrungsTabelle und für Artikel-Preis-Abfragen in Fremdwährung.
        /// </summary>
        public SqlConnection Conn { get; set; }

        /// <summary>
        ///     Währung für Rundungen (WaehrungCalculate).
        /// </summary>
        public WaehrungCalculate Currency { get; set; }

        /// <summary>
        ///     Calculation type.
        /// </summary>
        public ErfassungsartCalculate ErfassungsartCalculate { get; set; }

        /// <summary>
        ///     Brutto-Beleg: Gesamt-Brutto der rabattierten Positionen.
        /// </summary>
        public decimal GesamtBruttoRabattiert { get; set; }

        /// <summary>
        ///     Brutto-Beleg: Gesamtrabatt im Beleg in Prozent.
        /// </summary>
        public double GesamtRabattImBelegInProzent { get; set; }

        /// <summary>
        ///     Gesamtrabatt 1 als Absolutwert.
        /// </summary>
        public bool HatAbsolutrabatt1 { get; set; }

        /// <summary>
        ///     Gesamtrabatt 2 als Absolutwert.
        /// </summary>
        public bool HatAbsolutrabatt2 { get; set; }

        /// <summary>
        ///     Gesamtrabatt 3 als Absolutwert.
        /// </summary>
        public bool HatAbsolutrabatt3 { get; set; }

        /// <summary>
        ///     Brutto-Beleg: Flag (als Indiz) ob der Beleg Bruttopreise enthält.
        /// </summary>
        public bool HatBruttopreise { get; set; }

        /// <summary>
        ///     Belegbasierender Zwischensummenrabatt am Beleg (Nicht pro Position!).
        /// </summary>
        public bool HatZwischensumme { get; set; }

        /// <summary>
        ///     Schlussrechnung?
        /// </summary>
        public bool IstSchlussrechnung { get; set; }

        /// <summary>
        ///     Nettosumme des Belegs.
        /// </summary>
        public decimal Nettobetrag { get; set; }

        /// <summary>
        ///     Basis-Währungs-Nettosumme.
        /// </summary>
        public decimal NettobetragEw { get; set; }

        /// <summary>
        ///     Aktuelle Periode für die Steuerberechnung.
        /// </summary>
        public int Periode { get; set; }

        /// <summary>
        ///     Projektarbeit: Erzeuge Anzahlungsrechnung ohne Leistungsfortschritt.
        /// </summary>
        public bool ProjektAnzahlungsRechnungOhneLeistung { get; set; }

        /// <summary>
        ///     Rabatt 1.
        /// </summary>
        public decimal Rabatt1 { get; set; }

        /// <summary>
        ///     Rabatt 2.
        /// </summary>
        public decimal Rabatt2 { get; set; }

        /// <summary>
        ///     Rabatt 3.
        /// </summary>
        public decimal Rabatt3 { get; set; }

        /// <summary>
        ///     Rabatt-Basis 1.
        /// </summary>
        public decimal Rabattbasis1 { get; set; }

        /// <summary>
        ///     Rabatt-Basis 2.
        /// </summary>
        public decimal Rabattbasis2 { get; set; }

        /// <summary>
        ///     Rabatt-Basis 3.
        /// </summary>
        public decimal Rabattbasis3 { get; set; }

        /// <summary>
        ///     Rabattbetrag 1.
        /// </summary>
        public decimal Rabattbetrag1 { get; set; }

        /// <summary>
        ///     Rabattbetrag 2.
        /// </summary>
        public decimal Rabattbetrag2 { get; set; }

        /// <summary>
        ///     Rabattbetrag 3.
        /// </summary>
        public decimal Rabattbetrag3 { get; set; }

        /// <summary>
        ///     Steuerbetrag.
        /// </summary>
        public decimal Steuerbetrag { get; set; }

        /// <summary>
        ///     Collection der Steuern.
        /// </summary>
        public BelegCalculateSteuerCollection Steuern { get; set; } = new BelegCalculateSteuerCollection();

        /// <summary>
        ///     Gesamtgewicht des Beleg.
        /// </summary>
        public decimal VkGewicht { get; set; }

        /// <summary>
        ///     Verkauf-Zwischensumme (ohne Anzahlungspositionen).
        /// </summary>
        public decimal VkZwischensummeOhneAnzahlung { get; set; }

        /// <summary>
        ///     Währung.
        /// </summary>
        public string Wkz { get; set; }

        /// <summary>
        ///     Zwischensumme.
        ///     Enthält auch die Wirkung von Anzahlungpositionen auf Position: Anzahlungsbetrag kann/wird in BelegSumme
        ///     eingehen.
        /// </summary>
        public decimal Zwischensumme { get; set; }

        /// <summary>
        ///     Basis-Währungs-Zwischensumme (ZW-Pos-Rabatt-Interne-Summe).
        /// </summary>
        public decimal ZwischensummeInternEw { get; set; }

        /// <summary>
        ///     Selbsterklärend. Enthält auch die Wirkung der Positionen vom Type Anzahlung.
        /// </summary>
        public List<BelegpositionCalculate> Positionen { get; set; } = new List<BelegpositionCalculate>();

        /// <summary>
        ///     Brutto-Beleg: zum Sicherstellen, dass die Uniequeness eines Steuercodes im Beleg gewährleistet ist.
        /// </summary>
        private List<string> UniqueSteuerCodesImBeleg { get; set; } = new List<string>();

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Calculate the beleg
        /// </summary>
        ///     Der Connection ist über alle Aufrufe hinweg gültig!
        ///
        /// <param name="conn">
        /// The connection.
        /// </param>
        /// <param name="periode">
        /// The current periode.
        /// </param>
        /// <param name="wkz">
        /// The wkz.
        /// </param>
        /// <param name="steuern">
        /// The steuern.
        /// </param>
        /// <returns>
        /// True, if successfully calculated.
        /// False, otherwise.
        /// </returns>
        public bool Calculate(SqlConnection conn, int periode, string wkz, BelegCalculateSteuerCollection steuern)
        {
            // Initialize
            this.Init(conn, periode, wkz, steuern);

            // Validate data needed for calculation
            if (!this.Validate())
            {
                return false;
            }

            // Ermitteln der Währung für alle spezifischen Berechnungen
            this.Currency = SageHelper.GetWaehrung(this.Conn, this.Wkz);

            // Berechne die Position im Beleg
            this.CalculatePositionenUndGewicht();

            // Vorbereiten Beleg-Steuerung
            this.InitBelegSteuern();

            // Rabattierung durchführen - alle Berechnungen im Beleg zu Rabatt
            this.HandleRabattierung();

            // Durchführen der Brutto-Beleg-Berechnungen
            this.HandleBruttoBeleg();

            // Erstellen und Suchen der Steuer und Steuerbeträge im Beleg
            this.HandleBelegSteuern();

            // Evtl. Korrigieren des Brutto-Betrages für Skonto-Berechnung
            this.HandleBruttoBetragSkonto();

            return true;
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Berechnet den anteiligen Gesamtrabatt im Beleg in Prozent.
        /// </summary>
        private void CalculateAnteiligerRabattImBeleg()
        {
            if (this.Rabattbasis1 != decimal.Zero)
            {
                // The overall discount percentage is the sum of the three document discounts
                // relative to the first base; for example 10 + 9 + 0 on a base of 100 gives 19 %.
                // A zero base gives 0 % so nothing is divided by zero.
                this.GesamtRabattImBelegInProzent =
                    Convert.ToDouble(this.Rabattbetrag1 + this.Rabattbetrag2 + this.Rabattbetrag3)
                    * 100.0d / Convert.ToDouble(this.Rabattbasis1);

                // The internal subtotal drops by the same percentage, applied only to the sum of
                // the discountable positions.
                this.ZwischensummeInternEw -=
                    new decimal(Convert.ToDouble(this.BelegPosRabattiertSumme) * this.GesamtRabattImBelegInProzent / 100d);
            }
            else
            {
                this.GesamtRabattImBelegInProzent = 0.0d;
            }
        }

        /// <summary>
        ///     Berechnet die interne Nettoverteilung (Aufteilung/Abzug der Bruttopreise)
        ///     für den Fall eines Zwischensummenrabattes, da ansonsten nach dem Initial-Aufruf nicht auf Null gebracht
        ///     wird.
        /// </summary>
        /// <param name="bruttoverteilungsbetrag">
        ///     The bruttoverteilungsbetrag.
        /// </param>
        private void CalculateBruttoVerteilung(decimal bruttoverteilungsbetrag)
        {
            // The sign is kept apart so the distribution works on a positive amount; it is applied
            // again when each position is reduced, so a negative Nettobetrag raises
            // GesamtpreisIntern.
            decimal sign = new decimal(Math.Sign(bruttoverteilungsbetrag));
            bruttoverteilungsbetrag = Math.Abs(bruttoverteilungsbetrag);
            // Positions are sorted by GesamtpreisIntern (argument true) before the loop, so the
            // first position also receives the rest left over after the loop.
            this.BruttoCalculatePos.SortiereNachGesamtpreisIntern(true);

            foreach (BelegpositionCalculate pos in this.BruttoCalculatePos)
            {
                // Anteilsberechung im Vergleich zur Summe der Bruttobeträge, die auf diese Position entfallen
                decimal bruttoverteilungsanteil = pos.GesamtpreisIntern / this.GesamtBruttoRabattiert;

                // The share is rounded up by adding half a unit of the last currency decimal
                // before rounding, so the shares tend to cover the full amount; with two decimals
                // 0.5 / 10^2 = 0.005 is added, turning 0.3333 into 0.34. The share is then capped
                // at 1.
                bruttoverteilungsanteil = this.Currency.Round(
                    bruttoverteilungsanteil + new decimal(1 / Math.Pow(10d, Convert.ToDouble(this.Currency.Nachkommastellen)) * 0.5));
                bruttoverteilungsanteil = SageMath.Min(decimal.One, bruttoverteilungsanteil);

                // Each position receives at least one smallest currency unit (0.01 with two
                // decimals), so the loop always makes progress even when the rounded share is
                // zero.
                decimal bruttoverteilungstatsaechlich = SageMath.Max(
                    new decimal(1 / Math.Pow(10d, Convert.ToDouble(this.Currency.Nachkommastellen))),
                    this.Currency.Round(bruttoverteilungsbetrag * bruttoverteilungsanteil));

                // Gewissermaßen Abzug-Outcome (deshalb Subtraktion hier, sign kann nur (-1) oder (1) sein)
                pos.GesamtpreisIntern -= sign * bruttoverteilungstatsaechlich;
                bruttoverteilungsbetrag -= bruttoverteilungstatsaechlich;

                // The loop stops as soon as the amount is used up; later positions keep their
                // value. Because of the upward rounding the amount can end below zero.
                if (bruttoverteilungsbetrag <= decimal.Zero)
                {
                    break;
                }
            }

            // Only a positive rest is handed to the first sorted position. A negative rest, where
            // too much was taken, stays as it is.
            if (bruttoverteilungsbetrag > decimal.Zero)
            {
                // Wenn ein Rest übrig ist, subtrahieren wir den verbleibenden
                // Restbetrag von der ersten Position (hier: Intern)
                var bruttoverteilungsPos0 = this.BruttoCalculatePos[0];
                bruttoverteilungsPos0.GesamtpreisIntern =
                    decimal.Subtract(
                        bruttoverteilungsPos0.GesamtpreisIntern,
                        Currency.Round(decimal.Multiply(sign, bruttoverteilungsbetrag)));
            }
        }

        /// <summary>
        ///     Berechnet die Positionen und das Gesamtgewicht.
        /// </summary>
        private void CalculatePositionenUndGewicht()
        {
            this.VkGewicht = decimal.Zero;

            foreach (BelegpositionCalculate pos in this.Positionen)
            {
                // Positions are calculated first because weight and every later total read their
                // computed values; only articles add to the weight.
                pos.Calculate(this.Currency);
                if (pos.PositionstypCalculate == PositionstypCalculate.Artikel)
                {
                    this.VkGewicht += pos.VkGesamtgewicht;
                }
            }
        }

        /// <summary>
        ///     Calculates every position rabatt.
        /// </summary>
        /// <param name="conn">
        ///     The connection.
        /// </param>
        /// <param name="pos">
        ///     The pos.
        /// </param>
        /// <param name="periode">
        ///     The periode.
        /// </param>
        /// <exception cref="Exception">
        ///     Fremdwährung wird nicht unterstützt.
        /// </exception>
        private void CalculatePosRabatt(SqlConnection conn, BelegpositionCalculate pos, int periode)
        {
            // Artikelposition (= Auftragsposition, Lieferscheinposition, ...)
            if (pos.PositionstypCalculate == PositionstypCalculate.Artikel)
            {
                decimal gesamtpreis;

                // Berechnen der Postenbeträge bei rabattfähigen Positionen
                // Berechnen der Positionsbeträge bei Einkauf
                if (pos.VkIstRabattfaehig | this.ErfassungsartCalculate == ErfassungsartCalculate.Einkauf)
                {
                    gesamtpreis = pos.Gesamtpreis - pos.RabattBetrag;

                    // Rabattbasis gilt nur für rabattierfaehige Artikelpositionen!
                    this.Rabattbasis1 += gesamtpreis;
                }
                else
                {
                    gesamtpreis = pos.Gesamtpreis;
                }

                this.Zwischensumme += gesamtpreis;
                this.VkZwischensummeOhneAnzahlung += gesamtpreis;

                decimal einzelpreis;
                if (pos.VkIstRabattfaehig | this.ErfassungsartCalculate == ErfassungsartCalculate.Einkauf)
                {
                    // Here einzelpreis is the line total after the subtotal discounts, not a unit
                    // price; ZwischensummeRabatt is a percentage where 100 means no discount.
                    einzelpreis = gesamtpreis * pos.ZwischensummeRabatt / new decimal(100);
                }
                else
                {
                    einzelpreis = gesamtpreis;
                }

                if (this.HatBruttopreise)
                {
                    var steuerRow = SageHelper.GetUmsatzSteuer(conn, pos.Steuercode, this.Wkz);
                    // With gross prices the tax share is removed so the internal subtotal is kept
                    // net.
                    einzelpreis -= steuerRow.GetSteuerBrutto(einzelpreis, periode);
                }

                einzelpreis = this.Currency.RoundCash(einzelpreis);

                if (!this.UniqueSteuerCodesImBeleg.Contains(SageHelper.ToString(pos.Steuercode)))
                {
                    this.UniqueSteuerCodesImBeleg.Add(SageHelper.ToString(pos.Steuercode));
                }

                // The currency is checked only when an article is present, and the check repeats
                // for every article; a document without articles is not rejected here.
                if (SageHelper.IsFremdwaehrung(conn, this.Wkz))
                {
                    throw new Exception("Fremdwährung wird nicht supported");
                }

                // Summe der rabattierten Positionen
                if (pos.VkIstRabattfaehig | this.ErfassungsartCalculate == ErfassungsartCalculate.Einkauf)
                {
                    this.BelegPosRabattiertSumme += einzelpreis;
                }

                // Interne Zwischensumme des Beleg
                // für vk&avk ist es Zwischensumme * Beleg-ZwischensummenRabatte
                // für ek ist es Zwischensumme, da es im EK noch keine ZwRabatte gibt!
                this.ZwischensummeInternEw = decimal.Add(this.ZwischensummeInternEw, einzelpreis);
            }
            else if (pos.IstPositionstypWirkung(PositionstypWirkungCalculate.ArtikelAnzahlung))
            {
                // Anzahlungsposition
                this.Zwischensumme += pos.Gesamtpreis;
            }
            else if (pos.IstPositionstypWirkung(PositionstypWirkungCalculate.Zwischensumme))
            {
                // Bei Zwischensummenpositionen müssen die Beträge abgezogen werden, um den richtigen Rabatt zu berechnen
                this.Zwischensumme -= pos.RabattBetrag;
                this.VkZwischensummeOhneAnzahlung -= pos.RabattBetrag;

                // Rabattbasis gilt nur für rabattierfaehige Artikelpositionen!
                this.Rabattbasis1 -= pos.RabattBetrag;
            }
        }

        private void CalculateRabatt1()
        {
            if (!this.HatAbsolutrabatt1)
            {
                // Only Rabatt 1 is first rounded to 4 decimals before cash rounding; Rabatt 2 and
                // 3 go straight to cash rounding.
                this.Rabattbetrag1 = this.Currency.RoundCash(SageMath.Round(this.Rabatt1 * this.Rabattbasis1 / new decimal(100), 4));
            }
            else
            {
                // With an absolute discount the amount is given and the percentage is derived from
                // it, for example 5 on a base of 200 gives 2.50 %. A zero base sets the percentage
                // to 0.
                if (this.Rabattbasis1 != decimal.Zero)
                    this.Rabatt1 = SageMath.Round(new decimal(Convert.ToDouble(this.Rabattbetrag1) / Convert.ToDouble(this.Rabattbasis1) * 100.0d), 2);
                else this.Rabatt1 = decimal.Zero;
            }

            // The discounts are chained: each base is the previous base minus the previous amount.
            // With 10 % on 100, base 2 is 90. The order Rabatt1, Rabatt2, Rabatt3 must therefore
            // be kept.
            this.Rabattbasis2 = this.Rabattbasis1 - this.Rabattbetrag1;
        }

        private void CalculateRabatt2()
        {
            if (!this.HatAbsolutrabatt2)
            {
                this.Rabattbetrag2 = this.Currency.RoundCash(this.Rabatt2 * this.Rabattbasis2 / new decimal(100));
            }
            else
            {
                if (this.Rabattbasis2 != decimal.Zero)
                    this.Rabatt2 = SageMath.Round(new decimal(Convert.ToDouble(this.Rabattbetrag2) / Convert.ToDouble(this.Rabattbasis2) * 100.0d), 2);
                else this.Rabatt2 = decimal.Zero;
            }

            this.Rabattbasis3 = this.Rabattbasis2 - this.Rabattbetrag2;
        }

        private void CalculateRabatt3()
        {
            if (!this.HatAbsolutrabatt3)
            {
                this.Rabattbetrag3 = this.Currency.RoundCash(this.Rabatt3 * this.Rabattbasis3 / new decimal(100));
            }
            else
            {
                if (this.Rabattbasis3 != decimal.Zero)
                    this.Rabatt3 = SageMath.Round(new decimal(Convert.ToDouble(this.Rabattbetrag3) / Convert.ToDouble(this.Rabattbasis3) * 100.0d), 2);
                else this.Rabatt3 = decimal.Zero;
            }
        }

        private void CalculateZwischensummenrabatte()
        {
            // Hilfsarrays
            var zwischensummeinter = new decimal[256];
            // The title levels are stored in fixed arrays of 256 entries, so nesting deeper than
            // 255 titles goes beyond the arrays.
            var zwischensumme = new decimal[256];

            // Index zum Merken der Titel-Position
            var titelindex = new short[this.Positionen.Count + 1];

            // On a final invoice HatZwischensumme keeps its preset value and is not derived from
            // the positions.
            if (!this.IstSchlussrechnung)
            {
                this.HatZwischensumme = false;
            }

            short akttitel = 0;
            int i = 0;
            // First pass, top to bottom: titles open a level and subtotals close one. The level
            // each subtotal closes is recorded, and the level never drops below zero.
            foreach (BelegpositionCalculate pos in this.Positionen)
            {
                if (pos.IstPositionstypWirkung(PositionstypWirkungCalculate.Titel))
                {
                    akttitel++;
                }
                else if (pos.IstPositionstypWirkung(PositionstypWirkungCalculate.Zwischensumme))
                {
                    if (!this.IstSchlussrechnung)
                    {
                        this.HatZwischensumme = true;
                    }

                    // Referenz für Rabatt
                    titelindex[i] = akttitel;
                    if (akttitel > 0)
                    {
                        akttitel--;
                    }
                }

                i++;
            }

            // Second pass, bottom to top: the percentage of each subtotal is stored at its level,
            // and every article is given the product of the subtotal percentages of levels 0 up to
            // its own level.
            akttitel = 0;
            i = this.Positionen.Count - 1;
            for (; i >= 0; i--)
            {
                BelegpositionCalculate pos = this.Positionen[i];
                if (pos.IstPositionstypWirkung(PositionstypWirkungCalculate.Titel))
                {
                    // Going upward past a title leaves it; akttitel can become negative here, and
                    // then articles above no longer take part in the j loop.
                    akttitel--;
                }
                else if (pos.IstPositionstypWirkung(PositionstypWirkungCalculate.Zwischensumme))
                {
                    // Merken der Rabatte im Array
                    akttitel = titelindex[i];
                    zwischensumme[akttitel] = pos.Rabatt;
                }
                else if (pos.PositionstypCalculate == PositionstypCalculate.Artikel)
                {
                    // Rabattfaehige Positionen müssen mit der Gesamt-Rabatt-Matrix behandelt werden!
                    var ZwischensummeRabatt = new decimal(100);

                    if (pos.VkIstRabattfaehig | this.ErfassungsartCalculate == ErfassungsartCalculate.Einkauf)
                    {
                        for (int j = 0; j <= akttitel; j++)
                        {
                            // Percentages combine multiplicatively: 10 % and 5 % give 100 * 0.90 *
                            // 0.95 = 85.5, meaning 85.5 % of the price remains.
                            ZwischensummeRabatt = ZwischensummeRabatt * (new decimal(100) - zwischensumme[j]) / new decimal(100);
                        }
                    }

                    pos.ZwischensummeRabatt = ZwischensummeRabatt;
                }
            }

            // Third pass, top to bottom: the sums of all open levels are accumulated so each
            // subtotal position gets its base and its discount amount.
            akttitel = 0;
            zwischensumme[0] = default(decimal);
            zwischensummeinter[0] = default(decimal);
            foreach (var pos in this.Positionen)
            {
                if (pos.IstPositionstypWirkung(PositionstypWirkungCalculate.Titel))
                {
                    akttitel++;
                    zwischensumme[akttitel] = default(decimal);
                    zwischensummeinter[akttitel] = default(decimal);
                }
                else if (pos.PositionstypCalculate == PositionstypCalculate.Artikel
                         | pos.IstPositionstypWirkung(PositionstypWirkungCalculate.ArtikelAnzahlung))
                {
                    // A position counts in every open level from its own level down to 0, because
                    // outer subtotals include inner ones.
                    for (int j = akttitel; j >= 0; j--)
                    {
                        if (pos.PositionstypCalculate == PositionstypCalculate.Artikel)
                        {
                            // Summe der regulären Preise pro Position nach Abzug des Positionsrabattes
                            zwischensummeinter[j] += (pos.Gesamtpreis - pos.RabattBetrag);

                            if (pos.VkIstRabattfaehig | this.ErfassungsartCalculate == ErfassungsartCalculate.Einkauf)
                            {
                                // Summe der rabattierten Preise pro Position nach Abzug des Positionsrabattes
                                zwischensumme[j] += (pos.Gesamtpreis - pos.RabattBetrag);
                            }
                        }
                        else
                        {
                            // Anzahlung ist nicht rabattfähig
                            zwischensummeinter[j] += (pos.Gesamtpreis);
                        }
                    }
                }
                else if (pos.IstPositionstypWirkung(PositionstypWirkungCalculate.Zwischensumme))
                {
                    // Die Zwischensumme bekommt den summierten Wert der Positionen durch die entsprechende Dimension
                    pos.Einzelpreis = zwischensumme[akttitel];
                    pos.Gesamtpreis = zwischensummeinter[akttitel];

                    // NETTO is immer der korrekt gerundete Wert aus dem angegebenen Prozentwert
                    pos.RabattBetrag = this.Currency.RoundCash(pos.Einzelpreis * pos.Rabatt / new decimal(100));

                    // The discount of an inner subtotal reduces the sums of all outer levels, so
                    // outer discounts are taken on the amount already discounted.
                    for (int j = akttitel - 1; j >= 0; j--)
                    {
                        zwischensummeinter[j] -= pos.RabattBetrag;
                        zwischensumme[j] -= pos.RabattBetrag;
                    }

                    // The closed level is reset so a later title at the same depth starts again
                    // from zero.
                    zwischensumme[akttitel] = default(decimal);
                    zwischensummeinter[akttitel] = default(decimal);

                    if (akttitel > 0)
                    {
                        akttitel -= 1;
                    }
                }
            } 
        }

        /// <summary>
        ///     Ermittelt die Bruttoanteile der nicht-skontierfähigen Positionen.
        /// </summary>
        /// <param name="bruttoNichtSkontoNegativ"></param>
        /// <param name="bruttoNichtSkontoPositiv"></param>
        private void GetAnteileNichtSkontierfaehig(ref decimal bruttoNichtSkontoNegativ, ref decimal bruttoNichtSkontoPositiv)
        {
            // Beträge von nicht-skontierfähigen Positionen!
            decimal nichtSkontoPositiv = new decimal();
            // Only positive gross amounts count. Down payments without work progress and articles
            // or work-based down payments that are not discountable are added together.
            this.Positionen.Where(p => p.PositionstypCalculate
                                       == PositionstypCalculate.AnzahlungOhneLeistung && !p.IstSkontierfaehig
                                       && p.GesamtpreisInternBrutto > decimal.Zero).ToList().ForEach(
                                           p => { nichtSkontoPositiv += p.GesamtpreisInternBrutto; });

            this.Positionen.Where(
                      p => (p.PositionstypCalculate == PositionstypCalculate.Artikel
                            || p.PositionstypCalculate == PositionstypCalculate.AnzahlungFuerLeistung)
                           && !p.IstSkontierfaehig && decimal.Compare(p.GesamtpreisInternBrutto, decimal.Zero) > 0).ToList()
                  .ForEach(p => { nichtSkontoPositiv = decimal.Add(nichtSkontoPositiv, p.GesamtpreisInternBrutto); });

            // The negative share is always zero.
            bruttoNichtSkontoNegativ = default(decimal);
            bruttoNichtSkontoPositiv = nichtSkontoPositiv;
        }

        /// <summary>
        ///     Behandlt der Beleg Steuer.
        /// </summary>
        private void HandleBelegSteuern()
        {
            // Hilfsarrays
            var steuerMitInit = new BelegpositionCalculate[Math.Max(6, this.Steuern.Count)];
            var anteilBelegsumme = new decimal[Math.Max(6, this.Steuern.Count)];
            var summeInternProSteuercode = new decimal[Math.Max(6, this.Steuern.Count)];

            var idMax = -1;

            // Positionen mit Wirkung auf die Belegsumme den Steuerzeilen zuordnen
            foreach (BelegpositionCalculate pos in this.Positionen)
            {
                if (pos.IstPositionstypWirkung(PositionstypWirkungCalculate.ArtikelMitWirkungBelegsumme))
                {
                    BelegCalculateSteuer steuerZeile = null;

                    // Collection von Steuer referenzieren!
                    steuerZeile = this.Steuern.GetItemBySteuercode(pos.Steuercode);
                    int indexFromRef;
                    UmsatzsteuerCalculate steuerV6;

                    // A tax code not yet in the collection gets a new line loaded from the
                    // database and is appended at the end, so the index matches Count - 1.
                    if (steuerZeile == null)
                    {
                        // Neue Steuerzeile für den Steuercode anlegen
                        steuerV6 = SageHelper.GetUmsatzSteuer(this.Conn, pos.Steuercode, this.Wkz);
                        steuerZeile = new BelegCalculateSteuer();
                        steuerZeile.UmsatzsteuerCalculate = steuerV6;
                        steuerZeile.Steuercode = pos.Steuercode;

                        this.Steuern.Add(steuerZeile);
                        indexFromRef = this.Steuern.Count - 1;
                    }
                    else
                    {
                        // Vorhandene Steuerzeile verwenden
                        indexFromRef = this.Steuern.IndexOf(steuerZeile);
                        steuerV6 = steuerZeile.UmsatzsteuerCalculate;
                    }

                    if (indexFromRef > (steuerMitInit.GetUpperBound(0)))
                    {
                        // Hilfsarrays vergrößern
                        steuerMitInit = (BelegpositionCalculate[])SageHelper.CopyArray(steuerMitInit, new BelegpositionCalculate[this.Steuern.Count + 1]);
                        anteilBelegsumme = (decimal[])SageHelper.CopyArray(anteilBelegsumme, new decimal[this.Steuern.Count + 1]);
                        summeInternProSteuercode = (decimal[])SageHelper.CopyArray(summeInternProSteuercode, new decimal[this.Steuern.Count + 1]);
                    }

                    decimal positionBrutto = pos.GesamtpreisIntern;
                    summeInternProSteuercode[indexFromRef] += pos.GesamtpreisIntern;

                    decimal positionsbetrag;

                    // Berechnung Defautl-Value Steuer
                    if (this.HatBruttopreise)
                    {
                        decimal steuerbetrag = steuerV6.GetSteuerBrutto(pos.GesamtpreisIntern, this.Periode);
                        pos.GesamtpreisInternBrutto = pos.GesamtpreisIntern;

                        // With gross prices GesamtpreisIntern is turned into the net value here;
                        // the gross value is kept in GesamtpreisInternBrutto.
                        pos.GesamtpreisIntern = decimal.Subtract(pos.GesamtpreisIntern, steuerbetrag); // by default = Nettobetrag
                    }
                    else
                    {
                        decimal steuerbetrag = steuerV6.GetSteuerNetto(pos.GesamtpreisIntern, this.Periode);
                        pos.GesamtpreisInternBrutto = decimal.Add(pos.GesamtpreisIntern, steuerbetrag);
                    }

                    // positionsbetrag is assigned here but not used afterwards.
                    positionsbetrag = pos.GesamtpreisInternEw;
                    pos.GesamtpreisInternEw = pos.GesamtpreisIntern;

                    // Es folgen die eigentlichen steuerrelevanten Berechnungszeilen!
                    steuerZeile.Basisbetrag = decimal.Add(steuerZeile.Basisbetrag, pos.GesamtpreisIntern);
                    anteilBelegsumme[indexFromRef] = decimal.Add(anteilBelegsumme[indexFromRef], pos.GesamtpreisIntern);

                    // Größte Artikelposition je Steuercode merken
                    if (pos.PositionstypCalculate == PositionstypCalculate.Artikel)
                    {
                        // For each tax code the article with the largest absolute internal amount
                        // is remembered, to take later rounding corrections.
                        if (steuerMitInit[indexFromRef] == null)
                        {
                            steuerMitInit[indexFromRef] = pos;
                        }
                        else if (decimal.Compare(Math.Abs(steuerMitInit[indexFromRef].GesamtpreisIntern), Math.Abs(pos.GesamtpreisIntern)) < 0)
                        {
                            steuerMitInit[indexFromRef] = pos;
                        }
                    }
                }
            }

            // Sonderbehandlung bei abweichendem Beleg-Steuer-Betrag im Beleg (Aufrundungsprobleme etc.)
            // Die Differenz wird bei der größten Position des Steuercodes ausgeglichen
            for (int ix = 0; ix <= this.Steuern.Count - 1; ix++)
            {
                // The per-code sum is taken before the net conversion and the share after it. They
                // differ whenever tax was taken out, so this correction applies to every code with
                // gross prices.
                if (decimal.Compare(summeInternProSteuercode[ix], anteilBelegsumme[ix]) != 0)
                {
                    short steuerAusgleichsbuchung = -1;

                    if (steuerMitInit[ix] != null)
                    {
                        steuerMitInit[ix].GesamtpreisIntern = decimal.Subtract(
                            steuerMitInit[ix].GesamtpreisIntern,
                            decimal.Subtract(anteilBelegsumme[ix], summeInternProSteuercode[ix]));
                        steuerMitInit[ix].GesamtpreisInternEw = steuerMitInit[ix].GesamtpreisIntern;
                        steuerAusgleichsbuchung = steuerMitInit[ix].Steuercode;
                    }

                    if (steuerAusgleichsbuchung > -1)
                    {
                        for (int ix2 = 0; ix2 <= this.Steuern.Count - 1; ix2++)
                        {
                            if (this.Steuern[ix2].Steuercode == steuerAusgleichsbuchung)
                            {
                                BelegCalculateSteuer steuerRow = this.Steuern[ix2];
                                steuerRow.Basisbetrag = decimal.Subtract(
                                    steuerRow.Basisbetrag,
                                    decimal.Subtract(anteilBelegsumme[ix2], summeInternProSteuercode[ix2]));
                                break;
                            }
                        }
                    }
                }
            }

            var posrabatt = default(decimal);
            var sumBasisSteuern = this.Steuern.SummeSteuerbasis();
            // Any gap between the summed tax bases and Nettobetrag is booked in full to the one
            // tax line with the largest share after the overall discount, skipping down payment
            // tax codes.
            if (decimal.Compare(sumBasisSteuern, this.Nettobetrag) != 0)
            {
                var sumSteuerbasis = decimal.Subtract(sumBasisSteuern, this.Nettobetrag);

                // Suche nach der Steuerzeile mit dem größten Steuerposten (Rundung ist dort am wahrscheinlichsten!)
                for (int i = 0; i <= this.Steuern.Count - 1; i++)
                {
                    BelegCalculateSteuer steuerzeile = this.Steuern[i];
                    if (!steuerzeile.UmsatzsteuerCalculate.IsAnzahlungsrechnung)
                    {
                        var tpBelegrabatt = decimal.Subtract(summeInternProSteuercode[i], new decimal(SageMath.Round(Convert.ToDouble(summeInternProSteuercode[i]) * this.GesamtRabattImBelegInProzent / 100d, 4)));
                        if (decimal.Compare(Math.Abs(posrabatt), Math.Abs(tpBelegrabatt)) < 0)
                        {
                            posrabatt = tpBelegrabatt;
                            idMax = i;
                        }
                    }
                }

                for (int i = 0; i <= this.Steuern.Count - 1; i++)
                {
                    BelegCalculateSteuer steuerzeile = this.Steuern[i];
                    if (i == idMax)
                    {
                        if (steuerMitInit[i] != null)
                        {
                            steuerMitInit[i].GesamtpreisIntern = decimal.Subtract(steuerMitInit[i].GesamtpreisIntern, sumSteuerbasis);
                            steuerMitInit[i].GesamtpreisInternEw = steuerMitInit[i].GesamtpreisIntern;
                        }

                        steuerzeile.Basisbetrag = decimal.Subtract(steuerzeile.Basisbetrag, sumSteuerbasis);
                    }
                }
            }

            if (!this.HatBruttopreise)
            {
                // Arbeitsschleife für Nettopreise
                this.Steuerbetrag = decimal.Zero;
                // The loop runs backward so RemoveAt does not shift lines that are still to be
                // visited.
                for (int i = this.Steuern.Count - 1; i >= 0; i += -1)
                {
                    // Berechnung des Steuerbetrags auf der Steuerbasis
                    BelegCalculateSteuer steuerzeile = this.Steuern[i];
                    steuerzeile.Steuerbetrag = steuerzeile.UmsatzsteuerCalculate.GetSteuerNetto(
                        steuerzeile.Basisbetrag,
                        this.Periode);

                    this.Steuerbetrag = decimal.Add(this.Steuerbetrag, steuerzeile.Steuerbetrag);
                    // Lines with zero tax and zero base are removed unless their code belongs to
                    // an article in this document.
                    if (decimal.Compare(steuerzeile.Steuerbetrag, decimal.Zero) == 0
                        & decimal.Compare(steuerzeile.Basisbetrag, decimal.Zero) == 0
                        && !this.UniqueSteuerCodesImBeleg.Contains(SageHelper.ToString(steuerzeile.Steuercode)))
                    {
                        this.Steuern.RemoveAt(i);
                    }
                }

                // Abschluss mit dem Bruttobetrag des Beleg (für den Skonto).
                this.Bruttobetrag = decimal.Add(this.Nettobetrag, this.Steuerbetrag);
            }
            else
            {
                for (int i = this.Steuern.Count - 1; i >= 0; i += -1)
                {
                    BelegCalculateSteuer steuerzeile = this.Steuern[i];
                    
                    // Leere Steuerzeilen entfernen
                    if (decimal.Compare(steuerzeile.Steuerbetrag, decimal.Zero) == 0
                        & decimal.Compare(steuerzeile.Basisbetrag, decimal.Zero) == 0
                        && !this.UniqueSteuerCodesImBeleg.Contains(SageHelper.ToString(steuerzeile.Steuercode)))
                    {
                        this.Steuern.RemoveAt(i);
                    }
                }
            }

            // Without foreign currency the base currency values equal the document values.
            this.NettobetragEw = this.Nettobetrag;
            this.BruttobetragEw = this.Bruttobetrag;
        }

        /// <summary>
        ///     Do compute consequence of user parameter about an Bruttorechnung
        /// </summary>
        private void HandleBruttoBeleg()
        {
            var triviale = default(decimal);
            if (this.HatBruttopreise && this.Nettobetrag != triviale && this.GesamtBruttoRabattiert != decimal.Zero
                && this.BruttoCalculatePos.Count > 0)
            {
                // The amount to distribute is the negated Nettobetrag. It is distributed only with
                // gross prices, a nonzero net, nonzero GesamtBruttoRabattiert and at least one
                // collected position.
                decimal bruttoverteilungsbetrag = triviale - this.Nettobetrag;
                this.CalculateBruttoVerteilung(bruttoverteilungsbetrag);
            }
        }

        private void HandleBruttoBetragSkonto()
        {
            // Skontobetragsanteil, der auf nicht-skontofähige Positionen zurückzuführen ist
            this.BruttobetragNichtSkontierfaehig = decimal.Zero;
            decimal nichtSkontoNegativ;
            nichtSkontoNegativ = default(decimal);
            decimal nichtSkontoPositiv;
            nichtSkontoPositiv = default(decimal);
            this.GetAnteileNichtSkontierfaehig(ref nichtSkontoNegativ, ref nichtSkontoPositiv);

            // The non-discountable share is limited to the gross amount. For a sales down payment
            // invoice without work progress the whole gross amount is non-discountable; a zero or
            // negative gross gives zero.
            if (this.Bruttobetrag > decimal.Zero)
            {
                this.BruttobetragNichtSkontierfaehig = nichtSkontoPositiv;
                if (this.BruttobetragNichtSkontierfaehig > this.Bruttobetrag
                    || (this.ErfassungsartCalculate == ErfassungsartCalculate.Verkauf
                        & this.ProjektAnzahlungsRechnungOhneLeistung))
                {
                    this.BruttobetragNichtSkontierfaehig = this.Bruttobetrag;
                }
            }
            else if (decimal.Compare(this.Bruttobetrag, decimal.Zero) <= 0)
            {
                this.BruttobetragNichtSkontierfaehig = decimal.Zero;
            }
        }

        /// <summary>
        ///     Do compute consequence of user parameter (rabatt aufteilung, etc.) about an rabattierung
        /// </summary>
        private void HandleRabattAufteilung()
        {
            foreach (BelegpositionCalculate pos in this.Positionen)
            {
                if (pos.IstPositionstypWirkung(PositionstypWirkungCalculate.ArtikelMitWirkungBelegsumme))
                {
                    // Every position that affects the document sum starts from its plain total;
                    // only discountable or purchase articles are reduced further.
                    pos.GesamtpreisIntern = pos.Gesamtpreis;

                    if (pos.PositionstypCalculate == PositionstypCalculate.Artikel)
                    {

                        bool differenzvorhanden = false;
                        if (pos.VkIstRabattfaehig | this.ErfassungsartCalculate == ErfassungsartCalculate.Einkauf)
                        {
                            pos.GesamtpreisIntern = pos.Gesamtpreis - pos.RabattBetrag;

                            // hier interne, prozentuale Rabattierung!
                            pos.GesamtpreisIntern = pos.GesamtpreisIntern * pos.ZwischensummeRabatt / new decimal(100);

                            if (pos.ZwischensummeRabatt != new decimal(100))
                            {
                                differenzvorhanden = true;
                            }

                            // Hier interne, anteilige Gesamtrabattierung (<>0) des Beleg
                            if (this.GesamtRabattImBelegInProzent != 0.0d)
                            {
                                // The overall discount percentage is applied to each discountable
                                // article, rounded to 4 decimals.
                                pos.GesamtpreisIntern -=
                                    new decimal(
                                        SageMath.Round(
                                            Convert.ToDouble(pos.GesamtpreisIntern) * this.GesamtRabattImBelegInProzent / 100d,
                                            4));

                                differenzvorhanden = true;
                            }
                        }

                        // Position für die Bruttoverteilung merken
                        if (this.HatBruttopreise & differenzvorhanden)
                        {
                            pos.GesamtpreisIntern = this.Currency.Round(pos.GesamtpreisIntern);

                            this.BruttoCalculatePos.Add(pos);
                            this.GesamtBruttoRabattiert += pos.GesamtpreisIntern;
                        }
                    }

                    pos.GesamtpreisIntern = this.Currency.Round(pos.GesamtpreisIntern);
                }
            }
        }

        /// <summary>
        ///     Handles the Rabattierung.
        /// </summary>
        private void HandleRabattierung()
        {
            this.CalculateZwischensummenrabatte();

            foreach (BelegpositionCalculate pos in this.Positionen)
            {
                this.CalculatePosRabatt(this.Conn, pos, this.Periode);
            }

            // These run after all positions have been added to Rabattbasis1 and before the net
            // amount is computed, because CalculateAnteiligerRabattImBeleg reads all three
            // results.
            CalculateRabatt1();
            CalculateRabatt2();
            CalculateRabatt3();
            CalculateAnteiligerRabattImBeleg();

            // Berechne den Nettobetrag
            var rest = this.Zwischensumme - this.Rabattbetrag1 - this.Rabattbetrag2 - this.Rabattbetrag3;
            this.Nettobetrag = rest;

            // Handle rabatt verteilung
            this.HandleRabattAufteilung();
        }

        /// <summary>
        ///     Initialisation des Beleg.
        /// </summary>
        /// <param name="conn">
        ///     Connection für die Datenbankabfragen.
        /// </param>
        /// <param name="periode">
        ///     akt. Perdiode.
        /// </param>
        /// <param name="wkz">
        ///     Währung.
        /// </param>
        /// <param name="steuern">
        ///     Referenz für Positionssteuern.
        /// </param>
        private void Init(SqlConnection conn, int periode, string wkz, BelegCalculateSteuerCollection steuern)
        {
            this.Conn = conn;
            this.Periode = periode;
            // The caller's tax collection is used directly and is changed by the calculation.
            this.Steuern = steuern;

            // BelegSumme
            this.Zwischensumme = decimal.Zero;
            this.VkZwischensummeOhneAnzahlung = decimal.Zero;

            // Komponente: für Rabattberechnung - Zeilensummen
            this.Rabattbasis1 = decimal.Zero;

            // $EW-Zw.Summe
            this.ZwischensummeInternEw = decimal.Zero;

            // Summe der rabattierten Positionen
            this.BelegPosRabattiertSumme = decimal.Zero;

            // Brutto-Summe der rabattierten Positionen
            this.GesamtBruttoRabattiert = decimal.Zero;

            this.Wkz = wkz;

            this.UniqueSteuerCodesImBeleg = new List<string>();

            // Sortierte Positionen für den Brutto-Beleg
            if (this.HatBruttopreise)
            {
                this.BruttoCalculatePos = new BelegCalculatePositionSortiert();
            }
        }

        /// <summary>
        ///     Initialisation des Steuercodes.
        /// </summary>
        private void InitBelegSteuern()
        {
            foreach (BelegCalculateSteuer belegsteuer in this.Steuern)
            {
                // Every existing tax line is reloaded and its base and tax are set to zero, so
                // running the calculation again does not add on top of earlier results.
                var steuerzeile = SageHelper.GetUmsatzSteuer(this.Conn, belegsteuer.Steuercode, this.Wkz);
                belegsteuer.UmsatzsteuerCalculate = steuerzeile;

                // Verarbeitungszeilen
                belegsteuer.Basisbetrag = decimal.Zero;
                belegsteuer.Steuerbetrag = decimal.Zero;
            }
        }

        /// <summary>
        ///     Validate out paramters.
        /// </summary>
        /// <returns></returns>
        private bool Validate()
        {
            bool retVal = false;
            // Periode 0, a missing connection or tax collection, and an empty currency code cause
            // Calculate to return false before any value changes.
            if (this.Steuern != null && this.Conn != null && this.Periode != 0 && !string.IsNullOrEmpty(this.Wkz))
            {
                retVal = true;
            }

            return retVal;
        }

        #endregion
    }
}
