/*
 * Queries the Office Line database through the client's main device to get print data for sales
 * (VK) or purchase (EK) documents, and builds report parameters. Each print-process query first
 * asks whether extended printer control is active. That flag chooses between the KHKDruckprozesse
 * tables keyed by Druckprozess and the "2" tables keyed by TAN. The id from
 * GetDefaultDruckprozessId is therefore the kind of key that GetReportNamesInDruckprozess expects
 * for the same client and VK/EK flag. SQL is built by string interpolation, with no parameters.
 */
using garsavan.Basics.Core.CoreExtensions.Datentypen;
using garsavan.Basics.Sage.Extensions;
using Sagede.Core.Tools;
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;
using Sagede.Shared.RealTimeData.Common;
using Sagede.Shared.RealTimeData.Common.Enumerations;
using System.Collections.Generic;

namespace garsavan.Basics.Sage.Helpers.PrintingV2
{
    public static class SagePrintFunctions
    {
        /// <summary>
        /// Ermittelt <paramref name="druckprozessId"/> alle Berichtsnamen der Drucker. Diese sind wichtig Report Tag Name. <para/>
        /// Bsp: rptVKGuVEinzel.pdf.149994_SPL_WINead9t3
        /// </summary>
        public static IReadOnlyCollection<string> GetReportNamesInDruckprozess(Mandant mandant, int druckprozessId, bool isVerkauf)
        {
            List<string> results = new List<string>();

            bool erweitertDruckersteuerung = mandant.IsErweiterteDruckersteuerungAktiv();

            // M is a one-row table that holds the flag. The join conditions expect the flag to be
            // 0 or -1, so DNormal joins only when it is 0 and DErweitert only when it is -1, and
            // ISNULL takes whichever one joined. In normal mode a name is 'rpt' + VK/EK + Report +
            // '.' + PartnerId + '.' + LoesungId; for example, Report GuVEinzel with Typ 4000 gives
            // rptVKGuVEinzel.PartnerId.LoesungId. The inner ORDER BY on Druckindex does not fix
            // the order of the DISTINCT result.
            string query = $@"
				SELECT DISTINCT ReportName = ISNULL(DNormal.ReportName, DErweitert.ReportName)
				FROM
				(
					SELECT ErweiterteDruckersteuerung = {erweitertDruckersteuerung.ToDBBoolean()}
				) M
				LEFT JOIN 
				(
					SELECT TOP 100 PERCENT ReportName = CONCAT('rpt', IIF(D.Typ = 4000, 'VK', 'EK'), B.Report, '.', B.PartnerId, '.', B.LoesungId)
					FROM KHKDruckprozesse D WITH(READUNCOMMITTED)
					JOIN KHKDruckprozesseDruckbelege DB WITH(READUNCOMMITTED) ON D.Druckprozess = DB.Druckprozess AND D.Typ = DB.Typ
					JOIN KHKDruckbelege B WITH(READUNCOMMITTED) ON DB.Druckbeleg = B.Druckbeleg AND DB.Typ = B.Typ
					WHERE D.Typ IN (4000, 4100) AND D.Typ = {(isVerkauf ? 4000 : 4100)} AND D.Druckprozess = {druckprozessId}
					ORDER BY DB.Druckindex
				) DNormal ON M.ErweiterteDruckersteuerung = 0
				LEFT JOIN 
				(
					SELECT TOP 100 PERCENT ReportName = DB.BerichtName
					FROM KHKDruckprozesse2 D WITH(READUNCOMMITTED)
					JOIN KHKDruckprozesseDruckbelege2 DB WITH(READUNCOMMITTED) ON D.TAN = DB.DruckprozessTAN
					WHERE D.Typ IN (4000, 4100) AND D.Typ = {(isVerkauf ? 4000 : 4100)} AND D.TAN = {druckprozessId}
					ORDER BY DB.Druckindex
				) DErweitert ON M.ErweiterteDruckersteuerung = -1";

            using IGenericReader r = ((GenericDevice)mandant.MainDevice).GenericConnection.ExecuteReader(query);
            while (r.Read())
            {
                // Because of the LEFT JOINs, a process id with no matching rows still returns one
                // NULL row from M. That row is skipped here, so the result is an empty collection.
                if (!r.IsDBNull(0))
                    results.Add(r.GetString(0));
            }

            return results.AsReadOnly();
        }

