/*
 * Collects the document data that printing a Sage sales or purchase document needs: key and
 * number, type, year, language, report and file name, default report, tax code display rule,
 * e-invoice settings and DMS archiving settings. InitFromBelegobjekt fills these from a loaded
 * Beleg. InitFromBelId, InitFromVkEntity and InitFromEkEntity first load a Beleg by id and
 * delegate to it, returning null when the load fails. Filling runs several database lookups
 * through the client's connection and SagePrintFunctions. The public constructor alone sets only
 * the client and leaves every other value at its default.
 */
using System.Linq;
using System;
using garsavan.Basics.Core.Helpers;
using Sagede.Core.Tools;
using Sagede.OfficeLine.Data.Entities.Main;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Wawi.BelegEngine;
using Sagede.OfficeLine.Wawi.Tools;
using garsavan.Logging;

namespace garsavan.Basics.Sage.Helpers.PrintingV2
{   

    public class SageBelegPrintOptions
    {
        public Erfassungsart Erfassungsart { get; set; } = Erfassungsart.Verkauf;
        public int BelId { get; set; }

        public int Belegnummer { get; set; }
      
        public string Belegart { get; set; } = "";
        public string Sprache { get; set; } = "D";
        /// <summary>
        /// Defaults to the current calendar year at construction time, stored as short.
        /// </summary>
        public short Belegjahr { get; set; } = (short) DateTime.Today.Year;

        public string FileExtension { get; set; } = ".pdf";

        public string FileName { get; set; }

        public Mandant? Mandant { get; set; }
        public Beleg? Beleg { get; set; }

        public string ReportBezeichnung { get; set; }

        public bool IstSchlussrechnungInErfassung { get; set; }
        public ERechnungTyp ERechnungTyp { get; set; }
        public ERechnungAusgabe ERechnungAusgabe { get; set; }

        public bool IsERechnungRelevant => ERechnungTyp != ERechnungTyp.Nicht ||
                                           ERechnungAusgabe != ERechnungAusgabe.Nicht;

        public bool SupressMissingEInvoiceExportPathException { get; set; } = true;
        public dynamic? DmsArchiveLink { get; set; }

        public bool DoDmsArchiving { get; set; }

        public string? DmsUser { get; set; }

        public string? DmsPassword { get; set; }

        /// <summary>
        /// Flag ob es wirklich eine Dms-Verknüpfung gibt.
        /// </summary>
        public bool HasDmsLink => DmsArchiveLink != null;

        /// <summary>
        /// Wenn Sage die System-Option besitzt, dass der Steuercode am Ausdruck auszuweisen ist, dann wird sie hier übernommen.
        /// Das ist dann notwendig, wenn in einem Beleg verschiedene Steuersätze enthalten sind, damit auf dem Ausdruck
        /// ausgewiesen wird, wie er sich berechnet.
        /// </summary>
        public bool SteuerCodeAusweisen { get; set; }

        /// <summary>
        /// Beinhaltet den voreingestellten Bericht aus dem Druckauftrag.
        /// </summary>
        public string DefaultReport { get; set; }

        public string FormularVariante { get; set; }


