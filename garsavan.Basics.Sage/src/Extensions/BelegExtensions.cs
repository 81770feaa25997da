/*
 * Extension methods on the Office Line Beleg object. They close a document through a fixed chain
 * of calculate, validate, save and accounting transfer, and add article, text or referenced
 * positions while keeping the position order numbered. They also set payment conditions, valuta
 * dates, memos and info messages, compare addresses and payment conditions with master data, mark
 * fulfilled Vorgänge, validate the document and print it, either directly or as PDF. Methods that
 * need a Mandant either take it as a parameter or call GetMandant, which reads it by reflection
 * and throws rather than return null. The SQL and lookups pick the EK or VK tables from the
 * document's Erfassungsart.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

using Sagede.OfficeLine.Data.Entities.Main;
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Shared;
using Sagede.OfficeLine.Wawi.Basic;
using Sagede.OfficeLine.Wawi.BelegBasic;
using Sagede.OfficeLine.Wawi.BelegEngine;
using Sagede.OfficeLine.Wawi.BelegEngine.Interop90;
using Sagede.OfficeLine.Wawi.LagerEngine;
using Sagede.OfficeLine.Wawi.Tools;
using garsavan.Basics.Core.CoreExtensions.Datentypen;
using garsavan.Logging;

namespace garsavan.Basics.Sage.Extensions
{
	/// <summary>
	/// Holds no fields; every method works only on its arguments and on the database reached
	/// through the Mandant.
	/// </summary>
	public static class BelegExtensions
	{
		/// <summary>
		/// Ermöglicht das Aufrufen von obsoleten Methoden im Belegobjekt, mittels Beleglogik. Innerhalb der garsavan.Basics.Sage - Libraries, sollte immer über diese Extension auf die "alten" Beleg-Methoden zugegriffen werden, damit beim,
		/// entfernen dieser in einer späteren Version von garsavan.Basics.Sage, nicht alles neu kompiliert werden muss.
		/// </summary>
		/// <param name="beleg"></param>
		/// <returns></returns>
		public static AbfBeleg ToAbfBeleg(this Beleg beleg)
		{
			// Builds a new AbfBeleg wrapper around the same Beleg on every call; nothing is
			// cached, so two calls give two separate wrapper instances.
			return new AbfBeleg(beleg);
		}

		/// <summary>
		/// Prüft, ob die Belegart des Einkauf- / Verkaufsbelegs eine Rechnungsbelegart mit Fibu-Übergabe und Umsatzwirkung ist
		/// </summary>
		/// <param name="beleg"></param>
		/// <returns></returns>
		public static bool IstRechnungsbeleg(this Beleg beleg, Mandant mandant)
		{
			// The table name is built from Erfassungsart: Einkauf reads KHKEKBelegarten, any other
			// value reads KHKVKBelegarten. A matching Belegart needs MitFibuUebergabe set to -1
			// and a positive StatistikWirkungUmsatz.
			var strSql = $@"select 1 from KHK{(beleg.Erfassungsart == Ek_Vk.Einkauf ? "EK" : "VK")}Belegarten
                where MitFibuUebergabe = -1 and StatistikWirkungUmsatz > 0 and Kennzeichen = @Belegkennzeichen";

			var cmd = mandant.MainDevice.ConnectionAdoNet.CreateSqlStringCommand(strSql);
			// The document's Kennzeichen goes in as a typed parameter, not as text spliced into
			// the SQL; only the table prefix is interpolated.
			cmd.AppendInParameter("Belegkennzeichen", typeof(string), beleg.Kennzeichen);

			using (var rdr = cmd.ExecuteReader())
			{
				// Only the existence of a row matters; no column is read, so any number of matches
				// gives true and none gives false.
				return rdr.HasRows;
			}
		}

        /// <summary>
        /// Standard-Vorgehen um einen Beleg abzuschliessen. Aktuell NICHT in ein externalisierte Methode in den ApplicationServices überführen, damit die Logik je Project angepasst werden kann!
        /// </summary>
        /// <param name="beleg"></param>
        /// <param name="mandant"></param>
        /// <param name="renumber"></param>
        /// <param name="calculateAll"></param>
        /// <param name="validate"></param>
        /// <param name="save"></param>
        /// <param name="saveWithRewe"></param>
        /// <returns></returns>
        public static bool BelegAbschliessen(this Beleg beleg, Mandant mandant, bool renumber = false, bool calculateAll = true, bool validate = true, bool save = true, bool saveWithRewe = true)
		{
			Log.Verbose("BelegExtensions.BelegAbschliessen Beginn");

			// The steps run in a fixed order. The first failing step logs beleg.Errors and returns
			// false, and the later steps are skipped. Any exception is caught and logged here as
			// well, so the caller only ever sees a bool.
			try
			{
				if (renumber)
				{
					Log.Verbose("BelegExtensions.BelegAbschliessen neu nummeriert!");
					// Renumbering runs before Calculate, so the calculation and the save both see
					// the new numbering.
					beleg.Renumber();
				}

				// Calculate runs before Validate, so validation checks the calculated totals
				// rather than stale values. With calculateAll false this step is skipped
				// completely.
				if (calculateAll && !beleg.Calculate(true))
				{
					Log.Error("BelegExtensions.BelegAbschliessen Beleg.Calculate Fehlgeschlagen. DescriptionSummary: " + beleg.Errors.GetDescriptionSummary());
					return false;
				}

				if (validate && !beleg.Validate())
				{
					Log.Error("BelegExtensions.BelegAbschliessen Beleg.Validate Fehlgeschlagen. DescriptionSummary: " + beleg.Errors.GetDescriptionSummary());
					return false;
				}

				// If save is false the document is not stored here; the transfer check below then
				// depends on Handle already being positive from an earlier save.
				if (save && !beleg.Save(false))
				{
					Log.Error("BelegExtensions.BelegAbschliessen Beleg.Save Fehlgeschlagen. DescriptionSummary: " + beleg.Errors.GetDescriptionSummary());
					return false;
				}

				// The accounting transfer needs all of the following: a saved document (Handle >
				// 0), a Belegart with FibuUebergabe, and the all-users property
				// SchnittstelleRechnungswesenRechnungsuebergabe equal to 1. Because of
				// short-circuiting, ReweUebergabe is only called when every earlier condition
				// holds, and it receives the Belegdatum.
				if (saveWithRewe && beleg.Handle > 0 && beleg.Belegart.FibuUebergabe && mandant.PropertyManager.PropertiesAllUsers.SchnittstelleRechnungswesenRechnungsuebergabe == 1
						&& !beleg.ReweUebergabe(beleg.Belegdatum))
				{
					Log.Error("BelegExtensions.BelegAbschliessen Beleg.ReweUebergabe Fehlgeschlagen. DescriptionSummary: " + beleg.Errors.GetDescriptionSummary());
					return false;
				}

				Log.Verbose("BelegExtensions.BelegAbschliessen erfolgreich");

				return true;
			}
			catch (Exception e)
			{
				Log.Error("BelegExtensions.BelegAbschliessen Fehler", e);
				return false;
			}
		}

		/// <summary>
		/// Adds a copy of an existing position, given by its BelPosID, to this document. It
		/// optionally overrides the quantity and then rebuilds the process references so that they
		/// point back to the source position. Any failure to add the position throws after logging;
		/// it never returns null.
		/// </summary>
		public static BelegPosition AddPositionFromReferenz(this Beleg beleg, Mandant mandant, int belPosIdReferenz, decimal? neueMenge = null)
		{
			Log.Verbose("BelegExtensions.AddPositionFromReferenz Beginn");

			// Ermittle die BelID des ReferenzBelegs per BelegPosition
			int belidReferenz = mandant.MainDevice.Lookup.GetInt32("BelID", $"KHK{(beleg.Erfassungsart == Ek_Vk.Einkauf ? "EK" : "VK")}BelegePositionen", $"Mandant = {mandant.Id} AND BelPosID = {belPosIdReferenz}");

			Sagede.OfficeLine.Wawi.BelegEngine.BelegPosition referenzPosition;

			// A non-positive BelID means no source position was found for this Mandant. The
			// short-circuit then skips AddBelegPosition, and both cases raise the same exception.
			if (belidReferenz <= 0 || !beleg.AddBelegPosition(belidReferenz, belPosIdReferenz, true))
			{
				var ex1 = new Exception($"Dem Beleg konnte anhand der BelPosID-Referenz {belPosIdReferenz} keine Position hinzugefügt werden.");
				Log.Error("BelegExtensions.AddPositionFromReferenz Fehler", ex1);
				throw ex1;
			}
			else
			{
				// The position added by AddBelegPosition is taken as the last entry of Positionen,
				// so this relies on the call appending at the end.
				referenzPosition = beleg.Positionen.LastOrDefault();
			}

			if (referenzPosition == null)
			{
				var ex = new Exception($"Dem Beleg konnte anhand der BelPosID-Referenz {belPosIdReferenz} keine Position hinzugefügt werden.");
				Log.Error("BelegExtensions.AddPositionFromReferenz Fehler. Letzte neue Position aus dem Beleg war Null", ex);
				throw ex;
			}

			// Set Menge
			if (neueMenge != null)
			{
				// Menge is set first, then RefreshBasismenge and Calculate derive MengeBasis and
				// the amounts from it. The Verursacher update below copies MengeBasis afterwards,
				// so that order matters.
				referenzPosition.Menge = neueMenge.Value;
				referenzPosition.RefreshBasismenge(true, 2);
				referenzPosition.Calculate();
			}

			// Set VerMengeBasis
			BelegPositionVerursacher bedarfVerursacherBasis = referenzPosition.VerursacherCollection?.FirstOrDefault();
			// Only the first entry of the Verursacher collection is updated; a null collection or
			// an empty one leaves nothing to change.
			if (bedarfVerursacherBasis != null)
				bedarfVerursacherBasis.MengeBasis = referenzPosition.MengeBasis;

			// Joins the source document with its Belegart to read Gleichgewichtsstatistik, and
			// returns -1 when no row exists. The -1 lets the check below skip adding a reference.
			short statisitkReferenz = mandant.MainDevice.Lookup.GetInt16("BA.Gleichgewichtsstatistik", $"KHK{(beleg.Erfassungsart == Ek_Vk.Einkauf ? "EK" : "VK")}Belegarten BA JOIN KHK{(beleg.Erfassungsart == Ek_Vk.Einkauf ? "EK" : "VK")}Belege B ON B.Belegkennzeichen = BA.Kennzeichen",
				$"B.Mandant = {mandant.Id} AND B.BelID = {belidReferenz}", -1);
			// Set VorgangsPositions-Referenzen / Gleichgewichtsstatistik, wg. ggf. auftretenden Fehlern, in TracelogV2 gemeldet
			referenzPosition.VorgangspositionsReferenzen = referenzPosition.VorgangspositionsReferenzen ?? new BelegVorgangspositionsReferenzCollection();
			// Clear drops any references that came with the copied position. Afterwards the
			// collection holds either exactly one reference to the source position or none at all.
			referenzPosition.VorgangspositionsReferenzen.Clear();
			if (statisitkReferenz >= 0)
			{
				// The reference carries the position's final Menge and MengeBasis, which are the
				// values after any override above, and points at the source BelPosID on level 1.
				referenzPosition.VorgangspositionsReferenzen.Add(new BelegVorgangspositionsReferenz
				{
					GleichgewichtsStatistikReferenz = statisitkReferenz,
					Menge = referenzPosition.Menge,
					MengeBasis = referenzPosition.MengeBasis,
					ReferenzEbene1 = belPosIdReferenz
				});
			}

			Log.Verbose("BelegExtensions.AddPositionFromReferenz Abgeschlossen");
			return referenzPosition;
		}

		/// <summary>
		/// Setzt den Artikel anhand der Artikelnummer und Ausprägung in einer neuen Position und fügt diese dem Beleg hinzu.
		/// </summary>
		/// <param name="artikelnummer"></param>
		/// <param name="menge"></param>
		public static BelegPosition AddNewArtikelPosition(this Beleg beleg, string artikelnummer, int auspraegungId, decimal menge, BelegPosition addBeforeThis = null, BelegPosition addAfterThis = null)
		{
			// Creates a new article position, sets the article and quantity, calculates it, and
			// only then places it in Positionen. Initialization or article errors throw after
			// logging.
			Log.Verbose("BelegExtensions.AddNewArtikelPosition Beginn");

			var pos = new BelegPosition(beleg);
			if (!pos.Initialize(Positionstyp.Artikel))
			{
				var ex = new Exception("Es konnte keine neue Artikelposition initialisiert werden");
				Log.Error("BelegExtensions.AddNewArtikelPosition Fehler", ex);
				throw ex;
			}

			// When SetArtikel fails, the master table is checked only to choose the exception
			// text. In both cases beleg.Errors is appended and an exception is thrown.
			if (!pos.SetArtikel(artikelnummer, auspraegungId))
			{
				Exception ex;
				// GetMandant throws on its own if the Mandant cannot be read, so that exception
				// can replace the article error message.
				var mandant = GetMandant(beleg);
				if (mandant != null &&
						mandant.MainDevice.Lookup.RowExists("*", "KHKArtikel", $"Mandant = {mandant.Id} AND Artikelnummer = {artikelnummer.ToSql()}"))
				{
					ex = new Exception($"Es konnte keine neue Artikelposition anhand der Artikelnummer gesetzt werden, aber dieser existiert wohl im Artikelstamm, prüfen Sie ggf. den Tracelog-Manager!\r\n\r\n{beleg.Errors.GetDescriptionSummary()}");
				}
				else
				{
					ex = new Exception($"Es konnte keine neue Artikelposition anhand der Artikelnummer gesetzt werden, scheinbar existiert dieser auch nicht im Artikelstamm!\r\n\r\n{beleg.Errors.GetDescriptionSummary()}");
				}

				Log.Error("BelegExtensions.AddNewArtikelPosition Fehler", ex);
				throw ex;
			}

			// Quantity, base quantity and calculation are set before insertion, so the position is
			// already priced when it joins the document.
			pos.Menge = menge;
			pos.RefreshBasismenge(true, 2);
			pos.Calculate();

			// ggf. an bestimmter Stelle im Beleg Hinzufügen
			if (addBeforeThis != null && addAfterThis == null && addBeforeThis.Parent == beleg)
            {
				// Insert receives the anchor's current index, with true for the before case here
				// and false for the after case below.
				beleg.Positionen.Insert(pos, beleg.Positionen.IndexOf(addBeforeThis), true);
			}
			else if (addBeforeThis == null && addAfterThis != null && addAfterThis.Parent == beleg)
			{
				beleg.Positionen.Insert(pos, beleg.Positionen.IndexOf(addAfterThis), false);
			}
			else
            {
				beleg.Positionen.Add(pos);
			}
				
			// Reihenfolge
			var reihenfolge = 1;
			// The sort key is IndexOf(pos), which is the same value for every element; the stable
			// OrderBy therefore keeps collection order. Example: three positions receive
			// Reihenfolge 1, 2 and 3 in their list order.
			beleg.Positionen.OrderBy(x => beleg.Positionen.IndexOf(pos)).ToList().ForEach(x => x.Reihenfolge = reihenfolge++);

			Log.Verbose("BelegExtensions.AddNewArtikelPosition abgeschlossen");
			return pos;
		}

		public static BelegPosition AddNewTextPosition(this Beleg beleg, string langtext, BelegPosition addBeforeThis = null, BelegPosition addAfterThis = null)
		{
			// Follows the same steps as the article variant, but creates a text position and sets
			// no quantity or calculation.
			Log.Verbose("BelegExtensions.AddNewTextPosition Beginn");

			var pos = new BelegPosition(beleg);
			if (!pos.Initialize(Positionstyp.Text))
			{
				var ex = new Exception("Es konnte keine neue Textposition initialisiert werden");
				Log.Error("BelegExtensions.AddNewTextPosition Fehler", ex);
				throw ex;
			}

			// Only the plain Langtext is kept; the HTML and RTF forms are set to null, so just the
			// plain text remains on the position.
			pos.Langtext = langtext;
			pos.LangtextHtml = null;
			pos.LangtextRtf = null;

			// ggf. an bestimmter Stelle im Beleg Hinzufügen
			if (addBeforeThis != null && addAfterThis == null && addBeforeThis.Parent == beleg)
			{
				beleg.Positionen.Insert(pos, beleg.Positionen.IndexOf(addBeforeThis), true);
			}
			else if (addBeforeThis == null && addAfterThis != null && addAfterThis.Parent == beleg)
			{
				beleg.Positionen.Insert(pos, beleg.Positionen.IndexOf(addAfterThis), false);
			}
			else
			{
				beleg.Positionen.Add(pos);
			}

			// Reihenfolge
			var reihenfolge = 1;
			// Renumbers Reihenfolge from 1 in collection order, exactly as in
			// AddNewArtikelPosition.
			beleg.Positionen.OrderBy(x => beleg.Positionen.IndexOf(pos)).ToList().ForEach(x => x.Reihenfolge = reihenfolge++);

			Log.Verbose("BelegExtensions.AddNewTextPosition abgeschlossen");
			return pos;
		}

		/// <summary>
		/// Sagede vergibt die Valutadatum immer für beide Zahlungsdaten, angelehnt an InterOP.SetValutadatum
		/// </summary>
		/// <param name="valuta"></param>
		public static void SetValutadatum(this Beleg beleg, DateTime valuta)
		{
			// Every payment condition gets the same Faelligkeit as the document's Valutadatum.
			// With null or empty ZKDs, only Valutadatum changes.
			beleg.Valutadatum = valuta;
			if (beleg.ZKDs?.Any() == true)
				beleg.ZKDs.ForEach(zkd => zkd.Faelligkeit = valuta);
		}

		/// <summary>
		/// Fügt übergebenes Memo an das vorhandene Memo, ggf. mit einer Leerzeile zwischen Memo-Bestand und neuem Memo
		/// </summary>
		/// <param name="memo"></param>
		public static void AddMemo(this Beleg beleg, string memo)
		{
			// ignorieren, wenn leer!
			if (string.IsNullOrWhiteSpace(memo))
				return;

			// Both parts are trimmed and joined by a blank line. Example: existing "Alt" plus "
			// Neu " gives "Alt\r\n\r\nNeu"; an empty existing memo gives just "Neu".
			beleg.Memo = string.IsNullOrWhiteSpace(beleg.Memo) ? memo.Trim() : beleg.Memo.Trim() + "\r\n\r\n" + memo.Trim();
		}

		/// <summary>
		/// Setzt den Standard-ZKD vom KTO
		/// </summary>
		/// <param name="kto"></param>
		/// Für SOO Standard-ZKD setzen, wenn es keine ZKD am KTO gibt, aber eine im ZKD-Stamm hinterlegt ist.
		public static bool SetKontokorrentZkd(this Beleg beleg, Mandant mandant, string kto)
		{
			// An unknown Kto returns false before the document is touched. In every other case the
			// method returns true.
			var ktoItem = mandant.MainDevice.Entities.Kontokorrent.GetItem(kto, mandant.Id);
			if (ktoItem == null)
				return false;

			var ktoStammZKD = ktoItem.Zahlungskond;

			// The fallback applies only when the Kto has no payment condition key and the document
			// reports the SOO license. It looks for a condition whose key or description is
			// 'Sofort', and an empty string means none was found.
			if (string.IsNullOrEmpty(ktoStammZKD) && beleg.HatLicenseSOO)
			{
				var standardZKD = mandant.MainDevice.Lookup.GetString("Zahlungskond", "KHKZahlungskonditionen WITH(Readuncommitted)", "Zahlungskond = 'Sofort' OR Bezeichnung = 'Sofort'", string.Empty);
				if (!string.IsNullOrEmpty(standardZKD))
				{
					ktoStammZKD = standardZKD;
				}
			}

			if (!string.IsNullOrEmpty(ktoStammZKD))
			{
				// A known key is handed to SetZkd, which fills the document's conditions from that
				// master record.
				beleg.SetZkd(ktoStammZKD);
			}
			else
			{
				// Without a key, the collection is replaced by a fresh one holding a single
				// standard condition. Its values are copied from the Kto fields, and its
				// Faelligkeit is the Belegdatum.
				beleg.ZKDs.Clear();
				beleg.ZKDs = new BelegZkdCollection();

				var zkd = new BelegZkd
				{
					Zkd = string.Empty,
					Inkassoart = ktoItem.Inkassoart,
					Nettobedingung = ktoItem.Nettobedingung,
					Skontobedingung1 = ktoItem.Skontobedingung1,
					Skontobedingung2 = ktoItem.Skontobedingung2,
					SkontoProzent1 = ktoItem.Skontoprozent1Value,
					SkontoProzent2 = ktoItem.Skontoprozent2Value,
					Faelligkeit = beleg.Belegdatum,
					IstStandard = true
				};

				// Wenn die Zahlungsdaten leer sind, dann erfassen dieser wie viele Sofort Zahlungsbedingung in Sage
				if (string.IsNullOrEmpty(zkd.Nettobedingung))
				{
					// The fixed value "1;0" is used for Nettobedingung when it is empty. The two
					// Skonto conditions get the same value only in that case and only if they are
					// empty as well; a filled Nettobedingung leaves empty Skonto conditions
					// untouched.
					zkd.Nettobedingung = "1;0";
					if (string.IsNullOrEmpty(zkd.Skontobedingung1))
					{
						zkd.Skontobedingung1 = "1;0";
					};

					if (string.IsNullOrEmpty(zkd.Skontobedingung2))
					{
						zkd.Skontobedingung2 = "1;0";
					};
				};

				beleg.ZKDs.Add(zkd);
			}
			return true;
		}

		/// <summary>
		/// Eine Eigenimplementierung für die normalerweise mittels Beleg.Save() ausgeführte Methode Vorgang.SetVorgaengeUebergreifendErfuellt()
		/// </summary>
		/// <param name="beleg"></param>
		internal static void SetVorgaengeUebergreifendErfuellt(this Beleg beleg)
		{
			// Builds a log tag such as "VK-BelID 42 (Bezeichnung Nummer, Datum)" so the start and
			// end entries can be matched.
			var sLogBelegInfo = $"{(beleg.Erfassungsart == Ek_Vk.Einkauf ? "EK" : "VK")}-BelID {beleg.Handle} ({beleg.Belegart.Bezeichnung} {beleg.BelegnummerFormatiert}, {beleg.Belegdatum:dd.MM.yyyy})";
			Log.Verbose("Aufruf SetVorgaengeUebergreifendErfuellt - Beginn: " + sLogBelegInfo);
			try
			{
				var mandant = GetMandant(beleg);

				// Both ID sets start with 0, so the IN lists in the SQL are never empty, which
				// would be invalid syntax. The HashSet also removes duplicate handles.
				var vorIds = new HashSet<int>() { 0 };
				vorIds.Add(beleg.VorgangsHandle); // der zum Beleg gehörende VorID
				if (beleg.Vorgaenge?.Any() == true)
					foreach (var vorId in beleg.Vorgaenge.Select(x => x.Handle)) vorIds.Add(vorId); // die ggf. hinzugefügten VorIDs
				var vorPosIds = new HashSet<int>() { 0 };
				// Position handles are only collected when at least one is non-zero; zero handles
				// add nothing because 0 is already in the set.
				if (beleg.Positionen?.Any(x => x.VorgangspositionsHandle != 0) == true)
					foreach (var vorPosId in beleg.Positionen.Select(x => x.VorgangspositionsHandle)) vorPosIds.Add(vorPosId);

				var vorgangArt = (beleg.Erfassungsart == Ek_Vk.Einkauf ? "EK" : "VK");
				Log.Verbose("Aufruf SetVorgaengeUebergreifendErfuellt - VorIDs: " + string.Join(", ", vorIds.Where(x => x > 0)) + " | VorPosIDs: " + string.Join(", ", vorPosIds.Where(x => x > 0)));

				// Beachten: die Tabellen-Field IskVorgErfuelltSoll ist NICHT im SAGE-Framework verfügbar!
				// Stattdessen die Logik aus garsavan.Sage.dll nutzen: Vorgang.SetVorgaengeUebergreifendErfuellt() | Vorgangsposition.IskVorgErfuelltSoll

				var vorgangIdsToErledigen = new List<int>();
				// A position counts when its VorPosID is in the set, or when it belongs to any
				// collected VorID. Per position, the flag becomes -1 when it is already fulfilled,
				// when GGBerechnet is at least GGGeliefert and positive, or when ordered,
				// delivered and invoiced are all zero. Otherwise the flag is 0. Example: positions
				// flagged -1 and 0 give MAX 0, so that Vorgang is not selected. The IDs are
				// interpolated as integers.
				var sqlPruefungEinbezogeneVorgaenge = $@"
                    SELECT V.VorID
					FROM
					(
						SELECT S.Mandant, S.VorID, MAX(S.IskVorgErfuelltSoll) /* MAX, weil so nur -1 zurückgegeben wird, wenn ALLE auf -1 stehen und nicht mind. einer auf 0 steht */ IskVorgErfuelltSoll
						FROM
						(
							/* Alle Vorgänge sammeln, die noch offen sind, und anhand der Vorgangspositionen prüfen, ob diese ggf. erledigt sein sollten; am Ende per Group By dann die Prüfung, ob ALLE Vorgangspositionen, die noch offen sind, zu sein sollten */
							SELECT VP.*, iskVorgErfuelltSoll = CASE WHEN ISNULL(VP.GGErfuellt, 0) = -1 THEN -1 WHEN VP.GGBerechnet >= VP.GGGeliefert AND VP.GGBerechnet > 0 THEN -1 WHEN VP.GGBestellt = 0 AND VP.GGGeliefert = 0 AND VP.GGBerechnet = 0 THEN -1 ELSE 0 END
							FROM KHK{vorgangArt}VorgaengePositionen VP
							WHERE VP.Mandant = {mandant.Id}
							AND (VP.VorPosID IN ({string.Join(",", vorPosIds)}) 
							     OR VP.VorPosID IN (SELECT VorPosID FROM KHK{vorgangArt}VorgaengePositionen VP_ WHERE VP_.Mandant = {mandant.Id} AND VP_.VorID IN ({string.Join(",", vorIds)})))
						) S
						GROUP BY S.Mandant, S.VorID
						HAVING MAX(S.IskVorgErfuelltSoll) /* IskVorgErfuelltSoll: MAX, weil so nur -1 zurückgegeben wird, wenn ALLE auf -1 stehen und nicht mind. einer auf 0 steht */ = -1
					) S
					LEFT JOIN KHK{vorgangArt}Vorgaenge V ON S.Mandant = V.Mandant AND S.VorID = V.VorID
					WHERE ISNULL(V.GGErfuellt, 0) <> -1";
				Log.Verbose("Aufruf SetVorgaengeUebergreifendErfuellt - Ermittlung per SQL:\r\n\r\n" + sqlPruefungEinbezogeneVorgaenge);
				// Each returned row gives one VorID that has every position complete and is not
				// yet flagged fulfilled itself.
				using (var getNeedErfuelltVorgaege = mandant.MainDevice.GenericConnection.ExecuteReader(sqlPruefungEinbezogeneVorgaenge))
				{
					while (getNeedErfuelltVorgaege.Read())
					{
						vorgangIdsToErledigen.Add(getNeedErfuelltVorgaege.GetInt32("VorID"));
					}
				}

				if (vorgangIdsToErledigen.Any())
				{
					Log.Info($"Aufruf SetVorgaengeUebergreifendErfuellt - es existieren zu erfüllende Vorgänge ({string.Join(", ", vorgangIdsToErledigen)})");
					foreach (var vorId in vorgangIdsToErledigen)
					{
						// Each Vorgang is set fulfilled separately. A false result is logged as a
						// warning, and the loop goes on with the next VorID without throwing.
						var erfuellt = BelegVorgang.SetErfuellt(mandant, beleg.Erfassungsart, vorId, true);
						var sLog = $"Aufruf SetVorgaengeUebergreifendErfuellt - {(beleg.Erfassungsart == Ek_Vk.Einkauf ? "EK" : "VK")}-VorID {vorId} erfüllt - ok: {erfuellt}";
						if (erfuellt)
							Log.Info(sLog);
						else
							Log.Warning(sLog);
					}
				}
				else
					Log.Verbose("Aufruf SetVorgaengeUebergreifendErfuellt - es existieren KEINE zu erfüllende Vorgänge");
			}
			finally
			{
				// The end entry is written even when an exception escapes. There is no catch here,
				// so errors from GetMandant or the SQL reach the caller.
				Log.Verbose("Aufruf SetVorgaengeUebergreifendErfuellt - Ende: " + sLogBelegInfo);
			}
		}

		/// <summary>
		/// Fügt dem Beleg in ApplicationStateinfo-Fehlercollection ein Info-Fehler hinzu, wenn dieser nicht bereits vorhanden ist
		/// </summary>
		/// <param name="beleg"></param>
		/// <param name="information"></param>
		public static void AddInfoMessageToErrorCollection(this Beleg beleg, string information)
		{
			// Empty or whitespace text and a null document both return silently without changing
			// anything.
			if (string.IsNullOrWhiteSpace(information))
				return;

			if (beleg == null)
				return;

			// Duplicates are checked only among Info entries, comparing trimmed text
			// case-insensitively. The same text with a different severity does not stop the add,
			// and the text is stored as passed, untrimmed.
			if (beleg.Errors.Any(x => x.Severity == ApplicationStateSeverity.Info && string.Equals((x.Description?.Trim() ?? ""), (information?.Trim() ?? ""), StringComparison.OrdinalIgnoreCase)))
				return;

			beleg.Errors.Add(new ApplicationStateInfoItem(ApplicationStateSeverity.Info) { Description = information });
		}

		/// <summary>
		/// Prüft, ob bei der Source-Lieferanschrift zur Vergleichslieferanschrift des Beleg abweicht.
		/// Bitte Neuerungen auch entsprechend in der Methode .IsZkdAbweichendFromKtoStamm(..) nachreichen!
		/// </summary>
		/// <param name="mandant"></param>
		/// <param name="compareBeleg">Der Beleg, mit dem verglichen werden soll.</param>
		/// <param name="withAnsprechpartner">Beleg-Lieferanschriften werden auch auf Ansprechpartner verglichen. ACHTUNG: nur verwenden wenn "compareBeleg" eine Lieferanschrift ist!</param>
		public static bool IsLieferanschriftAbweichendFromBeleg(this Beleg sourceBeleg, Mandant mandant, Beleg compareBeleg, bool withAnsprechpartner = false)
		{
			// Fields are compared in a fixed order with ordinal, case-sensitive string equality,
			// so null and "" count as different. The first difference returns true, so only that
			// field is logged.
			Log.Verbose("IsLieferanschriftAbweichendFromBeleg. prüfe Lieferanschriften");

			if (sourceBeleg.A1Anrede != compareBeleg.A1Anrede)
			{
				Log.Verbose("IsLieferanschriftAbweichendFromBeleg. Source und Compare-Beleg A1Anrede weichen ab.");
				return true;
			}

			if (sourceBeleg.A1Name1 != compareBeleg.A1Name1)
			{
				Log.Verbose("IsLieferanschriftAbweichendFromBeleg. Source und Compare-Beleg A1Name1 weichen ab.");
				return true;
			}

			if (sourceBeleg.A1Name2 != compareBeleg.A1Name2)
			{
				Log.Verbose("IsLieferanschriftAbweichendFromBeleg. Source und Compare-Beleg A1Name2 weichen ab.");
				return true;
			}

			if (sourceBeleg.A1Zusatz != compareBeleg.A1Zusatz)
			{
				Log.Verbose("IsLieferanschriftAbweichendFromBeleg. Source und Compare-Beleg A1Zusatz weichen ab.");
				return true;
			}

			if (sourceBeleg.A1Strasse != compareBeleg.A1Strasse)
			{
				Log.Verbose("IsLieferanschriftAbweichendFromBeleg. Source und Compare-Beleg A1Strasse weichen ab.");
				return true;
			}

			if (sourceBeleg.A1Land != compareBeleg.A1Land)
			{
				Log.Verbose("IsLieferanschriftAbweichendFromBeleg. Source und Compare-Beleg A1Land weichen ab.");
				return true;
			}

			if (sourceBeleg.A1Postleitzahl != compareBeleg.A1Postleitzahl)
			{
				Log.Verbose("IsLieferanschriftAbweichendFromBeleg. Source und Compare-Beleg A1Postleitzahl weichen ab.");
				return true;
			}

			if (sourceBeleg.A1Ort != compareBeleg.A1Ort)
			{
				Log.Verbose("IsLieferanschriftAbweichendFromBeleg. Source und Compare-Beleg A1Ort weichen ab.");
				return true;
			}

			// Ansprechpartner
			if (withAnsprechpartner && sourceBeleg.A1AnsprechpartnerHandle != compareBeleg.A1AnsprechpartnerHandle)
			{
				Log.Verbose("IsLieferanschriftAbweichendFromBeleg. Source und Compare-Beleg A1AnsprechpartnerID weichen ab.");
				return true;
			}

			return false;
		}

		/// <summary>
		/// Prüft, ob bei der ZKD sich im Beleg im Verhältnis zur Stammdaten befindet.. 
		/// </summary>
		/// <param name="beleg"></param>
		/// <param name="mandant"></param>
		/// <param name="ktokey"></param>
		/// <returns></returns>
		public static bool IsZkdAbweichendFromKtoStamm(this Beleg beleg, Mandant mandant, string ktokey)
		{
			Log.Verbose("IsZkdAbweichendFromKtoStamm. prüfe ZKD's");

			// A split condition (more than one ZKD) or no condition at all counts as a difference,
			// without reading the Kto.
			if (beleg.ZKDs.Count > 1)
			{
				Log.Verbose("IsZkdAbweichendFromKtoStamm. Der Beleg hat mehr als eine ZKD (Split ZKD). Die ZKD's weichen ab.");
				return true;
			}

			if (beleg.ZKDs.Count == 0)
			{
				Log.Verbose("IsZkdAbweichendFromKtoStamm. Der Beleg hat keine ZKD's. Die ZKD's weichen ab.");
				return true;
			}

			BelegZkd belegZKD = beleg.ZKDs[0];
			KontokorrentItem ktoItem = mandant.MainDevice.Entities.Kontokorrent.GetItem(ktokey, mandant.Id);

			if (ktoItem == null)
			{
				// A missing Kto is logged as an error but returns false, meaning "not different",
				// so callers cannot tell it apart from a match.
				Log.Error("IsZkdAbweichendFromKtoStamm. Der Rechnungsempfaenger-Kto wurde nicht gefunden!");
				return false;
			}

			var stammZKD = ktoItem.ZahlungskondValue;
			var belegZKDString = belegZKD.Zkd;

			// This block runs when at least one of the two keys is empty. A key on one side only
			// is a difference. When both are empty, the individual terms are compared field by
			// field.
			if (string.IsNullOrEmpty(belegZKDString) || string.IsNullOrEmpty(stammZKD))
			{
				if (!string.IsNullOrEmpty(belegZKDString) && string.IsNullOrEmpty(stammZKD))
				{
					Log.Verbose("IsZkdAbweichendFromKtoStamm. Der Beleg ist nicht Individuell, aber KTO schon. Die ZKD's weichen ab.");
					return true;
				}

				if (string.IsNullOrEmpty(belegZKDString) && !string.IsNullOrEmpty(stammZKD))
				{
					Log.Verbose("IsZkdAbweichendFromKtoStamm. Der KTO ist nicht Individuell, aber Beleg schon. Die ZKD's weichen ab.");
					return true;
				}

				if (belegZKD.Inkassoart != ktoItem.Inkassoart)
				{
					Log.Verbose("IsZkdAbweichendFromKtoStamm. Beleg und KTO Inkassoart weichen ab. Die ZKD's weichen ab.");
					return true;
				}

				if (belegZKD.Nettobedingung != ktoItem.NettobedingungValue)
				{
					Log.Verbose("IsZkdAbweichendFromKtoStamm. Beleg und KTO Nettobedingung weichen ab. Die ZKD's weichen ab.");
					return true;
				}

				if (belegZKD.Skontobedingung1 != ktoItem.Skontobedingung1)
				{
					Log.Verbose("IsZkdAbweichendFromKtoStamm. Beleg und KTO Skontobedingung1 weichen ab. Die ZKD's weichen ab.");
					return true;
				}

				if (belegZKD.Skontobedingung2 != ktoItem.Skontobedingung2)
				{
					Log.Verbose("IsZkdAbweichendFromKtoStamm. Beleg und KTO Skontobedingung2 weichen ab. Die ZKD's weichen ab.");
					return true;
				}

				if (belegZKD.SkontoProzent1 != ktoItem.Skontoprozent1Value)
				{
					Log.Verbose("IsZkdAbweichendFromKtoStamm. Beleg und KTO SkontoProzent1 weichen ab. Die ZKD's weichen ab.");
					return true;
				}

				if (belegZKD.SkontoProzent2 != ktoItem.Skontoprozent2Value)
				{
					Log.Verbose("IsZkdAbweichendFromKtoStamm. Beleg und KTO SkontoProzent2 weichen ab. Die ZKD's weichen ab.");
					return true;
				}
			}

			// Reached when both keys are set, or when both are empty and all terms matched.
			// Example: "A" against "B" returns true; two empty keys with equal terms fall through
			// to false.
			if (belegZKDString != stammZKD)
			{
				Log.Verbose("IsZkdAbweichendFromKtoStamm. Beleg und KTO ZKD's sind nicht Individuell, haben aber abweichende Stamm ZKD-Schlüssel. Die ZKD's weichen ab.");
				return true;
			}

			Log.Verbose("IsZkdAbweichendFromKtoStamm. Beleg und KTo ZKD sind indentisch!");

			return false;
		}         

		public static garsavan.Basics.Sage.Helpers.SageValidation.ValidationResult ValidateGarsavan(this Beleg beleg, bool throwExceptionIfErrors = false, bool handleWarningAsError = false)
		{
			garsavan.Basics.Sage.Helpers.SageValidation.Validator validator = new garsavan.Basics.Sage.Helpers.SageValidation.Validator();
			// Runs the SageBeleg schema through a new Validator, using the Mandant read from the
			// document, which throws if it cannot be found.
			var validationresult = validator.Validate<garsavan.Basics.Sage.Helpers.SageValidation.Schemas.SageBeleg>(beleg, GetMandant(beleg));

			// Throwing needs throwExceptionIfErrors and an invalid result. Errors then always
			// throw, while warnings only throw with handleWarningAsError. Example: an invalid
			// result with only warnings and handleWarningAsError false is returned, not thrown.
			if (throwExceptionIfErrors && !validationresult.Valid)
			{
				if(validationresult.HasError)
				{
					throw new garsavan.Basics.Sage.Helpers.SageValidation.Schemas.GarsavanValidationException(validationresult);
				}
				if (handleWarningAsError && validationresult.HasWarnings)
				{
					throw new garsavan.Basics.Sage.Helpers.SageValidation.Schemas.GarsavanValidationException(validationresult);
				}
			}

			return validationresult;
		}

		/// <summary>
		/// Ermittelt den Mandanten per Reflection aus dem Belegobjekt.
		/// </summary>
		/// <returns></returns>
		public static Mandant GetMandant(this Beleg beleg)
		{
			Mandant mandant = null;

			try
			{
				// Reads the non-public instance property "Mandant" by reflection. A missing
				// property makes GetValue fail, and the empty catch turns that into a null
				// Mandant.
				var mandantprop = beleg.GetType().GetProperty("Mandant", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
				mandant = mandantprop.GetValue(beleg) as Mandant;
			}
			catch
			{
			}

			// Every failure, whether a missing property, a wrong type or a null value, ends here
			// as one exception, so callers never receive null.
			if (mandant == null)
				throw new Exception("Fehler in Extensions.GetMandant(this Beleg beleg) beim Versuch das Mandantenobjekt per Reflection aus dem Belegobjekt zu ermitteln.");

			return mandant;
		}


		/// <summary>
		/// Startet den Druck des Beleges anhand der übergebenen Belegoptionen
		/// </summary>
		/// <param name="beleg"></param>
		/// <param name="printOptions"></param>
		/// <param name="belegOptions"></param>
		public static bool PrintBeleg(this Beleg beleg, garsavan.Basics.Sage.Helpers.PrintingV2.PrintEngineOptions printOptions, garsavan.Basics.Sage.Helpers.PrintingV2.SageBelegPrintOptions belegOptions = null)
		{
			// Without explicit options, the document's own print settings are loaded, and the
			// DefaultReport found there is printed.
			belegOptions = belegOptions ?? garsavan.Basics.Sage.Helpers.PrintingV2.SageBelegPrintOptions.InitFromBelegobjekt(GetMandant(beleg), beleg);

			var printEngine = new garsavan.Basics.Sage.Helpers.PrintingV2.PrintEngine(printOptions, belegOptions);
			return printEngine.PrintReport(belegOptions.DefaultReport);
		}
        /// <summary>
        /// Startet den Druck des Beleges anhand der übergebenen Belegoptionen (asynchron)
        /// </summary>
        /// <param name="beleg"></param>
        /// <param name="printOptions"></param>
        /// <param name="belegOptions"></param>
        /// <returns></returns>
        public static async Task<bool> PrintBelegAsync(this Beleg beleg, garsavan.Basics.Sage.Helpers.PrintingV2.PrintEngineOptions printOptions, garsavan.Basics.Sage.Helpers.PrintingV2.SageBelegPrintOptions belegOptions = null)
		{
			// Same as PrintBeleg, except that the print is awaited.
			belegOptions = belegOptions ?? garsavan.Basics.Sage.Helpers.PrintingV2.SageBelegPrintOptions.InitFromBelegobjekt(GetMandant(beleg), beleg);

			var printEngine = new garsavan.Basics.Sage.Helpers.PrintingV2.PrintEngine(printOptions, belegOptions);
			var result = await printEngine.PrintReportAsync(belegOptions.DefaultReport);
			return result;
		}

		/// <summary>
		/// Druckt den Beleg nach PDF und liefert dabei alle relevanten Infos zurück. 
		/// </summary>
		/// <param name="beleg"></param>
		/// <param name="specificDruckprozessId"></param>
		/// <param name="specificReportName"></param>
		/// <param name="timeoutSeconds"></param>
		/// <returns></returns>
		public static garsavan.Basics.Sage.Helpers.PrintingV2.SageBelegPdfResult PrintBelegAsPdf(this Beleg beleg, int specificDruckprozessId = 0, string specificReportName = null, int timeoutSeconds = 60)
		{
			// TEMP Ordner, wird nach Ende der Operation wieder gelöscht
			var exportFolderTmp = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());

			// The export goes into a new folder under the temp path, named by a fresh Guid. The
			// finally block removes it, so the PDF only exists during this call.
			try
			{
				// Optionen initialisieren
				var belegOptions = garsavan.Basics.Sage.Helpers.PrintingV2.SageBelegPrintOptions.InitFromBelegobjekt(GetMandant(beleg), beleg);
				// PdfExport mode with ForceExport writes the file into the temporary folder
				// instead of sending it to a printer.
				var printingOptions = new garsavan.Basics.Sage.Helpers.PrintingV2.PrintEngineOptions(GetMandant(beleg), garsavan.Basics.Sage.Helpers.PrintingV2.PrintMode.PdfExport)
				{
					ForceExport = true,
					ExportFolder = new System.IO.DirectoryInfo(exportFolderTmp)
				};

				// Ggf. Timeout überschreiben
				if (timeoutSeconds > 0)
					printingOptions.PrintingTimeoutMs = (int)TimeSpan.FromSeconds(timeoutSeconds).TotalMilliseconds;

				// Engine
				var printEngine = new garsavan.Basics.Sage.Helpers.PrintingV2.PrintEngine(printingOptions, belegOptions);

				// Ggf. Einschränkung pro Report und DPID, z. B. im Splitversanddruck
				if (!string.IsNullOrWhiteSpace(specificReportName))
				{
					// A report name takes priority over a Druckprozess ID. The ID is then reset to
					// 0, so the result reports 0 as the used process.
					belegOptions.DefaultReport = specificReportName;
					specificDruckprozessId = 0;
				}
				else if (specificDruckprozessId > 0)
				{
					// The first report of the given Druckprozess becomes the report to print; the
					// flag tells whether it is a sales document.
					belegOptions.DefaultReport = garsavan.Basics.Sage.Helpers.PrintingV2.SageBelegPrintOptions.GetFirstReportInDruckprozess(GetMandant(beleg), specificDruckprozessId, (beleg.Erfassungsart == Ek_Vk.Verkauf));
				}

				if (printEngine.PrintReport(belegOptions.DefaultReport))
				{
					// The file is read into memory before the finally block deletes the folder;
					// reading it later would find nothing.
					var result = new garsavan.Basics.Sage.Helpers.PrintingV2.SageBelegPdfResult(
						success: true,
						fileNameWithExtension: System.IO.Path.GetFileName(printingOptions.ExportFile.FullName),
						pdfData: System.IO.File.ReadAllBytes(printingOptions.ExportFile.FullName),
						appDesignerReportName: belegOptions.DefaultReport,
						usedDruckprozessId: specificDruckprozessId,
						errors: printEngine.ErrorCollection
					);
					return result;
				}
				else
					return new garsavan.Basics.Sage.Helpers.PrintingV2.SageBelegPdfResult(false, null, new byte[0], null, 0, printEngine.ErrorCollection);
			}
			catch (Exception ex)
			{
				// Every exception, including one from GetMandant, becomes a failed result that
				// carries only that exception, so this method does not throw.
				return new garsavan.Basics.Sage.Helpers.PrintingV2.SageBelegPdfResult(false, null, new byte[0], null, 0, new System.Collections.Generic.List<Exception> { ex });
			}
			finally
			{
				// Cleaning
				try
				{
					// The deletion is recursive. Its errors are swallowed, for example when the
					// folder was never created because the print failed early.
					System.IO.Directory.Delete(exportFolderTmp, true);
				}
				catch { /* Ignore */ }
			}
		}

		/// <summary>
		/// Druckt den Beleg nach PDF und liefert dabei alle relevanten Infos zurück. 
		/// </summary>
		/// <param name="beleg"></param>
		/// <param name="specificDruckprozessId"></param>
		/// <param name="specificReportName"></param>
		/// <param name="timeoutSeconds"></param>
		/// <returns></returns>
		public static Task<garsavan.Basics.Sage.Helpers.PrintingV2.SageBelegPdfResult> PrintBelegAsPdfAsync(this Beleg beleg, int specificDruckprozessId = 0, string specificReportName = null, int timeoutSeconds = 60)
		{
			// Passes a null token, so the engine's CancellationToken is left as it is.
			return PrintBelegAsPdfAsyncInternal(beleg, default(CancellationToken?), specificDruckprozessId, specificReportName, timeoutSeconds);
		}

		/// <summary>
		/// Druckt den Beleg nach PDF und liefert dabei alle relevanten Infos zurück.
		/// </summary>
		/// <param name="beleg"></param>
		/// <param name="cancellationToken"></param>
		/// <param name="specificDruckprozessId"></param>
		/// <param name="specificReportName"></param>
		/// <param name="timeoutSeconds"></param>
		/// <returns></returns>
		public static Task<garsavan.Basics.Sage.Helpers.PrintingV2.SageBelegPdfResult> PrintBelegAsPdfAsync(this Beleg beleg, CancellationToken cancellationToken, int specificDruckprozessId = 0, string specificReportName = null, int timeoutSeconds = 60)
		{
			// The token is passed as a nullable with a value, so the internal method hands it to
			// the engine.
			return PrintBelegAsPdfAsyncInternal(beleg, cancellationToken, specificDruckprozessId, specificReportName, timeoutSeconds);
		}

		/// <summary>
		/// Internal der asynchronen PDF-Generierung. Wird beim Aufruf ein cancellationToken übergeben, wird dieser genutzt,
		/// ansonsten wird kein CancellationToken an die Druckengine übergeben.
		/// </summary>
		/// <param name="beleg"></param>
		/// <param name="cancellationToken"></param>
		/// <param name="specificDruckprozessId"></param>
		/// <param name="specificReportName"></param>
		/// <param name="timeoutSeconds"></param>
		/// <returns></returns>
		private static async Task<garsavan.Basics.Sage.Helpers.PrintingV2.SageBelegPdfResult> PrintBelegAsPdfAsyncInternal(Beleg beleg, CancellationToken? cancellationToken = default(CancellationToken?), int specificDruckprozessId = 0, string specificReportName = null, int timeoutSeconds = 60)
		{
			// TEMP Ordner, wird nach Ende der Operation wieder gelöscht
			var exportFolderTmp = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());

			try
			{
				// Optionen initialisieren
				var belegOptions = garsavan.Basics.Sage.Helpers.PrintingV2.SageBelegPrintOptions.InitFromBelegobjekt(GetMandant(beleg), beleg);
				var printingOptions = new garsavan.Basics.Sage.Helpers.PrintingV2.PrintEngineOptions(GetMandant(beleg), garsavan.Basics.Sage.Helpers.PrintingV2.PrintMode.PdfExport)
				{
					ForceExport = true,
					ExportFolder = new System.IO.DirectoryInfo(exportFolderTmp)
				};

				// The token is set only when one was given; the default null leaves the option
				// untouched.
				if (cancellationToken.HasValue)
					printingOptions.CancellationToken = cancellationToken.Value;
				
				// Ggf. Timeout überschreiben
				if (timeoutSeconds > 0)
					printingOptions.PrintingTimeoutMs = (int)TimeSpan.FromSeconds(timeoutSeconds).TotalMilliseconds;

				// Engine
				var printEngine = new garsavan.Basics.Sage.Helpers.PrintingV2.PrintEngine(printingOptions, belegOptions);

				// Ggf. Einschränkung pro Report und DPID, z. B. im Splitversanddruck
				if (!string.IsNullOrWhiteSpace(specificReportName))
				{
					belegOptions.DefaultReport = specificReportName;
					specificDruckprozessId = 0;
				}
				else if (specificDruckprozessId > 0)
				{
					belegOptions.DefaultReport = garsavan.Basics.Sage.Helpers.PrintingV2.SageBelegPrintOptions.GetFirstReportInDruckprozess(GetMandant(beleg), specificDruckprozessId, (beleg.Erfassungsart == Ek_Vk.Verkauf));
				}

				// Apart from the token and the awaited PrintReportAsync, the steps match
				// PrintBelegAsPdf, including report selection, the timeout and the temporary
				// folder.
				var printResult = await printEngine.PrintReportAsync(belegOptions.DefaultReport);
				if (printResult)
				{
					// The PDF bytes are read while the temporary folder still exists, before the
					// finally block deletes it.
					var result = new garsavan.Basics.Sage.Helpers.PrintingV2.SageBelegPdfResult(
						success: true,
						fileNameWithExtension: System.IO.Path.GetFileName(printingOptions.ExportFile.FullName),
						pdfData: System.IO.File.ReadAllBytes(printingOptions.ExportFile.FullName),
						appDesignerReportName: belegOptions.DefaultReport,
						usedDruckprozessId: specificDruckprozessId,
						errors: printEngine.ErrorCollection
					);
					return result;
				}
				else
					return new garsavan.Basics.Sage.Helpers.PrintingV2.SageBelegPdfResult(false, null, new byte[0], null, 0, printEngine.ErrorCollection);
			}
			catch (Exception ex)
			{
				// Exceptions, including a cancellation raised by the engine, come back as a failed
				// result holding that exception rather than being thrown.
				return new garsavan.Basics.Sage.Helpers.PrintingV2.SageBelegPdfResult(false, null, new byte[0], null, 0, new System.Collections.Generic.List<Exception> { ex });
			}
			finally
			{
				// Cleaning
				try
				{
					// Cleanup runs after success, failure or an exception alike, and ignores any
					// deletion error.
					System.IO.Directory.Delete(exportFolderTmp, true);
				}
				catch { /* Ignore */ }
			}
		}
	}
}
