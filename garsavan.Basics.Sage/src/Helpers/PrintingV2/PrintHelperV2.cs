/*
 * Prints Sage documents by building PrintEngineOptions for each print document (Druckbeleg) and
 * calling PrintEngine.PrintReportAsync, and also prints dunning letters through the Rewe
 * application. The batch path reads a flag row with mark 6, loads the matching print document from
 * the document's sales print process, prints it and optionally sets the mark to 7. The
 * all-documents path prints every print document that DruckHelper returns for the document. One
 * SageBelegPrintOptions object is shared by all print documents of a document, which is why its
 * DMS flag is switched off for copies and then restored.
 */
#nullable enable

using System;
using System.Security;
using System.Threading.Tasks;
using garsavan.Basics.Core.Helpers;
using garsavan.Logging;
using Sagede.Core.Tools;
using Sagede.OfficeLine.Data.Entities.Main;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Shared;
using Sagede.OfficeLine.Wawi.BelegEngine;
using Sagede.OfficeLine.Wawi.Tools;
using Sagede.Shared.RealTimeData.Common;

namespace garsavan.Basics.Sage.Helpers.PrintingV2
{
    public static class PrintHelperV2
    {
        /// <summary>
        /// Prints one print document of a document only if it is flagged with mark 6 in
        /// KHKDruckbelegeKennzeichen. Returns false if no such row exists, no print document
        /// matches the document's sales print process or the print fails.
        /// </summary>
        public static async Task<bool> PrintBelegViaStapelAsync(Mandant mandant,
                                                                Beleg beleg,
                                                                short druckbeleg,
                                                                short druckindex,
                                                                bool updateDruckStatus,
                                                                PrintMode printMode,
                                                                SageBelegPrintOptions? belegPrintOptions = null)
        {
            // Looks up the flag row for this document, print document and index, limited to mark
            // 6. The type column is matched against the document's Erfassungsart cast to short.
            string sql = $@"
				SELECT * 
				FROM KHKDruckbelegeKennzeichen 
				WHERE Mandant = {mandant.Id} 
				AND BelID = {beleg.Handle} 
				AND Druckbeleg = {druckbeleg}
				AND Typ = {(short)beleg.Erfassungsart} 
				AND Druckindex = {druckindex}
				AND Druckkennzeichen = 6";
            var druckTan = 0;
            short exemplare = 0;
            using (var rdr = mandant.MainDevice.Connection.AdoNet.CreateSqlStringCommand(sql).ExecuteReader())
            {
                // Only the first row is read; with no row, druckTan and exemplare stay 0.
                if (rdr.Read())
                {
                    druckTan = rdr.GetInt32("DruckbelegTAN");
                    exemplare = rdr.GetInt16("Exemplare");
                }
            }

            // The product is zero when either value is zero, for example when there is no flag row
            // (TAN 0) or when a row has 0 copies. Decimal keeps the multiplication from
            // overflowing int. In both cases nothing is printed and false is returned.
            if (((decimal)druckTan * (decimal)exemplare) == 0)
                return false;

            // The print document definition is found by its TAN within the document's sales print
            // process (VKDruckprozess).
            sql = $@"
				SELECT * 
				FROM KHKDruckprozesseDruckbelege2 
				WHERE TAN = {druckTan}
				AND DruckprozessTAN = {beleg.VKDruckprozess}";
            Druckbeleg druckbelegItem;
            using (var rdr = mandant.MainDevice.Connection.AdoNet.CreateSqlStringCommand(sql).ExecuteReader())
            {
                if (rdr.Read())
                {
                    druckbelegItem = new Druckbeleg(rdr);
                    DruckHelper.DruckbelegZuordnung(mandant, druckbelegItem);
                }
                else
                {
                    return false;
                }
            }

            // The copy count from the flag row replaces whatever Exemplare the loaded definition
            // carries.
            druckbelegItem.Exemplare = exemplare;
            if (belegPrintOptions == null)
            {
                belegPrintOptions = SageBelegPrintOptions.InitFromBelegobjekt(mandant, beleg);
            }

            var task=    PrintBelegViaDruckBelegInternalAsync(mandant, beleg, belegPrintOptions,druckbelegItem,printMode);
            if (!await task)
                return false;

            // The mark becomes 7 only after the print has succeeded; a failed print keeps mark 6,
            // so the document is printed again with the next batch.
            if (updateDruckStatus)
            {
                // Sets mark 7 with today's date as yyyyMMdd and the user name, doubling single
                // quotes so the name stays inside the SQL string literal. The WHERE clause has no
                // Druckkennzeichen condition, so the row is matched by its key alone.
                sql = $@"
					UPDATE KHKDruckbelegeKennzeichen
					SET
					Druckkennzeichen = 7,
					Datum            = '{DateTime.Today:yyyyMMdd}',
					Mitarbeiter      = '{mandant.Benutzer.Name?.Replace("'", "''")}'

					WHERE Mandant    = {mandant.Id} 
					AND   BelID      = {beleg.Handle} 
					AND   Druckbeleg = {druckbeleg}
					AND   Typ        = {(short)beleg.Erfassungsart} 
					AND   Druckindex = {druckindex}";
                mandant.MainDevice.Connection.AdoNet.CreateSqlStringCommand(sql).ExecuteNonQuery();
            }

            return true;
        }