        /// <summary>
        /// Reads the Wert column of the client's system option row with Eigenschaft 40062. With
        /// value 1, a non-positive belId gives true without a query; otherwise the result is true
        /// only when the positions with PosType 1 or 4 carry more than one distinct non-null tax
        /// code. Any other value gives true only for 0. Example: value 1 and tax codes 1, 1, 2 give
        /// two distinct codes, so HasMultiSCs is -1; value 2 gives false.
        /// </summary>
        private bool GetScAusweisen(int belId, bool istVerkauf)
        {

            var systemOptionsSteuerCodeAusweisen = Mandant.MainDevice.Connection.AdoNet.Lookup.GetInt32("Wert", "KHKMandanten",
                                                                                                        $"Eigenschaft=40062 and Mandant={Mandant.Id}");

            switch (systemOptionsSteuerCodeAusweisen)
            {
                case 1:
                    if (belId <= 0)
                        return true;
                    // The positions table, KHKVKBelegePositionen or KHKEKBelegePositionen, is
                    // chosen by istVerkauf. READUNCOMMITTED reads without waiting on locks, so
                    // uncommitted positions can be counted.
                    using (var rdr = Mandant.MainDevice.Connection.AdoNet.ExecuteReader(
                                                                                        $@"
                        IF EXISTS(
	                        SELECT COUNT(DISTINCT BP.Steuercode)
	                        FROM KHK{(istVerkauf ? "VK" : "EK")}BelegePositionen BP WITH(READUNCOMMITTED)
	                        WHERE BP.Mandant = {this.Mandant.Id} AND BP.BelID = {belId} AND BP.PosType IN (1, 4) AND BP.Steuercode IS NOT NULL
	                        HAVING COUNT(DISTINCT BP.Steuercode) > 1)
                        SELECT HasMultiSCs = -1
                        ELSE
                        SELECT HasMultiSCs = 0"))
                    {
                        // If no row is returned, the tax code is shown.
                        if (!rdr.Read())
                            return true;
                        return rdr.GetValue("HasMultiSCs").ToBoolean();
                    }

                default:
                    return systemOptionsSteuerCodeAusweisen == 0;
            }
        }

        /// <summary>
        /// Only the client is set; every other value keeps its default until a factory fills it.
        /// </summary>
        public SageBelegPrintOptions(Mandant mandant)
        {
            this.Mandant = mandant;
        }


        public static SageBelegPrintOptions InitFromBelId(Mandant mandant,
                                                   Erfassungsart erfassungsart,
                                                   int belid)
        {
            // When Load fails, null is returned instead of options.
            var beleg = new Beleg(mandant, erfassungsart);
            if (beleg.Load(belid))
            {
                return InitFromBelegobjekt(mandant, beleg);
            }

            return null;
        }



        public static SageBelegPrintOptions InitFromBelegobjekt(Mandant mandant, 
                                                                 Beleg beleg)
        {
            var item = new SageBelegPrintOptions(mandant);

            // A null beleg is logged and yields null rather than an exception; the item created
            // above is dropped.
            if (beleg == null)
            {
                Log.Error("SageBelegOptions.InitFromBelegobjekt Beleg Item is null");
                return null;
            }

            // Beleg must be set before GetReportBezeichnung, which reads it, and ReportBezeichnung
            // must be set before FileName, which is built from it plus FileExtension. The order of
            // these assignments therefore matters.
            item.Beleg = beleg;
            item.BelId = beleg.Handle;
            item.Erfassungsart = beleg.Erfassungsart;
            item.Sprache = beleg.Sprache;
            item.Belegart = beleg.Belegart.Bezeichnung;
            item.Belegjahr = beleg.Belegjahr;
            item.Belegnummer = beleg.Belegnummer;
            item.FormularVariante = beleg.Formularvariante;
            // The flag makes the tax code check read sales positions for Verkauf and purchase
            // positions for any other Erfassungsart.
            item.SteuerCodeAusweisen = item.GetScAusweisen(beleg.Handle, beleg.Erfassungsart == Erfassungsart.Verkauf);
            item.ReportBezeichnung = item.GetReportBezeichnung();
            item.FileName =  (item.ReportBezeichnung + item.FileExtension).GetSageSafeFilename();
            item.DefaultReport = GetDefaultReport(mandant, beleg);
            // Reads the e-invoice settings of the document's A0Konto account; if no account is
            // found, both e-invoice values keep their previous values.
            item.SetERechnungData(beleg.A0Konto);
            return item;
        }


        /// <summary>
        /// Finds the document's default print process and takes the first report name in it; a null
        /// or empty list gives an empty string.
        /// </summary>
        public static string GetDefaultReport(Mandant mandant, Beleg beleg)
        {
            var defaultDruckprozessId = 
                SagePrintFunctions.GetDefaultDruckprozessId(mandant,
                                                            beleg.Erfassungsart == Erfassungsart.Verkauf,
                                                            beleg.Handle);
            var reportnames = SagePrintFunctions.GetReportNamesInDruckprozess(mandant, defaultDruckprozessId, beleg.Erfassungsart == Erfassungsart.Verkauf);
            var defaultReport = reportnames?.FirstOrDefault() ?? string.Empty;
            return defaultReport;
        }

        /// <summary>
        /// Nimmt den ersten gefundenen Bericht in der Druckreporthierachie, falls gefunden
        /// </summary>
        /// <param name="mandant"></param>
        /// <param name="druckprozessId"></param>
        /// <param name="istVerkauf"></param>
        /// <returns></returns>
        public static string GetFirstReportInDruckprozess(Mandant mandant, int druckprozessId, bool istVerkauf)
        {
            var reportnames = SagePrintFunctions.GetReportNamesInDruckprozess(mandant, druckprozessId, istVerkauf);
            var defaultReport = reportnames?.FirstOrDefault() ?? string.Empty;
            return defaultReport;
        }

        /// <summary>
        /// A missing value on the account maps to Nicht. A set value is cast from the account's
        /// numeric value, so the account's numbering and the enum values must line up.
        /// </summary>
        private void SetERechnungData(string a0Konto)
        {
            if (this.Mandant.MainDevice.Entities.Kontokorrent.GetItem(a0Konto, Mandant.Id) is { } a0kKonto)
            {
                if (!a0kKonto.ERechnungAusgabe.HasValue)
                    this.ERechnungAusgabe = ERechnungAusgabe.Nicht;
                else
                    this.ERechnungAusgabe = (ERechnungAusgabe)a0kKonto.ERechnungAusgabeValue;

                if (!a0kKonto.ERechnungTyp.HasValue)
                    this.ERechnungTyp = ERechnungTyp.Nicht;
                else
                    this.ERechnungTyp = (ERechnungTyp)a0kKonto.ERechnungTypValue;
            }
        }


        /// <summary>
        /// Factory init variante für VK. Du kannst auch die <see cref="InitFromBelegobjekt"/> verwenden, wenn du das
        /// den <see cref="Erfassungsart"/> korrekt bestimmen kannst.
        /// </summary>
        /// <param name="mandant"></param>
        /// <param name="erfassungsart"></param>
        /// <param name="belegentity"></param>
        /// <returns></returns>
        public static SageBelegPrintOptions InitFromVkEntity(Mandant mandant,
                                                      Erfassungsart erfassungsart,
                                                      VKBelegeItem belegentity)
        {
            // A null entity is logged and yields null. Otherwise the document is loaded by the
            // entity's BelID with the Erfassungsart the caller passes, and null is returned if the
            // load fails.
            if (belegentity == null)
            {
                Log.Error("SageBelegOptions.InitFromVkEntity Beleg Item is null");
                return null;
            }

            var beleg = new Beleg(mandant, erfassungsart);
            if (beleg.Load(belegentity.BelID))
            {
                return InitFromBelegobjekt(mandant, beleg);
            }

            return null;

        }


        /// <summary>
        /// Factory init variante für EK. Du kannst auch die <see cref="InitFromBelegobjekt"/> verwenden, wenn du das
        /// den <see cref="Erfassungsart"/> korrekt bestimmen kannst.
        /// </summary>
        /// <param name="mandant"></param>
        /// <param name="erfassungsart"></param>
        /// <param name="belegentity"></param>
        /// <returns></returns>
        public static SageBelegPrintOptions InitFromEkEntity(Mandant mandant,
                                                       Erfassungsart erfassungsart,
                                                       EKBelegeItem belegentity)
        {
            // Works like InitFromVkEntity for purchase entities: a null entity or a failed load
            // returns null.
            if (belegentity == null)
            {
                Log.Error("SageBelegOptions.InitFromEKEntity Beleg Item is null");
                return null;
            }

            var beleg = new Beleg(mandant, erfassungsart);
            if (beleg.Load(belegentity.BelID))
            {
                return InitFromBelegobjekt(mandant, beleg);
            }

            return null;
        }

        /// <summary>
        /// Reads Beleg without a null check, so Beleg must be set first, as InitFromBelegobjekt
        /// does. The text comes from SagePrintFunctions.GetBelegBezeichnung for the document's
        /// handle and direction.
        /// </summary>
        public string GetReportBezeichnung()
        {
            var buchungsschluessel = SagePrintFunctions.GetBelegBezeichnung(Mandant, Beleg.Erfassungsart == Erfassungsart.Verkauf, Beleg.Handle);

            return buchungsschluessel;
        }
    }
}
