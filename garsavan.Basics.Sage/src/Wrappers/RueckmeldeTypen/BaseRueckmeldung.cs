/*
 * Common base for the feedback types. The constructor initialises the inherited feedback with the
 * Mandant and copies the shared settings, and each derived constructor then adds its own fields.
 * Load, Delete and Save forward to the inherited methods.
 */
using garsavan.Basics.Sage.Wrappers.PPS;
using garsavan.Basics.Sage.Wrappers.RueckmeldeTypSettings;
using Sagede.OfficeLine.Engine;
using System;

namespace garsavan.Basics.Sage.Wrappers.RueckmeldeTypen
{
    public abstract class BaseRueckmeldung : RueckmeldungInternal
    {

        protected BaseRueckmeldung(Mandant mandant, BaseSettings settings)
        {
            // Init runs with the Mandant before ParseSettings, because the year fallback there
            // reads this.Mandant.
            base.Init(mandant);
            this.ParseSettings(settings);
        }

        private void ParseSettings(BaseSettings settings)
        {
            this.RueckmeldungTyp = settings.RueckmeldeTyp;
            // A MandantenJahr of 0 means unset; the year is then taken from the period that
            // contains today's date.
            if (settings.MandantenJahr != 0)
            {
                this.MandantenJahr = settings.MandantenJahr;
            }
            else
            {
                this.MandantenJahr = (short)this.Mandant.PeriodenManager.Perioden.Date2Periode(DateTime.Today).Jahr;
            }
            this.BelegHandle = settings.BelegHandle;
            this.BelegPositionsHandle = settings.BelegPositionsHandle;
            this.DatumZeitStart = settings.DatumZeitStart;
            this.DatumZeitEnde = settings.DatumZeitEnde;
            this.IstVerursacherManuell = settings.IstVerusacherManuell;
            this.Menge = settings.Menge;
            this.MengeGut = settings.MengeGut;
            this.Referenz = settings.Referenz;
            this.ZusatzText = settings.Zusatztext;
            // A nonzero Einzelpreis marks the price as manual. A value of 0 leaves the price
            // untouched, so a manual price of 0 cannot be set this way.
            if (settings.Einzelpreis != 0)
            {
                this.IstEinzelpreisManuell = true;
                this.EinzelpreisIst = settings.Einzelpreis; ;
            }

            switch (this.RueckmeldungTyp)
            {
                // Standstills carry no quantities: a positive Menge or MengeGut becomes 0, so
                // Menge 5 turns into 0, while negative values pass through unchanged.
                case RueckmeldeTyp.Stillstand:
                    if (this.Menge > 0)
                    {
                        this.Menge = 0;
                    }
                    if (this.MengeGut > 0)
                    {
                        this.MengeGut = 0;
                    }
                    break;
            }
        }

        public bool Load(int rueckmeldungshandle, int batchhandle = 0) => base.Load(rueckmeldungshandle, batchhandle);

        public bool Delete(bool usetransaction = true) => base.Delete(usetransaction);

        /// <summary>
        /// Loads the record by id first; if Load returns false, the &amp;&amp; skips Delete and
        /// false is returned.
        /// </summary>
        public bool Delete(int rueckmeldeid, bool usetransaction = true) => this.Load(rueckmeldeid) && this.Delete(usetransaction);

        public bool Save(bool useTransaction = true, bool updateBelegKopf = true) => base.Save(useTransaction, updateBelegKopf);
    }
}
