/*
 * Holds one demand cause of a production order as read from a database row, adding a stock
 * quantity, a date and feedback and batch handles to the base class. VerursacherRead maps the
 * reader columns onto the properties. Only for rows without a feedback handle does it also fetch a
 * date from the sales order position or the production order named by the handle.
 * MemberwiseCopyFrom copies the stored values from another instance.
 */
using System;
using Sagede.OfficeLine.Data;
using Sagede.Core.Tools;
using Sagede.OfficeLine.Wawi.Basic;
using Sagede.OfficeLine.Wawi.LagerEngine;
using Sagede.OfficeLine.Engine;


namespace garsavan.Basics.Sage.Wrappers.PPS
{
    /// <summary>
    /// Liste der von einem FA-verbrauchten/produzierten Verursacher (z.b. verbrauchtes KHK-Material, etc)
    /// </summary>
    public class Verursacher : BedarfVerursacherBasis
    {

        /// <summary>
        /// The mandant is used only for the date lookups, and the method returns true whenever the
        /// column reads succeed.
        /// </summary>
        internal bool VerursacherRead(Mandant mandant, IGenericReader readerVerursacher)
        {

            VerursacherHandle = readerVerursacher.GetInt32("VerursacherId");
            VerursacherTyp = (Sagede.OfficeLine.Wawi.Tools.DispositionBedarfsverursacher)readerVerursacher.GetInt16("Verursachertyp");
            ReferenzHandle = readerVerursacher.GetInt32("ReferenzID");
            MengeBasis = readerVerursacher.GetDecimal("MengeBasis");
            this.RueckmeldungsHandle = readerVerursacher.GetInt32("RueckmeldungID");
            this.BatchHandle = readerVerursacher.GetInt32("BatchID");

            // Rows tied to a feedback leave Termin untouched. Other rows take the delivery date of
            // the sales order position or the planned end date of the production order, with today
            // passed as the lookup default. Every other cause type simply gets today.
            if (this.RueckmeldungsHandle == 0)
            {
                switch (VerursacherTyp)
                {
                    case Sagede.OfficeLine.Wawi.Tools.DispositionBedarfsverursacher.VerkaufsAuftrag:
                        Termin = mandant.MainDevice.Lookup.GetDateTime("Liefertermin", "KHKVkBelegePositionen", "Mandant = " + Convert.ToString(mandant.Id) + " AND BelPosId = " + Convert.ToString(VerursacherHandle), System.DateTime.Today);
                        break;

                    case Sagede.OfficeLine.Wawi.Tools.DispositionBedarfsverursacher.KHKFertigung:
                        Termin = mandant.MainDevice.Lookup.GetDateTime("Sollendtermin", "KHKPpsFaBelege", "Mandant = " + Convert.ToString(mandant.Id) + " AND BelId = " + Convert.ToString(VerursacherHandle), System.DateTime.Today);
                        break;

                    default:
                        Termin = System.DateTime.Today;
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Kopiert die Eigenschaften von <paramref name="verursacherSource"/> auf die aktuelle Instanz
        /// </summary>
        /// <param name="verursacherSource"><see cref="Verursacher"/>-Instanz, deren Eigenschaften kopiert werden sollen</param>
        public void MemberwiseCopyFrom(Verursacher verursacherSource)
        {
            // MengeBasisZugeordnet and MengeBasisSollFromFA are not copied, so the target keeps
            // its own values for both.
            VerursacherHandle = verursacherSource.VerursacherHandle;            
            VerursacherTyp = verursacherSource.VerursacherTyp;            
            ReferenzHandle = verursacherSource.ReferenzHandle;
            ReferenzSubHandle = verursacherSource.ReferenzSubHandle;
            MengeBasis = verursacherSource.MengeBasis;
            MengeLager = verursacherSource.MengeLager;            
            RueckmeldungsHandle = verursacherSource.RueckmeldungsHandle;
            BatchHandle = verursacherSource.BatchHandle;
            Termin = verursacherSource.Termin;
        }

        /// <summary>
        /// Lagermenge
        /// </summary>
        public decimal MengeLager { get; set; }

        /// <summary>
        /// MengeBasisZugeordnet
        /// </summary>
        public decimal MengeBasisZugeordnet { get; set; }

        /// <summary>
        /// MengeBasisSollFromFA
        /// </summary>
        public decimal MengeBasisSollFromFA { get; set; }

        /// <summary>
        /// Termin
        /// </summary>
        public System.DateTime Termin { get; set; }

        /// <summary>
        /// RueckmeldungsHandle
        /// </summary>
        public int RueckmeldungsHandle { get; set; }

        /// <summary>
        /// BatchHandle
        /// </summary>
        public int BatchHandle { get; set; }
    } 
} 
