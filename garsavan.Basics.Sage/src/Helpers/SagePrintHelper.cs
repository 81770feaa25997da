/*
 * Exports a sales or purchase document to one or more PDF files in temporary folders. The four
 * public overloads all forward to one internal method. That method takes its report list either
 * from an explicit report name or from a print process, and asks GetDefaultDruckrpozessId for the
 * process when none is given. The PDF name comes from the caller's file name or from
 * GetBelegBezeichnung, cleaned by GetSafeFilename. Errors are caught and handed back through the
 * out exception, so callers check the bool instead of catching.
 */
using Newtonsoft.Json.Linq;
using Sagede.Core.Tools;
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Wawi.BelegProxyEngine;
using garsavan.Basics.Core.CoreExtensions.Datentypen;
using garsavan.Basics.Sage.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace garsavan.Basics.Sage.Helpers
{
    /// <summary>
    /// Holds no state; every member is static and gets the Mandant passed in.
    /// </summary>
    public class SagePrintHelper
    {
        /// <summary>
        /// Legacy-Methode, die noch PrintEngineV1/XpoDocuments benutzt.
        /// </summary>
        [Obsolete("PrintEngineV2 benutzen")]
        public static bool TryExportBelegToPdfIfExists(Sagede.OfficeLine.Engine.Mandant mandant, bool isVk, int belId, int? druckprozessId, out string[] pdfTmpPathFullName, out Exception ex)
            => TryExportBelegToPdfIfExistsInternal(mandant, isVk, belId, null, druckprozessId, null, out pdfTmpPathFullName, out ex);

        /// <summary>
        /// Legacy-Methode, die noch PrintEngineV1/XpoDocuments benutzt.
        /// </summary>
        [Obsolete("PrintEngineV2 benutzen")]
        public static bool TryExportBelegToPdfIfExists(Sagede.OfficeLine.Engine.Mandant mandant, bool isVk, int belId, string fullAppDesignerReportName, out string[] pdfTmpPathFullName, out Exception ex)
            => TryExportBelegToPdfIfExistsInternal(mandant, isVk, belId, fullAppDesignerReportName, null, null, out pdfTmpPathFullName, out ex);

        /// <summary>
        /// Legacy-Methode, die noch PrintEngineV1/XpoDocuments benutzt.
        /// </summary>
        [Obsolete("PrintEngineV2 benutzen")]
        public static bool TryExportBelegToPdfIfExists(Sagede.OfficeLine.Engine.Mandant mandant, bool isVk, int belId, int? druckprozessId, string pdfFilename, out string[] pdfTmpPathFullName, out Exception ex)
            => TryExportBelegToPdfIfExistsInternal(mandant, isVk, belId, null, druckprozessId, pdfFilename, out pdfTmpPathFullName, out ex);

        /// <summary>
        /// Legacy-Methode, die noch PrintEngineV1/XpoDocuments benutzt.
        /// </summary>
        [Obsolete("PrintEngineV2 benutzen")]
        public static bool TryExportBelegToPdfIfExists(Sagede.OfficeLine.Engine.Mandant mandant, bool isVk, int belId, string fullAppDesignerReportName, string pdfFilename, out string[] pdfTmpPathFullName, out Exception ex)
            => TryExportBelegToPdfIfExistsInternal(mandant, isVk, belId, fullAppDesignerReportName, null, pdfFilename, out pdfTmpPathFullName, out ex);


#pragma warning disable CA1854 // Quasi alte Methode, die extra ersetzt wurde (wird nicht mehr täglich im Betrieb benutzt)

        /// <summary>
        /// A non-empty report name takes precedence, and druckprozessId is then ignored. Otherwise
        /// every non-blank report of the process is exported, and the returned array holds one path
        /// per report in the process's order. Nothing here deletes the created folders or files.
        /// </summary>
        [Obsolete("PrintEngineV2 benutzen")]
        private static bool TryExportBelegToPdfIfExistsInternal(Sagede.OfficeLine.Engine.Mandant mandant, bool isVk, int belId, string fullAppDesignerReportName, int? druckprozessId, string pdfFilename, out string[] pdfTmpPathFullName, out Exception ex)
        {
            // Both out values are set before the try so every return path leaves them defined; on
            // failure the path array stays null.
            pdfTmpPathFullName = null;
            ex = null;
            try
            {
                var printHelper = new Helpers.Printing.PrintHelper(mandant);
                string[] reportnamen;

                if (string.IsNullOrEmpty(fullAppDesignerReportName))
                {
                    // Null, zero and negative IDs all count as "no process given". For example,
                    // null gives GetValueOrDefault 0, which triggers the lookup.
                    if (druckprozessId.GetValueOrDefault() <= 0)
                    {
                        /* Legacy-Methode mit dem problematischen Verhalten, dass,
                         * sobald man auch nur einen Beleg mit dem zugewiesenem DP drucken will,
                         * dieser Standarddruckprozess ermittelt wird, ohne dass Filialinfos etc. berücksichtigt werden!
                         */
                        druckprozessId = GetDefaultDruckrpozessId(mandant, isVk, belId);
                    }
                    // The lookup answers 0 both when no process fits and when the document row is
                    // missing, so this second check covers both cases.
                    if (druckprozessId.GetValueOrDefault() <= 0)
                    {
                        throw new Exception($"Es wurde keine Druckprozess-ID übergeben und es konnte auch kein Standard-Druckrpozess für die Belegart des Belegs ermittelt werden, oder aber der Beleg (" + (isVk ? "VK" : "EK") + $"-BelID {belId}) existiert nicht mehr!");
                    }

                    // Blank names are dropped first, so a process whose reports are all blank also
                    // ends up in the exception below.
                    reportnamen = printHelper.GetReportNamesInDruckprozess(druckprozessId.GetValueOrDefault(), isVk).Where(x => !string.IsNullOrWhiteSpace(x)).ToArray();
                    if (!reportnamen.Any())
                    {
                        throw new Exception($"Der Druckprozess {druckprozessId} für " + (isVk ? "VK" : "EK") + $"-BelID {belId} weist keine Reports auf.");
                    }
                }
                else
                {
                    // An explicit report name is used as-is and yields exactly one export.
                    reportnamen = new[] { fullAppDesignerReportName };
                }

                // Only the caller's base name is kept, and ".pdf" is always appended. For example,
                // "C:\out\Rechnung;1.txt" gives "Rechnung;1", cleaned to "Rechnung_1.pdf". Without
                // a caller name, a description such as "Rechnung 9-100" becomes "Rechnung
                // 9-100.pdf", since spaces are kept.
                string pdfTargetFilename = string.IsNullOrWhiteSpace(pdfFilename)
                    ? GetSafeFilename(GetBelegBezeichnung(mandant, isVk, belId), '_') + ".pdf"
                    : GetSafeFilename(Path.GetFileNameWithoutExtension(pdfFilename), '_') + ".pdf";
                var pdfTmpPaths = new List<string>(reportnamen.Length);
                int iReport = 0;

                foreach (var curReportname in reportnamen)
                {
                    // A one-based counter used only to say in the error text which report failed.
                    iReport++;
                    // Each report gets its own GUID folder, because all reports share the same
                    // target file name and would otherwise overwrite each other.
                    var pdfTargetFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                    var pdfTargetPathFullName = Path.Combine(pdfTargetFolder, pdfTargetFilename);

                    // The folder must exist before the export writes the file into it.
                    Directory.CreateDirectory(pdfTargetFolder);

                    // The short code depends only on isVk. Any non-true result aborts the whole
                    // loop, so PDFs already written stay on disk but are not returned.
                    var result = printHelper.ExportBeleg(belId, isVk ? (short)4000 : (short)4100, curReportname, pdfTargetPathFullName, 60000);
                    if (!result.Result)
                    {
                        // The message wording follows whichever input chose the reports.
                        if (string.IsNullOrWhiteSpace(fullAppDesignerReportName))
                        {
                            throw new Exception($"Der Druckprozess {druckprozessId} für " + (isVk ? "VK" : "EK") + $"-BelID {belId} beim Report {curReportname} (Report {iReport}/{reportnamen.Length}) lief auf einen Timeout.");
                        }
                        else
                        {
                            throw new Exception($"Der Report '{fullAppDesignerReportName}' für " + (isVk ? "VK" : "EK") + $"-BelID {belId}  lief auf einen Timeout.");
                        }
                    }
                    // A path is recorded only after its export reported success.
                    pdfTmpPaths.Add(pdfTargetPathFullName);
                }
                pdfTmpPathFullName = pdfTmpPaths.ToArray();
                return true;
            }
            catch (Exception e)
            {
                // This also captures exceptions from the lookups, the folder creation and the
                // export itself.
                ex = e;
                return false;
            }
        }

#pragma warning restore CA1854

        [Obsolete("Korrekte Variante nun in PrintingV2.SagePrintFunctions")]
        public static int GetDefaultDruckrpozessId(Sagede.OfficeLine.Engine.Mandant mandant, bool isVk, int belId)
        {
            // The query reads the document's Belegkennzeichen and its stored Druckprozess. It
            // keeps the stored process if that process still exists and is linked to the
            // Belegkennzeichen. Otherwise it takes the first linked process, with the standard one
            // first (Standard = 1, or IstStandard = -1 in the extended tables) and then the lowest
            // ID. The extended-printer flag switches to the second table pair, where the ID is the
            // TAN. The -1 sentinel is turned into 0, which means no process.
            var curSql = $@"
				DECLARE @Mandant SMALLINT = {mandant.Id}, @BelID INT = {belId}
				DECLARE @ResultDruckprozessID INT = -1
				DECLARE @ErweiterterDrucker SMALLINT = {(mandant.IsErweiterteDruckersteuerungAktiv().ToDBBoolean())}
				DECLARE @Belegkennzeichen VARCHAR(10) = 
					ISNULL(( SELECT TOP 1 B.Belegkennzeichen
					FROM KHK{(isVk ? "VK" : "EK")}Belege B WITH(READUNCOMMITTED)
					WHERE B.Mandant = @Mandant AND B.BelID = @BelID), 0)

				DECLARE @DruckprozessID INT = 
					ISNULL(( SELECT TOP 1 B.Druckprozess
					FROM KHK{(isVk ? "VK" : "EK")}Belege B WITH(READUNCOMMITTED)
					WHERE B.Mandant = @Mandant AND B.BelID = @BelID), 0)


				/* prüfen, ob bestehender Druckprozess, mit dem der Beleg schon mal gedruckt wurde, so noch existiert */
				IF @DruckprozessID > 0 BEGIN
					IF @ErweiterterDrucker = 0 BEGIN
						IF EXISTS(SELECT *
								FROM KHKDruckprozesse D WITH(READUNCOMMITTED)
								JOIN KHKDruckprozesseBelegarten DB WITH(READUNCOMMITTED) ON D.Druckprozess = DB.Druckprozess
								WHERE DB.Belegkennzeichen = @Belegkennzeichen AND D.Druckprozess = @DruckprozessID)
							SET @ResultDruckprozessID = @DruckprozessID
					END ELSE BEGIN
						IF EXISTS(SELECT *
								FROM KHKDruckprozesse2 D WITH(READUNCOMMITTED)
								JOIN KHKDruckprozesseBelegarten2 DB WITH(READUNCOMMITTED) ON D.[TAN] = DB.DruckprozessTAN
								WHERE DB.Belegkennzeichen = @Belegkennzeichen AND D.[TAN] = @DruckprozessID)
							SET @ResultDruckprozessID = @DruckprozessID
					END
				END

				/* ansonsten Standard-Druckprozess der Belegart ermitteln, wenn es einen Standard gibt, ansonsten den nächst besten */
				IF @ResultDruckprozessID = -1 BEGIN
					IF @ErweiterterDrucker = 0 BEGIN
						SET @ResultDruckprozessID = ISNULL((SELECT TOP 1 DB.Druckprozess
							FROM KHKDruckprozesse D WITH(READUNCOMMITTED)
							JOIN KHKDruckprozesseBelegarten DB WITH(READUNCOMMITTED) ON D.Druckprozess = DB.Druckprozess
							WHERE DB.Belegkennzeichen = @Belegkennzeichen
							ORDER BY CASE WHEN DB.[Standard] = 1 THEN 1 ELSE 2 END, DB.[Standard], D.Druckprozess), 0)
					END ELSE BEGIN
						SET @ResultDruckprozessID = ISNULL((SELECT TOP 1 D.[TAN]
							FROM KHKDruckprozesse2 D WITH(READUNCOMMITTED)
							JOIN KHKDruckprozesseBelegarten2 DB WITH(READUNCOMMITTED) ON D.[TAN] = DB.DruckprozessTAN
							WHERE DB.Belegkennzeichen = @Belegkennzeichen
							ORDER BY CASE WHEN DB.IstStandard = -1 THEN 1 ELSE 2 END, DB.IstStandard, D.[TAN]), 0)
					END
				END

				/* Ergebnis: 0 heißt kein möglicher Druckprozess vorhanden für diesen Beleg/für diese Belegart, ansonsten die ID/TAN des Druckprozesses */
				SELECT DruckprozessID = ISNULL(NULLIF(@ResultDruckprozessID, -1), 0)";

            // The final SELECT always produces exactly one row, so the reader is read once without
            // checking for rows.
            using (var reader = mandant.MainDevice.GenericConnection.ExecuteReader(curSql))
            {
                reader.Read();
                return reader.GetInt32("DruckprozessID");
            }
        }

        [Obsolete("Korrekte Variante nun in PrintingV2.SagePrintFunctions")]
        public static string GetBelegBezeichnung(Sagede.OfficeLine.Engine.Mandant mandant, bool isVk, int belId)
        {
            // CONCAT joins language, Belegart and year-number with backslashes, so one lookup
            // yields three parts. The last argument has the same three-part shape.
            var result = mandant.MainDevice.Lookup.GetString($"CONCAT(B.Sprache, '\\', B.Belegart, '\\', B.Belegjahr, '-', B.Belegnummer)", $"KHK{(isVk ? "VK" : "EK")}Belege B WITH(READUNCOMMITTED)", $"B.Mandant = {mandant.Id} AND B.BelID = {belId}", $"D\\Not-Found-{(isVk ? "VK" : "EK")}\\{belId}");
            var parts = result?.Split(new[] { "\\" }, StringSplitOptions.None);
            // A null result, or any count other than three (for example, a backslash inside a
            // field), falls back to a placeholder such as "Not-Found-VK-123".
            if (parts?.Length != 3)
            {
                return $"Not-Found-{(isVk ? "VK" : "EK")}-{belId}";
            }

            var language = parts[0].Trim();
            var belegbezeichnung = parts[1].Trim();
            var belegbezart = parts[2].Trim();

            // A blank language or "D" keeps the Belegart text. Any other language is looked up in
            // the global dictionary, and a blank translation leaves the original text in place.
            if (!string.IsNullOrWhiteSpace(language) && language.ToUpperInvariant() != "D")
            {
                /*Wenn Beleg in anderer Sprache, Bezeichnung übersetzen*/
                var translation = mandant.GlobalDevice.Lookup.GetString($"D.[Translation]", $"KHKDictionary D WITH(READUNCOMMITTED)", $"D.[Language] = {language.ToSql()} AND D.[Expression] = {belegbezeichnung.ToSql()}");
                if (!string.IsNullOrWhiteSpace(translation))
                {
                    belegbezeichnung = translation.Trim();
                }
            }
            // For example, "D\Rechnung\9-100" becomes "Rechnung" plus "9-100", giving "Rechnung
            // 9-100".
            return belegbezeichnung + " " + belegbezart;
        }

        [Obsolete("Verschoben nach garsavan.Basics.Core.Helpers.FileHelper")]
        private static string GetSafeFilename(string filename, char replaceWith = '_')
        {
            /* https://docs.microsoft.com/en-us/dotnet/standard/io/file-path-formats , additional Zeichen */
            HashSet<char> invalids = new HashSet<char>(Path.GetInvalidFileNameChars())
            {
                /* Achtung, dass hier nicht string.Replace verwendet wird, sondern DAS entsprechende Char-Zeichen! */
                ';',
            };
            // Splitting on every invalid character and rejoining replaces each one with a single
            // replacement character. For example, "a/b;c" gives "a_b_c", and consecutive invalid
            // characters give consecutive replacements, so "a//b" gives "a__b".
            return String.Join(replaceWith.ToString(), filename.Split(invalids.ToArray()));
        }

    }
}