        /// <summary>
        /// Ermittelt den Standard Druckprozess eines Beleges <paramref name="belID"/>. Existiert kein Druckprozess, dann wird der erste gefundene Druckprozess verwendet. Existiert auch kein Druckprozess, dann wird 0 zurückgegeben.
        /// </summary>
        public static int GetDefaultDruckprozessId(Mandant mandant, bool isVk, int belId)
        {
            bool erweitertDruckersteuerung = mandant.IsErweiterteDruckersteuerungAktiv();

            // The script reads the document's Belegkennzeichen and stored Druckprozess, defaulting
            // to 0 when the document is missing. It keeps the stored process if it still exists
            // and is linked to that Belegkennzeichen. Otherwise it picks the linked process marked
            // as standard (Standard = 1 in normal mode, IstStandard = -1 in extended mode), then
            // the lowest id. Finally it maps -1 to 0.
            string query = $@"
				DECLARE @Mandant SMALLINT = {mandant.Id}, @BelID INT = {belId}
				DECLARE @ResultDruckprozessID INT = -1
				DECLARE @ErweiterterDrucker SMALLINT = {erweitertDruckersteuerung.ToDBBoolean()}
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
						SET @ResultDruckprozessID = ISNULL((SELECT TOP 1 D.Druckprozess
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
            using IGenericReader reader = ((GenericDevice)mandant.MainDevice).GenericConnection.ExecuteReader(query);
            // The script ends with a single-row SELECT, so the result of Read is not checked. The
            // value is 0 when no process fits.
            reader.Read();
            return reader.GetInt32("DruckprozessID");
        }

        public static string GetBelegBezeichnung(Mandant mandant, bool isVk, int belId)
        {
            // The lookup builds "Sprache\Belegart\Jahr-Nummer" and splits it at the backslashes.
            // The fourth argument is passed as a fallback string; if it comes back, it also splits
            // into three parts, and a missing VK document 42 yields "Not-Found-VK 42".
            string[] belBez = ((GenericDevice)mandant.MainDevice).Lookup.GetString($"CONCAT(B.Sprache, '\\', B.Belegart, '\\', B.Belegjahr, '-', B.Belegnummer)", $"KHK{(isVk ? "VK" : "EK")}Belege B WITH(READUNCOMMITTED)", $"B.Mandant = {mandant.Id} AND B.BelID = {belId}", $@"D\Not-Found-{(isVk ? "VK" : "EK")}\{belId}")
                            ?.Split(new[] { "\\" }, System.StringSplitOptions.None);

            // A Sprache or Belegart that contains a backslash gives more than three parts and ends
            // here.
            if (belBez is null || belBez.Length != 3) return $"Not-Found-{(isVk ? "VK" : "EK")}-{belId}";

            string language = belBez[0].Trim();
            string belegart = belBez[1].Trim();
            string belegnummer = belBez[2].Trim();

            // Only a language that is not blank and not "D" (ignoring case) is translated.
            // Belegart is looked up in KHKDictionary on the global device and kept as it is when
            // no translation is found.
            if (!string.IsNullOrWhiteSpace(language) && language.ToUpperInvariant() != "D")
            {
                string dictionaryResult = ((GenericDevice)mandant.GlobalDevice).Lookup.GetString($"D.[Translation]", $"KHKDictionary D WITH(READUNCOMMITTED)", $"D.[Language] = {language.ToSql()} AND D.[Expression] = {belegart.ToSql()}");
                if (!string.IsNullOrWhiteSpace(dictionaryResult)) belegart = dictionaryResult.Trim();
            }

            // Year and number stay joined by the hyphen, giving Belegart, a space, then
            // "Jahr-Nummer".
            return belegart + " " + belegnummer;
        }

        /// <summary>
        /// Builds the three named parameters for a dunning report. Both TANs are sent as numeric
        /// values in string form, and sprache is passed unchanged as a string.
        /// </summary>
        public static NamedParameters GetMahnungNamedParameters(int tanMahnung, int tanMahnstapel, string sprache)
        {
            NamedParameters namePara = new NamedParameters();
            namePara.Add(new NamedParameter { Name = "rpTANMahnstapel", DataType = DataTypeSimple.Numeric, Value = tanMahnstapel.ToString() });
            namePara.Add(new NamedParameter { Name = "rpTANMahnung", DataType = DataTypeSimple.Numeric, Value = tanMahnung.ToString() });
            namePara.Add(new NamedParameter { Name = "rpLanguage", DataType = DataTypeSimple.String, Value = sprache });

            return namePara;
        }
    }
}