        /// <summary>
        /// Async entry point that prints every print document of the document. A null options
        /// argument is passed through and is then built from the document.
        /// </summary>
        public static async Task<bool> PrintBelegViaDruckBelegAsync(Mandant mandant,
                Beleg beleg,
             
        PrintMode printMode,
                SageBelegPrintOptions? belegprintoptions = null)
        {
                var task =     PrintBelegViaDruckBelegeInternalAsync(mandant, beleg, belegprintoptions,printMode);
                return await task;
        }
            
        
     
        /// <summary>
        /// Synchronous variant of the same path. It blocks the calling thread until all print
        /// documents are done, and GetAwaiter().GetResult() rethrows a failure as the original
        /// exception rather than an AggregateException.
        /// </summary>
        public static bool PrintBelegViaDruckBeleg(Mandant mandant,
                                                   Beleg beleg,
                                                   
                                             
                                                        PrintMode printMode,
                                                   SageBelegPrintOptions? belegprintoptions = null)
        {
            return PrintBelegViaDruckBelegeInternalAsync(mandant, beleg, belegprintoptions,
                                                                printMode).GetAwaiter().GetResult();
        }


        /// <summary>
        /// Prints one print document in up to two runs on the same engine. The first run uses the
        /// original settings; when Exemplare is above 1, a second run is made as a copy. Example:
        /// Exemplare 3 with Original set gives AnzahlKopien 2, and with Original not set it gives
        /// 3. With Exemplare 0 or 1, only the first run happens.
        /// </summary>
        private static async Task<bool> PrintBelegViaDruckBelegInternalAsync(Mandant mandant,
                                                                                       Beleg beleg,
                                                                                       SageBelegPrintOptions belegprintoptions,
                                                                                       Druckbeleg druckbeleg,
                                                                                       PrintMode printMode)
        {
            var options = PrintEngineOptions.FromDruckBeleg(mandant, druckbeleg, printMode);
            var printEngine = new PrintEngine(options, belegprintoptions);

            var succ = await printEngine.PrintReportAsync(druckbeleg.Berichtname);
            // A failed first run skips the copies, so copies are never printed without the first
            // print.
            if (!succ)
                return false;
            
            if (druckbeleg.Exemplare > 1)
            {

                // Copies must not be archived again, so DMS archiving is turned off on the shared
                // options for the copies and set back for later print documents of the same
                // document.
                var doDmsArchiving = belegprintoptions.DoDmsArchiving;
                belegprintoptions.DoDmsArchiving = false;
                options.IstKopie = true;
                options.AnzahlKopien = druckbeleg.Exemplare - (druckbeleg.Original ? 1 : 0);

                var succ2 = await printEngine.PrintReportAsync(druckbeleg.Berichtname);
                // The flag is restored before succ2 is checked, so it is back even when the copy
                // print returns false. An exception thrown by the copy print leaves it false.
                belegprintoptions.DoDmsArchiving = doDmsArchiving;
                if (!succ2)
                    return false;
            }

            return true;
        }


        /// <summary>
        /// Prints every print document of the document in turn. Returns false if any of them
        /// failed; the others are printed all the same.
        /// </summary>
        private static async Task<bool> PrintBelegViaDruckBelegeInternalAsync(Mandant mandant,
                                                                              Beleg beleg,
                                                                              SageBelegPrintOptions? belegprintoptions,
                                                                             
                                                                              PrintMode printMode)
        {
            // Built once and shared by all print documents printed in the loop below.
            belegprintoptions ??= SageBelegPrintOptions.InitFromBelegobjekt(mandant, beleg);

            var druckBelege = DruckHelper.Druckbelege(mandant, beleg);
            var printed = true;
            foreach (var druckbeleg in druckBelege)
            {
                // The compound &= evaluates its right side on every pass, so every print document
                // is printed even after an earlier one failed.
                printed &= await PrintBelegViaDruckBelegInternalAsync(mandant, beleg, belegprintoptions, druckbeleg, printMode);
            }

            return printed;
        }


        /// <summary>
        /// The client must be logged in with the Rewe token; otherwise an error is logged and false
        /// is returned before anything is printed. New options for the given mode are built with
        /// ApplicationId Rewe. The dunning TAN, dunning batch TAN and language are then added to
        /// the engine as named parameters before the report is printed, by default
        /// rptFibuMAMahnung.Sage.Rewe.
        /// </summary>
        public static async Task<bool> PrintMahnung(Mandant mandant, MWMahnungenItem mahnungItem,
            PrintEngineOptions options, PrintMode printMode,     
            string sprache = "D", string reportname = "rptFibuMAMahnung.Sage.Rewe",
                                                      SageBelegPrintOptions? sagebelegoptions = null)
        {
            // Without options, a bare SageBelegPrintOptions for the client is used, so document
            // data such as Beleg or FileName stays unset.
            if (sagebelegoptions == null)
                sagebelegoptions = new SageBelegPrintOptions(mandant);

            if (mandant.ApplicationToken != ApplicationToken.Rewe)
            {
                Log.Error($"PrintMahnung Mahnungsdruck ist nur mit ApplicationToken Rewe möglich. Der Angemeldetet Mandant hat das Token: {mandant.ApplicationToken}");
                return false;
            }

            var printoptions = new PrintEngineOptions(mandant, printMode)
            {
                ApplicationId = "Rewe",
            };


            var engine = new PrintEngine(printoptions, sagebelegoptions);
            var stapelnamedParams = SagePrintFunctions.GetMahnungNamedParameters(mahnungItem.TANMahnung, mahnungItem.TANMahnstapel, sprache);

            stapelnamedParams.ForEach(x => { engine.TryAddNamedParameter(x, true); });

            var success = await engine.PrintReportAsync(reportname);
            return success;

        }
    }
}
