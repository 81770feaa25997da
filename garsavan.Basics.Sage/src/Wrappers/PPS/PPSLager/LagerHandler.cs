/*
 * Posts and reverses the stock movements of one production-order feedback held in
 * RueckmeldungInternal, and keeps that feedback's disposition rows and saved bin assignments in
 * step. The posting methods build one LagerplatzBuchung per bin, link it to a fresh LagerJob on
 * the feedback and may queue it in the shared Globals.LagerbuchungBatchlauf. When the feedback has
 * no bin list, LagerzugangBuchen first lets LagerplatzzuordnungAutoCreate fill one from placement
 * proposals. The undo methods find the feedback saved in the current batch run, check bin stock by
 * SQL against the mandant's negative-stock setting and delete the LagerJob. The dispo methods
 * rewrite KHKDispoArtikel rows, and LagerplatzzuordnungSave rewrites the stored bin, serial and
 * batch rows.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Text;
using garsavan.Basics.Sage.Helpers;
using garsavan.Basics.Sage.Wrappers.PPS.Splits;
using Sagede.Core.Tools;
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Data.Entities.Main;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Pps.KernProzess;
using Sagede.OfficeLine.Pps.Tool;
using Sagede.OfficeLine.Pps.WawiFct;
using Sagede.OfficeLine.Shared;
using Sagede.OfficeLine.Wawi.LagerEngine;
using Sagede.OfficeLine.Wawi.Tools;
using Shared = Sagede.OfficeLine.Shared;

namespace garsavan.Basics.Sage.Wrappers.PPS.PPSLager
{
	/// <summary>
	/// Works on the single feedback passed to the constructor. The methods change that object's
	/// bins, prices, job and error list in place, so each handler instance belongs to one feedback.
	/// </summary>
	internal class LagerHandler
	{
		/// <summary>
		/// The feedback being posted or reversed. Every instance method reads it, and most write
		/// back to it, for example LagerJob, Lagerplaetze, prices and Errors.
		/// </summary>
		private readonly RueckmeldungInternal _rueckmeldungInternal;

		public LagerHandler(RueckmeldungInternal rueck)
		{
			_rueckmeldungInternal = rueck;
		}

		/// <summary>
		/// Shrinks a bin list towards a single entry and empties that entry; it is used when the
		/// posted quantity is zero. Entries at positions 1 and up are dropped first when their
		/// place handle is 0, then, if more than one is left, when their place handle differs from
		/// lagerplatzHandle. Each drop passes the position as a string to Remove. The list is
		/// passed by ref, and callers assign it back.
		/// </summary>
		internal static void LagerplaetzeReset(ref LagerPositionCollection lagerplaetze, int lagerplatzHandle)
		{
			// An empty list is left untouched, so the final zeroing step is skipped as well.
			if (lagerplaetze.Count <= 0) return;

			// Counts down from the last position to 1, so the entry at position 0 is not tested by
			// this pass.
			for (int i = lagerplaetze.Count - 1; i >= 1; i--)
			{
				if (lagerplaetze[i].PlatzHandle == 0)
				{
					lagerplaetze.Remove(Convert.ToString(i));
				}
			}

			// The second pass runs only while more than one entry survives the first. It keeps the
			// entries on the given place, and if more than one is still left afterwards, the entry
			// under key "0" is removed too.
			if (lagerplaetze.Count > 1)
			{
				for (int i = lagerplaetze.Count - 1; i >= 1; i--)
				{
					if (lagerplaetze[i].PlatzHandle != lagerplatzHandle)
					{
						lagerplaetze.Remove(Convert.ToString(i));
					}
				}

				if (lagerplaetze.Count > 1)
				{
					lagerplaetze.Remove("0");
				}
			}

			// With exactly one entry left, its quantities are set to 0 and its batch and serial
			// lists are replaced by empty ones. The bin stays assigned, but
			// LagerplatzzuordnungSave then writes no bin, serial or batch rows for it.
			if (lagerplaetze.Count == 1)
			{
				lagerplaetze[0].MengeBasis = 0;
				lagerplaetze[0].Menge = 0;
				lagerplaetze[0].ChargenCollection = new ChargenEintragCollection();
				lagerplaetze[0].SeriennummernEintraege = new SeriennummernEintragCollection();
			}
		}

		/// <summary>
		/// Reverses the stock receipt of the feedback by deleting its LagerJob. Returns true on
		/// success or when there is nothing to reverse. First, each booked bin with a positive
		/// quantity is checked against the current bin stock in KHKLagerplatzbestaende. When the
		/// mandant allows no negative stock (Genau) and the reversal would go below zero, the
		/// quantity of the matching bin in the saved batch-run feedback is credited back. If stock
		/// is still negative, error 5080 is appended and false is returned before anything is
		/// deleted.
		/// </summary>
		internal bool LagerzugangUndo()
		{
			// Hold the last bin and split position visited in the split search below; posSelect is
			// also read after its own loop has ended.
			LagerPosition posSelect = null;
			SplitPosition splitposSelect = null;

			RueckmeldungInternal rueck = null;
			// A job handle of 0 means no stock job exists for this feedback, so there is nothing
			// to delete.
			if (_rueckmeldungInternal.LagerJob.JobHandle == 0)
			{
				return true;
			}

			// Looks for the confirmation saved in the current batch run with the same position
			// handle. Its bin quantities are credited back in the negative-stock check. If no
			// entry matches, rueck stays null.
			if (Globals.RueckmeldungenBatchlauf.RueckmeldungenSaved != null)
			{
				foreach (RueckmeldungInternal rueckmeldung in Globals.RueckmeldungenBatchlauf.RueckmeldungenSaved.Values)
				{
					// The loop breaks on the first saved feedback whose position handle matches.
					if (rueckmeldung.BelegPositionsHandle != _rueckmeldungInternal.BelegPositionsHandle) continue;
					rueck = rueckmeldung;
					break;
				}
			}

			// Guards the bin loops below, so that a matching saved feedback without bins credits
			// nothing back.
			bool rueckLagerplaetzeOk = rueck != null && rueck.Lagerplaetze != null;

			// Set when a bin would go negative but the shortfall was accepted after crediting back
			// the saved quantity. It decides whether the job is deleted with the negative-stock
			// setting relaxed.
			bool lagerUndo = false;

			// There are three paths with the same stock test. A split without positions uses the
			// feedback's own bins and rejects any shortfall for batch- or serial-tracked articles.
			// A split with positions checks each position's bins against that position's article.
			// With no split, the feedback's bins are used and the saved quantity is credited back
			// for every article.
			if (_rueckmeldungInternal.Split != null)
			{
				if (_rueckmeldungInternal.Split.Positionen.Count == 0)
				{
					// With no bins there are no bookings to check, so true is returned without
					// deleting the job.
					if (_rueckmeldungInternal.Lagerplaetze == null) return true;

					foreach (LagerPosition lagerPos in _rueckmeldungInternal.Lagerplaetze)
					{
						// Only bins that were actually booked (handle above 0) with a positive
						// receipt quantity can lower stock when reversed.
						if (lagerPos.LagerbuchungHandle > 0 & lagerPos.Menge > 0)
						{
							decimal mengeRueckgaengig = 0;

							if (rueck != null && rueckLagerplaetzeOk)
							{
								// There is no break here, so if several saved bins share the
								// place, the quantity of the last one is used.
								foreach (LagerPosition posRueck in rueck.Lagerplaetze)
								{
									if (posRueck.PlatzHandle == lagerPos.PlatzHandle)
									{
										mengeRueckgaengig = posRueck.Menge;
									}
								}
							}

							// Sums the stock of this article and variant on the bin's place. The
							// reversal takes lagerPos.Menge away from that sum.
							string sqlSelect = "SELECT Sum(Bestand) as Bestand FROM KHKLagerplatzbestaende WHERE Mandant = " + ConversionHelper.ToString(_rueckmeldungInternal.Mandant.Id)
											   + " AND Artikelnummer = " + SqlStrings.ToSqlString(_rueckmeldungInternal.Artikelnummer)
											   + " AND AuspraegungID = " + ConversionHelper.ToString(_rueckmeldungInternal.AuspraegungsHandle)
											   + " AND PlatzID = " + ConversionHelper.ToString(lagerPos.PlatzHandle);
							using (var dvrLagerplatzbestaende = _rueckmeldungInternal.Mandant.MainDevice.GenericConnection.ExecuteReader(sqlSelect, GenericReaderBehaviour.SchemaOnly))
							{
								dvrLagerplatzbestaende.Read();
								decimal dvrBestand = dvrLagerplatzbestaende.GetDecimal("Bestand");
								// For batch- or serial-tracked articles, a shortfall is rejected
								// outright, without crediting the saved quantity back.
								bool hcl = _rueckmeldungInternal.IstChargenPflichtig || _rueckmeldungInternal.IstNachweisPflichtig;
								// Example: stock 3, bin quantity 5, saved quantity 4. 3 - 5 = -2
								// fails the first test, but 3 - 5 + 4 = 2 passes, so lagerUndo is
								// set. With a saved quantity of 1, the result is -1 and the undo
								// is rejected.
								if (dvrBestand - lagerPos.Menge < 0 &&
									_rueckmeldungInternal.Mandant.PropertyManager.PropertiesAllUsers.LagerwirtschaftLagerbestandNegativ == (short)CaseNegativLagerbestand.Genau)
								{
									if (hcl || dvrBestand - lagerPos.Menge + mengeRueckgaengig < 0)
									{
										_rueckmeldungInternal.Errors.AppendError(5080, "Die Rückmeldung kann nicht gelöscht (korrigiert) werden!|Negativer Lagerbestand beim Artikel " + _rueckmeldungInternal.Artikelnummer);
										return false;
									}

									lagerUndo = true;
								}
							}
						}
					}
				}
				else
				{
					// Each split position is checked against the stock of its own article and
					// variant, not the feedback's.
					foreach (SplitPosition splitPos in _rueckmeldungInternal.Split.Positionen.Values)
					{
						if (splitPos.Lagerplaetze != null)
						{
							foreach (LagerPosition lagerPos in splitPos.Lagerplaetze)
							{
								if (lagerPos.LagerbuchungHandle > 0 & lagerPos.Menge > (decimal)0)
								{
									bool posFound = false;
									decimal mengeRueckgaengig = 0;

									// Finds the saved split position with the same article and
									// variant. Without one, posFound stays false and nothing is
									// credited back.
									if (rueck != null && rueck.Split != null)
									{
										foreach (SplitPosition splitposRueck in rueck.Split.Positionen.Values)
										{
											splitposSelect = splitposRueck;

											if (splitposSelect.Artikelnummer == splitPos.Artikelnummer & splitposSelect.AuspraegungsHandle == splitPos.AuspraegungsHandle)
											{
												posFound = true;
												break;
											}
										}
									}

									if (posFound)
									{
										// Takes the saved bin on the same place and stops there.
										// Its quantity becomes the amount credited back.
										foreach (LagerPosition posRueck in splitposSelect.Lagerplaetze)
										{
											posSelect = posRueck;

											if (posSelect.PlatzHandle == lagerPos.PlatzHandle)
											{
												mengeRueckgaengig = posSelect.Menge;
												break;
											}
										}
									}

									// Reads with ReadUncommitted, so stock written by bookings
									// that are not yet committed is counted too.
									string sqlSelect = "SELECT Sum(Bestand) as Bestand FROM KHKLagerplatzbestaende WITH(ReadUncommitted) "
													   + "WHERE Mandant=" + ConversionHelper.ToString(_rueckmeldungInternal.Mandant.Id) + " "
													   + "AND Artikelnummer=" + SqlStrings.ToSqlString(splitPos.Artikelnummer) + " "
													   + "AND AuspraegungID=" + ConversionHelper.ToString(splitPos.AuspraegungsHandle) + " "
													   + "AND PlatzID=" + ConversionHelper.ToString(lagerPos.PlatzHandle);
									using (var dvrLagerplatzbestaende = _rueckmeldungInternal.Mandant.MainDevice.GenericConnection.ExecuteReader(sqlSelect, GenericReaderBehaviour.SchemaOnly))
									{
										dvrLagerplatzbestaende.Read();

										if (dvrLagerplatzbestaende.GetDecimal("Bestand") - lagerPos.Menge < 0 &&
											_rueckmeldungInternal.Mandant.PropertyManager.PropertiesAllUsers.LagerwirtschaftLagerbestandNegativ ==
											(short)CaseNegativLagerbestand.Genau)
										{
											// Stock after the reversal, plus the saved bin
											// quantity when one was found. Example: stock 2, bin
											// 6, saved bin 5 gives 2 - 6 + 5 = 1, which passes. No
											// batch or serial rule applies on this path.
											decimal mengelagernach = dvrLagerplatzbestaende.GetDecimal("Bestand") - lagerPos.Menge;
											// The credit needs both a matching saved bin and a
											// non-zero quantity on it.
											if (mengeRueckgaengig != 0 && posSelect != null)
												mengelagernach += posSelect.Menge;
											if (mengelagernach < 0)
											{
												_rueckmeldungInternal.Errors.AppendError(5080, "Die Rückmeldung kann nicht gelöscht (korrigiert) werden!|Negativer Lagerbestand beim Artikel " + splitPos.Artikelnummer);
												return false;
											}

											lagerUndo = true;
										}
									}
								}
							}
						}
					}
				}
			}
			else
			{
				// Without a split, the feedback's own bins are checked as in the first path, but
				// tracked articles also get the saved quantity credited back.
				if (_rueckmeldungInternal.Lagerplaetze == null) return true;

				foreach (LagerPosition lagerPos in _rueckmeldungInternal.Lagerplaetze)
				{
					if (lagerPos.LagerbuchungHandle > 0 & lagerPos.Menge > (decimal)0)
					{
						decimal mengeRueckgaengig = 0;

						if (rueck != null && rueckLagerplaetzeOk)
						{
							foreach (LagerPosition posRueck in rueck.Lagerplaetze)
							{
								if (posRueck.PlatzHandle == lagerPos.PlatzHandle)
								{
									mengeRueckgaengig = posRueck.Menge;
								}
							}
						}

						string sqlSelect = "SELECT Sum(Bestand) as Bestand FROM KHKLagerplatzbestaende WHERE Mandant = " + ConversionHelper.ToString(_rueckmeldungInternal.Mandant.Id)
										   + " AND Artikelnummer = " + SqlStrings.ToSqlString(_rueckmeldungInternal.Artikelnummer)
										   + " AND AuspraegungID = " + ConversionHelper.ToString(_rueckmeldungInternal.AuspraegungsHandle)
										   + " AND PlatzID = " + ConversionHelper.ToString(lagerPos.PlatzHandle);
						using (var dvrLagerplatzbestaende = _rueckmeldungInternal.Mandant.MainDevice.GenericConnection.ExecuteReader(sqlSelect, GenericReaderBehaviour.SchemaOnly))
						{
							dvrLagerplatzbestaende.Read();
							if (dvrLagerplatzbestaende.GetDecimal("Bestand") - lagerPos.Menge < 0 &&
								_rueckmeldungInternal.Mandant.PropertyManager.PropertiesAllUsers.LagerwirtschaftLagerbestandNegativ == (short)CaseNegativLagerbestand.Genau)
							{
								if (dvrLagerplatzbestaende.GetDecimal("Bestand") - lagerPos.Menge + mengeRueckgaengig < 0)
								{
									_rueckmeldungInternal.Errors.AppendError(5080, "Die Rückmeldung kann nicht gelöscht (korrigiert) werden!|Negativer Lagerbestand beim Artikel " + _rueckmeldungInternal.Artikelnummer);
									return false;
								}

								lagerUndo = true;
							}
						}
					}
				}
			}

			// Holds the negated DeleteJob result, so true here means the delete failed.
			bool deleteLager;
			if (lagerUndo)
			{
				// Switches the shared mandant setting to allow negative stock only for the job
				// delete, because the checks above accepted the shortfall. It is then set back to
				// Genau, which was the setting whenever lagerUndo became true.
				_rueckmeldungInternal.Mandant.PropertyManager.PropertiesAllUsers.LagerwirtschaftLagerbestandNegativ = (short)CaseNegativLagerbestand.Practically;

				deleteLager = !_rueckmeldungInternal.LagerJob.DeleteJob();

				_rueckmeldungInternal.Mandant.PropertyManager.PropertiesAllUsers.LagerwirtschaftLagerbestandNegativ = (short)CaseNegativLagerbestand.Genau;
			}
			else
			{
				deleteLager = !_rueckmeldungInternal.LagerJob.DeleteJob();
			}

			// Job errors are copied into the feedback under 5080 only when the delete failed.
			if (deleteLager & _rueckmeldungInternal.LagerJob.Errors.Count > 0)
			{
				_rueckmeldungInternal.Errors.AppendError(5080, _rueckmeldungInternal.LagerJob.Errors.GetDescriptionSummary());
			}

			// True when the job was deleted.
			return !deleteLager;
		}

		/// <summary>
		/// Rewrites the disposition demand of the order position after a material withdrawal is
		/// reversed. The position's KHKDispoArtikel rows are deleted, and if demand is still open,
		/// a row with the new open quantity is inserted as a negative Lagermenge entry. Returns
		/// true in every path. Feedbacks without a position handle, and orders whose IstEingelastet
		/// flag is not set, change nothing.
		/// </summary>
		internal bool LagerentnahmeDispoUndo()
		{
			if (_rueckmeldungInternal.BelegPositionsHandle == 0) return true;

			// Reads IstEingelastet from the order header with false as the last argument; when the
			// flag is not set, nothing is changed.
			if (!_rueckmeldungInternal.Mandant.MainDevice.Lookup.GetBoolean("IstEingelastet", "KHKPpsFaBelege", "Mandant = " + ConversionHelper.ToString(_rueckmeldungInternal.Mandant.Id) + " AND BelID = " + ConversionHelper.ToString(_rueckmeldungInternal.BelegHandle), false)) return true;

			decimal menge = 0;
			// The reversed quantity is the sum of the booked bins when the feedback is
			// stock-managed and its first bin has a place. Otherwise the good quantity MengeGut is
			// used.
			if (_rueckmeldungInternal.MitLagerfuehrung && _rueckmeldungInternal.Lagerplaetze != null && _rueckmeldungInternal.Lagerplaetze.Count > 0 && _rueckmeldungInternal.Lagerplaetze[0].PlatzHandle != 0)
			{
				foreach (LagerPosition lagerPositionDelete in _rueckmeldungInternal.Lagerplaetze)
				{
					if (lagerPositionDelete.LagerbuchungHandle != 0)
					{
						menge += lagerPositionDelete.Menge;
					}
				}
			}
			else
			{
				menge = _rueckmeldungInternal.MengeGut;
			}

			// A zero reversed quantity leaves the dispo rows untouched.
			if (menge != 0)
			{
				// BelPosID holds the order handle and BelPosStID the position handle. The insert
				// below uses the same pairing.
				string sqlOperation = "DELETE FROM KHKDispoArtikel \r\n"
									  + "WHERE Mandant = " + ConversionHelper.ToString(_rueckmeldungInternal.Mandant.Id) + " \r\n"
									  + "AND BelPosID = " + ConversionHelper.ToString(_rueckmeldungInternal.BelegHandle) + " \r\n"
									  + "AND BelPosStID = " + ConversionHelper.ToString(_rueckmeldungInternal.BelegPositionsHandle);
				_rueckmeldungInternal.Mandant.MainDevice.GenericConnection.ExecuteNonQuery(sqlOperation);

				// Reads the target and actual quantity, dates, active flag, subcontractor and
				// material part type of the position, together with the order's project.
				sqlOperation = "SELECT KHKPpsFaBelegePositionen.Sollmenge, \r\n"
							   + "KHKPpsFaBelegePositionen.IstMenge, \r\n"
							   + "KHKPpsFaBelegePositionen.Bedarfstermin, \r\n"
							   + "KHKPpsFaBelegePositionen.Sollendtermin, \r\n"
							   + "KHKPpsFaBelegePositionen.Aktiv,  \r\n"
							   + "KHKPpsFaBelege.Projekt, \r\n"
							   + "KHKPpsFaBelegePositionen.Fremdfertiger, \r\n"
							   + "KHKPpsFabelegePositionen.Materialteileart \r\n"
							   + "FROM KHKPpsFaBelegePositionen WITH(Readuncommitted) \r\n"
							   + "INNER JOIN KHKPpsFaBelege WITH(Readuncommitted) ON KHKPpsFaBelegePositionen.Mandant = KHKPpsFaBelege.Mandant AND KHKPpsFaBelegePositionen.BelID = KHKPpsFaBelege.BelID \r\n"
							   + "WHERE KHKPpsFaBelegePositionen.Mandant = " + ConversionHelper.ToString(_rueckmeldungInternal.Mandant.Id) + " \r\n"
							   + "AND KHKPpsFaBelegePositionen.BelID = " + ConversionHelper.ToString(_rueckmeldungInternal.BelegHandle) + " \r\n"
							   + "AND KHKPpsFaBelegePositionen.BelPosID = " + ConversionHelper.ToString(_rueckmeldungInternal.BelegPositionsHandle);
				using (var dvrBelegPositionen = _rueckmeldungInternal.Mandant.MainDevice.GenericConnection.ExecuteReader(sqlOperation))
				{
					if (dvrBelegPositionen.Read())
					{
						decimal menge1 = dvrBelegPositionen.GetDecimal("SollMenge");
						decimal menge2 = dvrBelegPositionen.GetDecimal("IstMenge");

						// Internal material parts and inactive positions get no new dispo row, but
						// the delete above has already run.
						if (dvrBelegPositionen.GetString("Materialteileart") == MaterialTeileArt.Intern | dvrBelegPositionen.GetDBBoolean("Aktiv") == false) return true;

						// Computes the open demand by taking the reversed quantity off the actual
						// quantity first. Example: Sollmenge 10, IstMenge 6, reversed 4 gives 6 -
						// 4 = 2, then 10 - 2 = 8. If the actual quantity drops to 0 or below, the
						// full Sollmenge is open again.
						menge = menge2 - menge;
						menge = menge <= 0 ? menge1 : menge1 - menge;

						// Converted with the stock unit factor and NksBasis decimals only when
						// that factor is not 1.
						if (_rueckmeldungInternal.UmrechnungsfaktorLagermengeneinheit != 1)
						{
							menge = Shared.ArtikelMengen.Transform(menge, _rueckmeldungInternal.UmrechnungsfaktorLagermengeneinheit, true, _rueckmeldungInternal.NksBasis, 0);
						}

						if (menge != 0)
						{
							// Demand rows are stored with a negative quantity.
							menge = menge * -1;

							sqlOperation = "INSERT INTO KHKDispoArtikel (Mandant, BelPosID, BelPosStID, Type, Artikelnummer, AuspraegungID, Liefertermin, Lieferwoche, Menge, Materialteileart, Lieferant, Projektnummer) VALUES "
										   + " (@mandantId, @belegId, @belegPositionId, @type, @artikelnummer, @auspraegungId, "
										   + " @liefertermin, @lieferwoche, @menge, @materialteileart, @lieferant, @projektnummer)";
							var cmdDispo = _rueckmeldungInternal.Mandant.MainDevice.GenericConnection.CreateSqlStringCommand(sqlOperation);
							cmdDispo.AppendInParameter("mandantId", typeof(short), _rueckmeldungInternal.Mandant.Id);
							cmdDispo.AppendInParameter("belegId", typeof(int), _rueckmeldungInternal.BelegHandle);
							cmdDispo.AppendInParameter("belegPositionId", typeof(int), _rueckmeldungInternal.BelegPositionsHandle);
							cmdDispo.AppendInParameter("type", typeof(short), (short)DispositionsTyp.Lagermenge);
							cmdDispo.AppendInParameter("artikelnummer", typeof(string), _rueckmeldungInternal.Artikelnummer);
							cmdDispo.AppendInParameter("auspraegungId", typeof(int), _rueckmeldungInternal.AuspraegungsHandle);

							// The delivery date and its calendar week come from Bedarfstermin when
							// it is set, and from Sollendtermin otherwise.
							if (dvrBelegPositionen.GetNullableDateTime("Bedarfstermin").GetValueOrDefault(DateTime.MinValue) != DateTime.MinValue)
							{
								cmdDispo.AppendInParameter("liefertermin", typeof(DateTime), dvrBelegPositionen.GetDateTime("Bedarfstermin").Date);
								cmdDispo.AppendInParameter("lieferwoche", typeof(int), CalendarWeekDIN1355.FromDate(dvrBelegPositionen.GetDateTime("Bedarfstermin").Date).ToInt32);
							}
							else
							{
								cmdDispo.AppendInParameter("liefertermin", typeof(DateTime), dvrBelegPositionen.GetDateTime("Sollendtermin").Date);
								cmdDispo.AppendInParameter("lieferwoche", typeof(int), CalendarWeekDIN1355.FromDate(dvrBelegPositionen.GetDateTime("Sollendtermin").Date).ToInt32);
							}

							cmdDispo.AppendInParameter("menge", typeof(decimal), menge);
							cmdDispo.AppendInParameter("materialteileart", typeof(string), dvrBelegPositionen.GetString("Materialteileart"));
							cmdDispo.AppendInParameter("lieferant", typeof(string), dvrBelegPositionen.GetString("Fremdfertiger"));
							cmdDispo.AppendInParameter("projektnummer", typeof(string), dvrBelegPositionen.GetString("Projekt"));
							cmdDispo.ExecuteNonQuery();
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Rewrites the order's Lagerzugang disposition row after a receipt is reversed. The
		/// reversed quantity is summed from booked bins: the split positions' bins when there are
		/// any, otherwise the feedback's own. The order's Lagerzugang rows are then deleted, and a
		/// row for the remaining expected receipt is inserted when that amount is positive. Returns
		/// true in every path.
		/// </summary>
		internal bool LagerzugangDispoUndo()
		{
			// Nothing can be summed when there are neither bins nor split positions.
			if (_rueckmeldungInternal.Lagerplaetze == null)
			{
				if (_rueckmeldungInternal.Split == null || _rueckmeldungInternal.Split.Positionen.Count == 0) return true;
			}

			decimal menge = 0;
			// With split positions, only their bins are counted, even if the feedback has bins of
			// its own.
			if (_rueckmeldungInternal.Split != null && _rueckmeldungInternal.Split.Positionen.Count > 0)
			{
				foreach (SplitPosition posSplit in _rueckmeldungInternal.Split.Positionen.Values)
				{
					if (posSplit.Lagerplaetze != null)
					{
						foreach (LagerPosition lagerPositionDelete in posSplit.Lagerplaetze)
						{
							if (lagerPositionDelete.LagerbuchungHandle > 0)
							{
								menge += lagerPositionDelete.Menge;
							}
						}
					}
				}
			}
			else
			{
				if (_rueckmeldungInternal.Lagerplaetze != null)
				{
					foreach (LagerPosition lagerPositionDelete in _rueckmeldungInternal.Lagerplaetze)
					{
						if (lagerPositionDelete.LagerbuchungHandle > 0)
						{
							menge += lagerPositionDelete.Menge;
						}
					}
				}
			}

			// A zero sum leaves the dispo rows as they are.
			if (menge != 0)
			{
				// Deletes every Lagerzugang row whose BelPosID is the order handle; no position
				// filter is applied.
				string sqlOperation = "DELETE FROM KHKDispoArtikel WHERE Mandant = " + ConversionHelper.ToString(_rueckmeldungInternal.Mandant.Id) + " AND BelPosID = " + ConversionHelper.ToString(_rueckmeldungInternal.BelegHandle)
									  + " AND Type = " + ConversionHelper.ToString((int)DispositionsTyp.Lagerzugang);
				_rueckmeldungInternal.Mandant.MainDevice.GenericConnection.ExecuteNonQuery(sqlOperation);

				sqlOperation = "SELECT IstMenge,FertigungMenge,Sollendtermin,Fertigungsart,Projekt, IstEingelastet, Aktiv " +
							   "FROM KHKPpsFaBelege WITH(Readuncommitted) WHERE Mandant = " + ConversionHelper.ToString(_rueckmeldungInternal.Mandant.Id) +
							   " AND BelID = " + ConversionHelper.ToString(_rueckmeldungInternal.BelegHandle);
				using (var dvrPpsFaBelege = _rueckmeldungInternal.Mandant.MainDevice.GenericConnection.ExecuteReader(sqlOperation, GenericReaderBehaviour.SchemaOnly))
				{
					decimal menge1 = 0;
					decimal menge2 = 0;

					// If no order row is found, both quantities stay 0 and the IstEingelastet and
					// Aktiv check is skipped.
					if (dvrPpsFaBelege.Read())
					{
						menge1 = dvrPpsFaBelege.GetDecimal("Fertigungmenge");
						menge2 = dvrPpsFaBelege.GetDecimal("IstMenge");

						// Orders that are not scheduled (IstEingelastet) or are inactive return
						// after the delete, without a new row.
						if (dvrPpsFaBelege.GetDBBoolean("IstEingelastet") == false | dvrPpsFaBelege.GetDBBoolean("Aktiv") == false) return true;
					}

					// Example: Fertigungmenge 100, IstMenge 60, reversed 20 gives 60 - 20 = 40 and
					// an expected receipt of 100 - 40 = 60. With no order row, 0 - 20 is below
					// zero, so the quantity becomes Fertigungmenge 0 and nothing is inserted.
					menge = menge2 - menge;
					menge = menge <= 0 ? menge1 : menge1 - menge;

					if (_rueckmeldungInternal.UmrechnungsfaktorLagermengeneinheit != 1)
					{
						menge = Shared.ArtikelMengen.Transform(menge, _rueckmeldungInternal.UmrechnungsfaktorLagermengeneinheit, true, _rueckmeldungInternal.NksBasis, 0);
					}

					// Only a positive remaining receipt is written. Unlike the withdrawal path,
					// the quantity keeps its sign.
					if (menge > 0)
					{
						sqlOperation = "INSERT INTO KHKDispoArtikel (Mandant, Type, BelPosID, Artikelnummer, Liefertermin, Lieferwoche, AuspraegungID, Projektnummer, Menge, Lieferant, Materialteileart) " +
									   "VALUES(@mandantId, @type, @belegPositionId, @artikelnummer, @liefertermin, @lieferwoche, @auspraegungId, @projektnummer, @menge, @lieferant, @materialteileart)";
						var cmdDispo = _rueckmeldungInternal.Mandant.MainDevice.GenericConnection.CreateSqlStringCommand(sqlOperation);
						cmdDispo.AppendInParameter("mandantId", typeof(short), _rueckmeldungInternal.Mandant.Id);
						cmdDispo.AppendInParameter("type", typeof(short), DispositionsTyp.Lagerzugang);
						// BelPosID is filled with the order handle, matching the delete above.
						cmdDispo.AppendInParameter("belegPositionId", typeof(int), _rueckmeldungInternal.BelegHandle);
						cmdDispo.AppendInParameter("artikelnummer", typeof(string), _rueckmeldungInternal.Artikelnummer);
						cmdDispo.AppendInParameter("liefertermin", typeof(DateTime), dvrPpsFaBelege.GetDateTime("Sollendtermin").Date);
						cmdDispo.AppendInParameter("lieferwoche", typeof(int), CalendarWeekDIN1355.FromDate(dvrPpsFaBelege.GetDateTime("Sollendtermin")).ToInt32);
						cmdDispo.AppendInParameter("auspraegungId", typeof(int), _rueckmeldungInternal.AuspraegungsHandle);
						cmdDispo.AppendInParameter("projektnummer", typeof(string), dvrPpsFaBelege.GetString("Projekt"));
						cmdDispo.AppendInParameter("menge", typeof(decimal), menge);

						// Subcontracted orders (TeileArt.FremdTeil) record the feedback's supplier
						// account and the external material part type. All others store empty
						// strings.
						if (dvrPpsFaBelege.GetString("Fertigungsart") == TeileArt.FremdTeil)
						{
							cmdDispo.AppendInParameter("lieferant", typeof(string), _rueckmeldungInternal.LieferantKonto);
							cmdDispo.AppendInParameter("materialteileart", typeof(string), MaterialTeileArt.Fremd);
						}
						else
						{
							cmdDispo.AppendInParameter("lieferant", typeof(string), string.Empty);
							cmdDispo.AppendInParameter("materialteileart", typeof(string), string.Empty);
						}

						cmdDispo.ExecuteNonQuery();
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Reverses a material withdrawal by deleting the feedback's LagerJob. Returns true on
		/// success, or when there are no bins or no job. Each booked bin with a negative quantity
		/// is checked: bin stock plus that quantity. Under the Genau setting, a negative result is
		/// tested again after subtracting the quantity on the same place in the saved batch-run
		/// feedback. A remaining shortfall appends error 5033 and returns false before the delete.
		/// </summary>
		internal bool LagerentnahmeUndo()
		{
			RueckmeldungInternal rueck = null;

			if (_rueckmeldungInternal.Lagerplaetze == null) return true;
			if (_rueckmeldungInternal.LagerJob.JobHandle == 0)
			{
				return true;
			}

			if (Globals.RueckmeldungenBatchlauf.RueckmeldungenSaved != null)
			{
				foreach (RueckmeldungInternal rueckmeldung in Globals.RueckmeldungenBatchlauf.RueckmeldungenSaved.Values)
				{
					if (rueckmeldung.BelegPositionsHandle != _rueckmeldungInternal.BelegPositionsHandle) continue;
					rueck = rueckmeldung;
					break;
				}
			}

			bool rueckLagerplaetzeOk = rueck != null && rueck.Lagerplaetze != null;

			bool lagerUndo = false;
			foreach (LagerPosition lagerPos in _rueckmeldungInternal.Lagerplaetze)
			{
				// Only booked bins with a negative quantity are checked.
				if (lagerPos.LagerbuchungHandle > 0 & lagerPos.Menge < 0)
				{
					decimal mengeRueckgaengig = 0;

					if (rueck != null && rueckLagerplaetzeOk)
					{
						foreach (LagerPosition posRueck in rueck.Lagerplaetze)
						{
							if (posRueck.PlatzHandle == lagerPos.PlatzHandle)
							{
								mengeRueckgaengig = posRueck.Menge;
								// Here the first saved bin on the same place is used.
								break;
							}
						}
					}

					string sqlSelect = "SELECT Sum(Bestand) as Bestand FROM KHKLagerplatzbestaende WHERE Mandant = " + ConversionHelper.ToString(_rueckmeldungInternal.Mandant.Id)
									   + " AND Artikelnummer = " + SqlStrings.ToSqlString(_rueckmeldungInternal.Artikelnummer)
									   + " AND AuspraegungID = " + ConversionHelper.ToString(_rueckmeldungInternal.AuspraegungsHandle)
									   + " AND PlatzID = " + ConversionHelper.ToString(lagerPos.PlatzHandle);
					using (var dvrLagerplatzbestaende = _rueckmeldungInternal.Mandant.MainDevice.GenericConnection.ExecuteReader(sqlSelect))
					{
						dvrLagerplatzbestaende.Read();
						if (dvrLagerplatzbestaende.GetDecimal("Bestand") + lagerPos.Menge < 0 & _rueckmeldungInternal.Mandant.PropertyManager.PropertiesAllUsers.LagerwirtschaftLagerbestandNegativ == (short)CaseNegativLagerbestand.Genau)
						{
							// Example: stock 2, bin -5, saved bin -4. 2 - 5 = -3 fails the first
							// test, but 2 - 5 - (-4) = 1 passes, so lagerUndo is set.
							if (dvrLagerplatzbestaende.GetDecimal("Bestand") + lagerPos.Menge - mengeRueckgaengig < 0)
							{
								_rueckmeldungInternal.Errors.AppendError(5033, "Die Rückmeldung kann nicht gelöscht (korrigiert) werden!|Negativer Lagerbestand beim Artikel " + _rueckmeldungInternal.Artikelnummer);
								return false;
							}

							lagerUndo = true;
						}
					}
				}
			}

			// Holds the negated DeleteJob result, so true means the job was not deleted.
			bool unDo;
			if (lagerUndo)
			{
				// Negative stock is allowed only around the delete. It is set back to Genau
				// afterwards, which was the setting whenever lagerUndo became true.
				_rueckmeldungInternal.Mandant.PropertyManager.PropertiesAllUsers.LagerwirtschaftLagerbestandNegativ = (short)CaseNegativLagerbestand.Practically;

				unDo = !_rueckmeldungInternal.LagerJob.DeleteJob();

				_rueckmeldungInternal.Mandant.PropertyManager.PropertiesAllUsers.LagerwirtschaftLagerbestandNegativ = (short)CaseNegativLagerbestand.Genau;
			}
			else
			{
				unDo = !_rueckmeldungInternal.LagerJob.DeleteJob();
			}

			if (unDo && _rueckmeldungInternal.LagerJob.Errors.Count > 0)
			{
				// Job errors are copied under 5004 when the delete failed.
				_rueckmeldungInternal.Errors.AppendError(5004, _rueckmeldungInternal.LagerJob.Errors.GetDescriptionSummary());
			}

			return !unDo;
		}

		/// <summary>
		/// Returns the cost price used for a receipt. With delete set, the order-level price for
		/// BelegHandle is returned. Otherwise the price is computed for the article and variant,
		/// using the mandant's overhead surcharge type (queried with KeinAufschlag as argument) and
		/// cost calculation type; a type of 1 is passed on as 2. The ref flag is only read.
		/// </summary>
		internal decimal EinstandspreisRecalcGet(ref bool delete)
		{
			if (delete)
			{
				return WawiFunctions.GetEinstandspreis(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.BelegHandle);
			}

			short kostenberechnungsArt = ConversionHelper.ToInt16(_rueckmeldungInternal.Mandant.PropertyManager.PropertiesAllUsers.PpsTeilfertigmeldungKostenberechnungsArt);
			if (kostenberechnungsArt == 1)
			{
				kostenberechnungsArt = 2;
			}

			return
				WawiFunctions.GetEinstandspreis(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.BelegHandle, _rueckmeldungInternal.Artikelnummer,
												_rueckmeldungInternal.AuspraegungsHandle, _rueckmeldungInternal.Mandant.PropertyManager.PropertiesAllUsers.GetPpsFaGemeinkostenZuschlagsArt((short)CaseGemeinkostenZuschlagsart.KeinAufschlag), kostenberechnungsArt,
												false, false);
		}

		/// <summary>
		/// Posts the good quantity of a split feedback, with one LagerplatzBuchung per bin of each
		/// split position, priced from the order's cost price and linked to a new LagerJob on the
		/// feedback. Positions whose bins do not add up to the position quantity get error 5081 and
		/// are skipped. Positions with quantity 0 are skipped without a check. Bookings that
		/// validate, and whose serials are not already booked, are added to
		/// Globals.LagerbuchungBatchlauf unless BestandBuchen is set on the bin. Failed bins keep
		/// LagerbuchungHandle 0, and their errors are copied into the feedback.
		/// </summary>
		internal void LagerzugangBuchenSplit()
		{
			// The booking is replaced for each bin inside the loop. The two Lagerplatz objects are
			// recreated after each bin.
			LagerplatzBuchung lagerBuchung = new LagerplatzBuchung(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitStart, _rueckmeldungInternal.MandantenJahr, false);
			Lagerplatz lagerplatzZugang = new Lagerplatz(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitStart);
			Lagerplatz lagerplatzAbgang = new Lagerplatz(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitStart);

			// Passed as false, so EinstandspreisRecalcGet takes the article-level price path.
			bool validate = false;

			// The total price is the cost price times MengeGut. It is stored in GesamtpreisIst
			// before the zero check, so MengeGut 0 leaves GesamtpreisIst at 0 and returns without
			// a job.
			decimal gesamtPreis = _rueckmeldungInternal.GesamtpreisIst = EinstandspreisRecalcGet(ref validate) * _rueckmeldungInternal.MengeGut;

			if (_rueckmeldungInternal.MengeGut == 0) return;

			if (_rueckmeldungInternal.GesamtpreisIst != 0)
			{
				// Example: GesamtpreisIst 125 and MengeGut 4 give EinzelpreisIst 31.25.
				_rueckmeldungInternal.EinzelpreisIst = Mathematic.Round(_rueckmeldungInternal.GesamtpreisIst / _rueckmeldungInternal.MengeGut, 4);
			}

			// EinstandspreisEinzeln divides the total by MengeGut after Transform with the stock
			// unit factor. Example: if Transform yields 10 for a total of 100, the result is 10.
			decimal menge = Shared.ArtikelMengen.Transform(_rueckmeldungInternal.MengeGut, _rueckmeldungInternal.UmrechnungsfaktorLagermengeneinheit, true, _rueckmeldungInternal.NksBasis, 0);
			_rueckmeldungInternal.EinstandspreisEinzeln = Mathematic.Round(gesamtPreis / menge, 4);

			_rueckmeldungInternal.LagerJob = new LagerJob(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitStart, _rueckmeldungInternal.MandantenJahr, false);
			LagerJob job = _rueckmeldungInternal.LagerJob;

			job.Erfassungsdatum = _rueckmeldungInternal.DatumZeitStart.Date;
			job.Benutzer = _rueckmeldungInternal.Mandant.Benutzer.Name;
			if (_rueckmeldungInternal.MengeGut > 0)
			{
				job.Standardtext = "FA " + ConversionHelper.ToString(_rueckmeldungInternal.BelegHandle) + " Bewegungsart ZF";
			}
			else
			{
				job.Standardtext = "FA " + ConversionHelper.ToString(_rueckmeldungInternal.BelegHandle) + " Bewegungsart EF";
			}
			if (job.Memo == String.Empty) job.Memo = job.Standardtext;
			// GetTan draws the next handle for the jobs table, which the job keeps as
			// JobHandleNew.
			job.JobHandleNew = _rueckmeldungInternal.Mandant.MainDevice.GetTan("KHKLagerplatzbuchungenJobs", _rueckmeldungInternal.Mandant.Id);

			// True when no withdrawal method is set on the feedback. This, or Einlagerungsmethode
			// 30, sets BestandBuchen on the bins below. The condition does not depend on the bin,
			// so every bin gets the same value.
			bool entnahmeverfahren = _rueckmeldungInternal.Entnahmeverfahren == string.Empty;

			_rueckmeldungInternal.Split.RueckmeldungsHandle = _rueckmeldungInternal.RueckmeldungsHandle;
			// Declared outside both loops. After the first failed bin, the booking errors of every
			// later bin are copied as well.
			bool setError = false;

			foreach (SplitPosition splitPos in _rueckmeldungInternal.Split.Positionen.Values)
			{
				decimal mengeAnt = 0;
				// Positions with quantity 0 are neither checked nor booked.
				if (splitPos.Menge != 0)
				{
					foreach (LagerPosition lagerPosition in splitPos.Lagerplaetze)
					{
						mengeAnt = mengeAnt + lagerPosition.Menge;
					}

					// Example: a position quantity of 10 with bins of 6 and 3 sums to 9, so error
					// 5081 is appended and that position is skipped. Other positions still post.
					if (mengeAnt != splitPos.Menge)
					{
						_rueckmeldungInternal.Errors.AppendError(5081, string.Format("Lagerplätze nicht vollständig zugeordnet (FA:{0}, RM{1})", _rueckmeldungInternal.BelegHandle, _rueckmeldungInternal.RueckmeldungsHandle));
						continue;
					}

					foreach (LagerPosition lagerPos in splitPos.Lagerplaetze)
					{
						lagerBuchung = new LagerplatzBuchung(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitStart, _rueckmeldungInternal.MandantenJahr, false);
						// The sign of MengeGut chooses the movement: positive books "ZF" with the
						// bin's place on the receiving Lagerplatz, otherwise "EF" with it on the
						// issuing one. Only that one Lagerplatz gets the place handle.
						if (_rueckmeldungInternal.MengeGut > 0)
						{
							lagerBuchung.Lagerbewegungsart.Bewegungsart = "ZF";
							lagerplatzZugang.PlatzHandle = lagerPos.PlatzHandle;
						}
						else
						{
							lagerBuchung.Lagerbewegungsart.Bewegungsart = "EF";
							lagerplatzAbgang.PlatzHandle = lagerPos.PlatzHandle;
						}

						lagerBuchung.Artikelnummer = splitPos.Artikelnummer;
						lagerBuchung.AuspraegungsHandle = splitPos.AuspraegungsHandle;
						lagerBuchung.ChargenPflichtigkeit = splitPos.HatChargen;
						lagerBuchung.SerienNummernPflichtigkeit = splitPos.HatSeriennummer;
						lagerBuchung.MengeBasis = lagerPos.Menge;
						lagerBuchung.MengeLager = lagerPos.Menge;

						if (entnahmeverfahren || _rueckmeldungInternal.Mandant.PropertyManager.PropertiesAllUsers.LagerwirtschaftEinlagerungsmethode == 30)
						{
							lagerPos.BestandBuchen = true;
							_rueckmeldungInternal.KennzeichenBestandBuchen = true;
						}
						else
						{
							lagerPos.BestandBuchen = false;
							_rueckmeldungInternal.KennzeichenBestandBuchen = false;
						}

						// Serial and batch lists fall back to empty collections, so a tracked
						// article's booking gets an empty list instead of null.
						if (lagerBuchung.SerienNummernPflichtigkeit)
						{
							lagerBuchung.SerienNummernCollection = lagerPos.SeriennummernEintraege ?? new SeriennummernEintragCollection();
						}

						if (lagerBuchung.ChargenPflichtigkeit)
						{
							lagerBuchung.ChargenCollection = lagerPos.ChargenCollection ?? new ChargenEintragCollection();
						}

						if (_rueckmeldungInternal.MengeGut > 0)
						{
							// Loads the current stock of the split position's article and variant
							// into the place that is passed to Validate.
							lagerplatzZugang.GetBestandArtikel(splitPos.Artikelnummer, splitPos.AuspraegungsHandle);
						}
						else
						{
							lagerplatzAbgang.GetBestandArtikel(splitPos.Artikelnummer, splitPos.AuspraegungsHandle);
						}

						// MengeBasis is the bin quantity converted with the split position's own
						// factor and NksBasis. It is also written back to the bin.
						lagerBuchung.MengeBasis = Shared.ArtikelMengen.Transform(lagerBuchung.MengeBasis, splitPos.UmrechnungsfaktorLagerMe, true, splitPos.NksBasis, 0);
						lagerPos.MengeBasis = lagerBuchung.MengeBasis;
						lagerBuchung.Bewegungsdatum = _rueckmeldungInternal.DatumZeitStart.Date;

						lagerBuchung.Referenz = ConversionHelper.ToString(_rueckmeldungInternal.BelegHandle);
						// The bin's share of the price is GesamtpreisIst times the bin quantity,
						// divided by MengeGut. Example: total 500, MengeGut 10, bin 4 gives 200.
						lagerBuchung.Einstandspreis = Mathematic.Round((_rueckmeldungInternal.GesamtpreisIst * lagerPos.Menge) / _rueckmeldungInternal.MengeGut, 4);

						// Bookings carry positive quantities, because the direction is already in
						// the movement type. The price is not negated here.
						if (lagerBuchung.MengeLager < 0)
						{
							lagerBuchung.MengeLager = lagerBuchung.MengeLager * -1;
							lagerBuchung.MengeBasis = lagerBuchung.MengeBasis * -1;
						}

						// The new booking handle is stored on the bin as both
						// LagerbuchungHandleNew and LagerbuchungHandle. The undo methods and
						// LagerplatzzuordnungSave read LagerbuchungHandle.
						lagerBuchung.BuchungsHandleNew = _rueckmeldungInternal.Mandant.MainDevice.GetTan("KHKLagerplatzbuchungen", _rueckmeldungInternal.Mandant.Id);
						lagerPos.RueckmeldungHandle = _rueckmeldungInternal.RueckmeldungsHandle;
						lagerPos.LagerbuchungHandleNew = lagerBuchung.BuchungsHandleNew;
						lagerPos.LagerbuchungHandle = lagerBuchung.BuchungsHandleNew;

						lagerBuchung.LagerPosition = lagerPos;
						lagerBuchung.LagerBewegungsProtokollDeactivate = true;

						LagerplatzBuchung lb = lagerBuchung;
						Lagerplatz lz = lagerplatzAbgang;
						Lagerplatz la = lagerplatzZugang;
						// validate is reused here as the ref flag for Validate, after serving as
						// the price flag above.
						validate = true;

						// Validate receives the issuing place first and the receiving place
						// second. A booking that validates but whose serials are already booked
						// for the article is handled as failed.
						if (lb.Validate(lz, la, ref validate, false, lagerPos.BestandBuchen) && !SeriennummernBereitsGebucht(lagerBuchung, _rueckmeldungInternal))
						{
							// Bins with BestandBuchen set are not added to the batch here.
							if (lagerPos.BestandBuchen == false)
							{
								Globals.LagerbuchungBatchlauf.Add(_rueckmeldungInternal.LagerJob, lagerBuchung,
																  lagerplatzAbgang, lagerplatzZugang, true, _rueckmeldungInternal.Entnahmeverfahren != String.Empty);
							}
						}
						else
						{
							// Resetting the handle to 0 marks the bin as not booked. The undo
							// methods, which require a handle above 0, then skip it.
							lagerPos.LagerbuchungHandle = 0;
							setError = true;
						}

						if (setError)
						{
							foreach (ApplicationStateInfoItem lagerBuchungError in lagerBuchung.Errors)
							{
								// The first error on the feedback gets the full message with order
								// and feedback handles; later ones get only the bin label and
								// description. A label of "*" marks a bin without a place and is
								// left out of the text.
								if (_rueckmeldungInternal.Errors.Count == 0)
								{
									_rueckmeldungInternal.Errors.AppendError(lagerBuchungError.Number,
																			 (lagerPos.Kurzbezeichnung != "*")
																				 ? string.Format("Die Lagerbuchung konnte nicht verbucht werden (Fa:{0} RM:{1} | {2}", _rueckmeldungInternal.BelegHandle, _rueckmeldungInternal.RueckmeldungsHandle,
																								 lagerPos.Kurzbezeichnung + " " + lagerBuchungError.Description)
																				 : string.Format("Die Lagerbuchung konnte nicht verbucht werden (Fa:{0} RM:{1} | {2}", _rueckmeldungInternal.BelegHandle, _rueckmeldungInternal.RueckmeldungsHandle,
																								 lagerBuchungError.Description));
								}
								else
								{
									if (lagerPos.Kurzbezeichnung != "*")
									{
										_rueckmeldungInternal.Errors.AppendError(lagerBuchungError.Number, lagerPos.Kurzbezeichnung + " " + lagerBuchungError.Description);
									}
									else
									{
										_rueckmeldungInternal.Errors.AppendError(lagerBuchungError.Number, lagerBuchungError.Description);
									}
								}
							}
						}

						// The split position's unit price is refreshed from MittlererEk of its
						// article variant after each bin, whether the booking succeeded or not.
						splitPos.Einzelpreis =
							_rueckmeldungInternal.Mandant.MainDevice.Lookup.GetDecimal(
								"MittlererEk", "KHKArtikelVarianten", "Mandant = " + ConversionHelper.ToString(_rueckmeldungInternal.Mandant.Id) +
								" AND Artikelnummer = " + SqlStrings.ToSqlString(splitPos.Artikelnummer) + " AND AuspraegungID=" + ConversionHelper.ToString(splitPos.AuspraegungsHandle));

						// Fresh place objects keep one bin's place handle and loaded stock out of
						// the next booking.
						lagerplatzZugang = new Lagerplatz(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitStart);
						lagerplatzAbgang = new Lagerplatz(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitStart);
					}
				}
			}
		}

		/// <summary>
		/// Reports a duplicate serial booking only for receipts (MengeGut above 0) of
		/// serial-tracked bookings, and only when PpsSeriennummerncheckDuplicate is on. Otherwise
		/// the &amp;&amp; chain stops before any database check.
		/// </summary>
		private bool SeriennummernBereitsGebucht(LagerplatzBuchung lagerplatzbuchung, RueckmeldungInternal rueckmeldungInternal)
		{
			if (rueckmeldungInternal.MengeGut > 0 &&
				lagerplatzbuchung.SerienNummernPflichtigkeit &&
				ConversionHelper.ToBoolean(rueckmeldungInternal.Mandant.PropertyManager.PropertiesAllUsers.PpsSeriennummerncheckDuplicate) &&
				SeriennummernBereitsGebuchtInternal(lagerplatzbuchung.Artikelnummer, lagerplatzbuchung))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Joins the booking's serial numbers, SQL-quoted, into a comma-separated list and looks up
		/// the LagerjobID stored for this feedback in KHKPpsRueckmeldungen. SerienNummer then
		/// decides whether any of the serials is already booked for the given article; the
		/// feedback's Errors collection is passed to it. An empty or missing serial list returns
		/// false without a lookup.
		/// </summary>
		private bool SeriennummernBereitsGebuchtInternal(string artikelnummer, LagerplatzBuchung lagerplatzbuchung)
		{
			// Example: two serials give two quoted values joined by one comma.
			StringBuilder sqlSn = new StringBuilder(4096);

			if (lagerplatzbuchung.SerienNummernCollection == null || lagerplatzbuchung.SerienNummernCollection.Count == 0)
			{
				return false;
			}


			foreach (SeriennummernEintrag seriennummernEintrag in lagerplatzbuchung.SerienNummernCollection)
			{
				if (sqlSn.Length > 0)
				{
					sqlSn.Append(",");
				}

				sqlSn.Append(SqlStrings.ToSqlString(seriennummernEintrag.Seriennummer));
			}

			int lagerJobID =
				_rueckmeldungInternal.Mandant.MainDevice.Lookup.GetInt32("LagerjobID", "KHKPpsRueckmeldungen",
					"RueckmeldungID=" + ConversionHelper.ToString(_rueckmeldungInternal.RueckmeldungsHandle) + " AND Mandant=" +
					ConversionHelper.ToString(_rueckmeldungInternal.Mandant.Id));

			var seriennummerChecker = new SerienNummer();
			return seriennummerChecker.SeriennummernBereitsGebucht(
				_rueckmeldungInternal.Mandant,
				artikelnummer,
				sqlSn,
				_rueckmeldungInternal.Errors, lagerJobID);
		}

		/// <summary>
		/// Posts the good quantity of an unsplit feedback, with movement "ZF" for positive MengeGut
		/// and "EF" otherwise. It sets the prices and creates a new LagerJob. When the feedback has
		/// no bins, it creates a default bin and runs LagerplatzzuordnungAutoCreate. It then checks
		/// that the bins add up to MengeGut, assigns serial numbers, and builds, validates and
		/// queues one booking per bin as the split variant does. Verschnitt feedbacks keep their
		/// EinzelpreisIst and get "-VS" on the job text.
		/// </summary>
		internal void LagerzugangBuchen()
		{
			LagerplatzBuchung lagerBuchung = new LagerplatzBuchung(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitStart, _rueckmeldungInternal.MandantenJahr, false);
			Lagerplatz lagerplatzZugang = new Lagerplatz(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitStart);
			Lagerplatz lagerplatzAbgang = new Lagerplatz(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitStart);

			// Verschnitt keeps the EinzelpreisIst already on the feedback. Other types take the
			// cost price from EinstandspreisRecalcGet with the flag false.
			if (_rueckmeldungInternal.RueckmeldungTyp != RueckmeldeTyp.Verschnitt)
			{
				bool fehler = false;

				_rueckmeldungInternal.EinzelpreisIst = EinstandspreisRecalcGet(ref fehler);
			}

			// GesamtpreisIst is set before the zero check, so MengeGut 0 leaves it at 0 and
			// returns without a job.
			_rueckmeldungInternal.GesamtpreisIst = _rueckmeldungInternal.EinzelpreisIst * _rueckmeldungInternal.MengeGut;

			if (_rueckmeldungInternal.MengeGut == 0) return;

			decimal vknkbasis = Shared.ArtikelMengen.Transform(_rueckmeldungInternal.MengeGut, _rueckmeldungInternal.UmrechnungsfaktorLagermengeneinheit, true, _rueckmeldungInternal.NksBasis, 0);
			// For Verschnitt, the total price is divided by the converted quantity; otherwise the
			// unit price is. Example: EinzelpreisIst 12 and a converted quantity of 4 give 3.
			_rueckmeldungInternal.EinstandspreisEinzeln = Mathematic.Round((_rueckmeldungInternal.RueckmeldungTyp == RueckmeldeTyp.Verschnitt) ? _rueckmeldungInternal.GesamtpreisIst / vknkbasis : _rueckmeldungInternal.EinzelpreisIst / vknkbasis, 4);

			if ((_rueckmeldungInternal.RueckmeldungTyp != RueckmeldeTyp.Fremdfertigung) && _rueckmeldungInternal.MengeGut == 0) return;

			// The previous job object is dropped and replaced by the new one below.
			if (_rueckmeldungInternal.LagerJob != null)
			{
				_rueckmeldungInternal.LagerJob = null;
			}

			_rueckmeldungInternal.LagerJob = new LagerJob(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitStart, _rueckmeldungInternal.MandantenJahr, false);
			LagerJob job = _rueckmeldungInternal.LagerJob;

			// The capture date is the end time's date, or today when no end time is set
			// (DateTime.MinValue).
			job.Erfassungsdatum = _rueckmeldungInternal.DatumZeitEnde == DateTime.MinValue ? DateTime.Today : _rueckmeldungInternal.DatumZeitEnde.Date;

			job.Benutzer = _rueckmeldungInternal.Mandant.Benutzer.Name;
			if (_rueckmeldungInternal.MengeGut > 0)
			{
				job.Standardtext = "FA " + ConversionHelper.ToString(_rueckmeldungInternal.BelegHandle) + " Bewegungsart ZF";
			}
			else
			{
				job.Standardtext = "FA " + ConversionHelper.ToString(_rueckmeldungInternal.BelegHandle) + " Bewegungsart EF";
			}

			if (_rueckmeldungInternal.RueckmeldungTyp == RueckmeldeTyp.Verschnitt) job.Standardtext += "-VS";
			if (job.Memo == String.Empty) job.Memo = job.Standardtext;

			job.JobHandleNew = _rueckmeldungInternal.Mandant.MainDevice.GetTan("KHKLagerplatzbuchungenJobs", _rueckmeldungInternal.Mandant.Id);

			// Without bins, one default bin holding the whole MengeGut is created on the
			// feedback's default place, labelled "*" when that place is 0.
			// LagerplatzzuordnungAutoCreate may then replace it with placement proposals.
			if (_rueckmeldungInternal.Lagerplaetze == null)
			{
				_rueckmeldungInternal.Lagerplaetze = new LagerPositionCollection();
				LagerPosition defaultLagerplaetze = new LagerPosition
				{
					PlatzHandle = _rueckmeldungInternal.LagerplatzHandle
				};

				defaultLagerplaetze.Kurzbezeichnung = defaultLagerplaetze.PlatzHandle == 0 ? "*" : LagerHelper.GetLagerkennung(_rueckmeldungInternal.Mandant, defaultLagerplaetze.PlatzHandle);
				defaultLagerplaetze.Menge = _rueckmeldungInternal.MengeGut;
				_rueckmeldungInternal.Lagerplaetze.Add(defaultLagerplaetze, defaultLagerplaetze.Kurzbezeichnung);
				LagerplatzzuordnungAutoCreate();
			}

			decimal menge = 0;
			foreach (LagerPosition lagerPositionMenge in _rueckmeldungInternal.Lagerplaetze)
			{
				menge = menge + lagerPositionMenge.Menge;
			}

			// Example: MengeGut 8 with bins of 5 and 2 sums to 7, so error 5080 is appended and
			// nothing is booked.
			if (menge != _rueckmeldungInternal.MengeGut)
			{
				_rueckmeldungInternal.Errors.AppendError(5080, string.Format("Lagerplätze nicht vollständig zugeordnet (FA:{0}, RM{1})", _rueckmeldungInternal.BelegHandle, _rueckmeldungInternal.RueckmeldungsHandle));
				return;
			}

			// Serial numbers are generated before the loop, so the bookings below take them from
			// the bins.
			SeriennummernAutoVergabe();
			bool entnahmeverfahren = _rueckmeldungInternal.Entnahmeverfahren == string.Empty;

			foreach (LagerPosition lagerPos in _rueckmeldungInternal.Lagerplaetze)
			{
				// Here the error flag starts fresh for each bin.
				bool setError = false;
				lagerBuchung = new LagerplatzBuchung(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitStart, _rueckmeldungInternal.MandantenJahr, false);
				if (_rueckmeldungInternal.MengeGut > 0)
				{
					lagerBuchung.Lagerbewegungsart.Bewegungsart = "ZF";
					lagerplatzZugang.PlatzHandle = lagerPos.PlatzHandle;
				}
				else
				{
					lagerBuchung.Lagerbewegungsart.Bewegungsart = "EF";
					lagerplatzAbgang.PlatzHandle = lagerPos.PlatzHandle;
				}

				lagerBuchung.Artikelnummer = _rueckmeldungInternal.Artikelnummer;
				lagerBuchung.AuspraegungsHandle = _rueckmeldungInternal.AuspraegungsHandle;
				lagerBuchung.ChargenPflichtigkeit = _rueckmeldungInternal.IstChargenPflichtig;
				lagerBuchung.SerienNummernPflichtigkeit = _rueckmeldungInternal.IstNachweisPflichtig;
				if (entnahmeverfahren || _rueckmeldungInternal.Mandant.PropertyManager.PropertiesAllUsers.LagerwirtschaftEinlagerungsmethode == 30)
				{
					lagerPos.BestandBuchen = true;
					_rueckmeldungInternal.KennzeichenBestandBuchen = true;
				}
				else
				{
					lagerPos.BestandBuchen = false;
					_rueckmeldungInternal.KennzeichenBestandBuchen = false;
				}

				if (lagerBuchung.SerienNummernPflichtigkeit)
				{
					lagerBuchung.SerienNummernCollection = lagerPos.SeriennummernEintraege ?? new SeriennummernEintragCollection();
				}

				if (lagerBuchung.ChargenPflichtigkeit)
				{
					lagerBuchung.ChargenCollection = lagerPos.ChargenCollection ?? new ChargenEintragCollection();
				}

				if (_rueckmeldungInternal.MengeGut > 0)
				{
					lagerplatzZugang.GetBestandArtikel(_rueckmeldungInternal.Artikelnummer, _rueckmeldungInternal.AuspraegungsHandle);
				}
				else
				{
					lagerplatzAbgang.GetBestandArtikel(_rueckmeldungInternal.Artikelnummer, _rueckmeldungInternal.AuspraegungsHandle);
				}

				lagerBuchung.MengeBasis = lagerPos.Menge;
				lagerBuchung.MengeLager = lagerPos.Menge;
				lagerBuchung.MengeBasis = Shared.ArtikelMengen.Transform(lagerBuchung.MengeBasis, _rueckmeldungInternal.UmrechnungsfaktorLagermengeneinheit, true, _rueckmeldungInternal.NksBasis, 0);
				lagerPos.MengeBasis = lagerBuchung.MengeBasis;
				// The movement date follows the same rule as the job's capture date.
				lagerBuchung.Bewegungsdatum = _rueckmeldungInternal.DatumZeitEnde == DateTime.MinValue ? DateTime.Today : _rueckmeldungInternal.DatumZeitEnde.Date;

				lagerBuchung.Referenz = ConversionHelper.ToString(_rueckmeldungInternal.BelegHandle);

				// Example: GesamtpreisIst 300, MengeGut 6 and a bin of 2 give a booking price of
				// 100.
				lagerBuchung.Einstandspreis = Mathematic.Round((_rueckmeldungInternal.GesamtpreisIst * lagerPos.Menge) / _rueckmeldungInternal.MengeGut, 4);

				if (lagerBuchung.MengeLager < 0)
				{
					lagerBuchung.MengeLager = lagerBuchung.MengeLager * -1;
					lagerBuchung.MengeBasis = lagerBuchung.MengeBasis * -1;
				}

				lagerBuchung.BuchungsHandleNew = _rueckmeldungInternal.Mandant.MainDevice.GetTan("KHKLagerplatzbuchungen", _rueckmeldungInternal.Mandant.Id);
				lagerPos.RueckmeldungHandle = _rueckmeldungInternal.RueckmeldungsHandle;
				lagerPos.LagerbuchungHandleNew = lagerBuchung.BuchungsHandleNew;
				lagerPos.LagerbuchungHandle = lagerBuchung.BuchungsHandleNew;

				lagerBuchung.LagerPosition = lagerPos;
				lagerBuchung.LagerBewegungsProtokollDeactivate = true;

				LagerplatzBuchung lb = lagerBuchung;
				Lagerplatz lz = lagerplatzAbgang;
				Lagerplatz la = lagerplatzZugang;
				bool hlv = true;
				if (lb.Validate(lz, la, ref hlv, false, lagerPos.BestandBuchen) &&
					!SeriennummernBereitsGebucht(lagerBuchung, _rueckmeldungInternal))
				{
					if (lagerPos.BestandBuchen == false)
					{
						Globals.LagerbuchungBatchlauf.Add(_rueckmeldungInternal.LagerJob, lagerBuchung,
														  lagerplatzAbgang, lagerplatzZugang, true, _rueckmeldungInternal.Entnahmeverfahren != String.Empty);
					}
				}
				else
				{
					lagerPos.LagerbuchungHandle = 0;
					setError = true;
				}

				if (setError)
				{
					foreach (ApplicationStateInfoItem lagerBuchungError in lagerBuchung.Errors)
					{
						if (_rueckmeldungInternal.Errors.Count == 0)
						{
							_rueckmeldungInternal.Errors.AppendError(lagerBuchungError.Number,
																	 (lagerPos.Kurzbezeichnung != "*")
																		 ? string.Format("Die Lagerbuchung konnte nicht verbucht werden (Fa:{0} RM:{1} | {2}", _rueckmeldungInternal.BelegHandle, _rueckmeldungInternal.RueckmeldungsHandle,
																						 lagerPos.Kurzbezeichnung + " " + lagerBuchungError.Description)
																		 : string.Format("Die Lagerbuchung konnte nicht verbucht werden (Fa:{0} RM:{1} | {2}", _rueckmeldungInternal.BelegHandle, _rueckmeldungInternal.RueckmeldungsHandle,
																						 lagerBuchungError.Description));
						}
						else
						{
							if (lagerPos.Kurzbezeichnung != "*")
							{
								_rueckmeldungInternal.Errors.AppendError(lagerBuchungError.Number, lagerPos.Kurzbezeichnung + " " + lagerBuchungError.Description);
							}
							else
							{
								_rueckmeldungInternal.Errors.AppendError(lagerBuchungError.Number, lagerBuchungError.Description);
							}
						}
					}
				}

				// These are recreated with the end time, while the first pair was created with the
				// start time.
				lagerplatzZugang = new Lagerplatz(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitEnde);
				lagerplatzAbgang = new Lagerplatz(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitEnde);
			}
		}
		/// <summary>
		/// Fills or resets bin assignments, only when the feedback has HatLagerplatzZuordnung. With
		/// a zero quantity (Menge for Material, MengeGut for Fertigmeldung or Verschnitt), the
		/// existing bins are reset by LagerplaetzeReset. Otherwise
		/// LagerplatzzuordnungAutoCreateInternal builds new bins from placement proposals: per
		/// split position for a split Fertigmeldung, and for the feedback itself in every other
		/// case.
		/// </summary>
		internal void LagerplatzzuordnungAutoCreate()
		{
			if (_rueckmeldungInternal.HatLagerplatzZuordnung)
			{
				// & and | evaluate both sides. For types other than Material, Fertigmeldung and
				// Verschnitt, this test is false and the else branch runs.
				if ((_rueckmeldungInternal.Menge == 0 & _rueckmeldungInternal.RueckmeldungTyp == RueckmeldeTyp.Material)
					| (_rueckmeldungInternal.MengeGut == 0 & (_rueckmeldungInternal.RueckmeldungTyp == RueckmeldeTyp.Fertigmeldung | _rueckmeldungInternal.RueckmeldungTyp == RueckmeldeTyp.Verschnitt)))
				{
					if (_rueckmeldungInternal.RueckmeldungTyp == RueckmeldeTyp.Material | _rueckmeldungInternal.RueckmeldungTyp == RueckmeldeTyp.Verschnitt)
					{
						if (_rueckmeldungInternal.Lagerplaetze != null)
						{
							LagerPositionCollection clctLgP = _rueckmeldungInternal.Lagerplaetze;
							// The list is reset through a local reference and written back,
							// because LagerplaetzeReset takes it by ref.
							LagerplaetzeReset(ref clctLgP, _rueckmeldungInternal.LagerplatzHandle);
							_rueckmeldungInternal.Lagerplaetze = clctLgP;
						}
					}
					else
					{
						// This branch is only reached for finished goods with zero good quantity.
						// Without a split there are no split bin assignments to reset.
						if (_rueckmeldungInternal.Split != null)
						{
							foreach (SplitPosition splitPos in _rueckmeldungInternal.Split.Positionen.Values)
							{
								var lagerPositionSplit = splitPos;
								if (lagerPositionSplit.Lagerplaetze != null)
								{
									SplitPosition sclTmp = lagerPositionSplit;
									LagerPositionCollection clctLgP = sclTmp.Lagerplaetze;
									// Each split position is reset towards its own default place.
									LagerplaetzeReset(ref clctLgP, lagerPositionSplit.LagerplatzHandle);
									sclTmp.Lagerplaetze = clctLgP;
								}
							}
						}
					}
				}
				else
				{
					if (_rueckmeldungInternal.RueckmeldungTyp == RueckmeldeTyp.Fertigmeldung)
					{
						if (_rueckmeldungInternal.Split != null && _rueckmeldungInternal.Split.Positionen.Count > 0)
						{
							foreach (SplitPosition splitPos in _rueckmeldungInternal.Split.Positionen.Values)
							{
								var lagerPositionSplit = splitPos;
								// Split positions without HatLagerzuordnung keep their bins as
								// they are.
								if (lagerPositionSplit.HatLagerzuordnung)
								{
									LagerplatzzuordnungAutoCreateInternal(ref lagerPositionSplit);
								}
							}
						}
						else
						{
							// Passing null selects the feedback itself in
							// LagerplatzzuordnungAutoCreateInternal.
							SplitPosition clntLgPSplit = null;
							LagerplatzzuordnungAutoCreateInternal(ref clntLgPSplit);
						}
					}
					else
					{
						SplitPosition clntLgPSplit = null;
						LagerplatzzuordnungAutoCreateInternal(ref clntLgPSplit);
					}
				}
			}
		}

		/// <summary>
		/// Posts the feedback's material quantity Menge, one booking per bin in its Lagerplaetze,
		/// linked to a fresh LagerJob. Positive quantities book "EF" out of each bin's place;
		/// others book "ZF" into it. The bins must add up to Menge, or error 5070 is appended and
		/// nothing is booked. Validated bookings are queued in Globals.LagerbuchungBatchlauf unless
		/// BestandBuchen is set on the bin. Failures reset the bin's handle and copy the booking
		/// errors into the feedback. No duplicate-serial check is made here.
		/// </summary>
		internal void LagerentnahmeBuchen()
		{
			LagerplatzBuchung lagerBuchung = new LagerplatzBuchung(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitStart, _rueckmeldungInternal.MandantenJahr, false);
			Lagerplatz lagerplatzZugang = new Lagerplatz(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitStart);
			Lagerplatz lagerplatzAbgang = new Lagerplatz(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitStart);

			// The old job is dropped, so the null check below always creates a new one.
			if (_rueckmeldungInternal.LagerJob != null)
			{
				_rueckmeldungInternal.LagerJob = null;
			}

			if (_rueckmeldungInternal.LagerJob == null)
			{
				_rueckmeldungInternal.LagerJob = new LagerJob(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitStart, _rueckmeldungInternal.MandantenJahr, false);
			}

			LagerJob job = _rueckmeldungInternal.LagerJob;

			job.Erfassungsdatum = _rueckmeldungInternal.DatumZeitStart.Date;

			job.Benutzer = _rueckmeldungInternal.Mandant.Benutzer.Name;
			if (_rueckmeldungInternal.Menge > 0)
			{
				job.Standardtext = "FA " + ConversionHelper.ToString(_rueckmeldungInternal.BelegHandle) + " Bewegungsart EF";
			}
			else
			{
				job.Standardtext = "FA " + ConversionHelper.ToString(_rueckmeldungInternal.BelegHandle) + " Bewegungsart ZF";
			}

			if (job.Memo == String.Empty) job.Memo = job.Standardtext;

			job.JobHandleNew = _rueckmeldungInternal.Mandant.MainDevice.GetTan("KHKLagerplatzbuchungenJobs", _rueckmeldungInternal.Mandant.Id);

			decimal menge = 0;
			foreach (LagerPosition lagerPositionMenge in _rueckmeldungInternal.Lagerplaetze)
			{
				menge = menge + lagerPositionMenge.Menge;
			}

			if (menge != _rueckmeldungInternal.Menge)
			{
				_rueckmeldungInternal.Errors.AppendError(5070, string.Format("Lagerplätze nicht vollständig zugeordnet (FA:{0}, RM{1})", _rueckmeldungInternal.BelegHandle, _rueckmeldungInternal.RueckmeldungsHandle));
				return;
			}

			// True when no withdrawal method is set. Together with Auslagerungsmethode 30 it
			// decides BestandBuchen, and its negation is the last argument passed to the batch
			// Add.
			bool entnahmeverfahren = _rueckmeldungInternal.Entnahmeverfahren == string.Empty;

			foreach (LagerPosition lagerPos in _rueckmeldungInternal.Lagerplaetze)
			{
				bool setError = false;
				lagerBuchung = new LagerplatzBuchung(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitStart, _rueckmeldungInternal.MandantenJahr, false);
				if (_rueckmeldungInternal.Menge > 0)
				{
					lagerBuchung.Lagerbewegungsart.Bewegungsart = "EF";
					lagerplatzAbgang.PlatzHandle = lagerPos.PlatzHandle;
				}
				else
				{
					lagerBuchung.Lagerbewegungsart.Bewegungsart = "ZF";
					lagerplatzZugang.PlatzHandle = lagerPos.PlatzHandle;
				}

				lagerBuchung.Artikelnummer = _rueckmeldungInternal.Artikelnummer;
				lagerBuchung.AuspraegungsHandle = _rueckmeldungInternal.AuspraegungsHandle;
				lagerBuchung.ChargenPflichtigkeit = _rueckmeldungInternal.IstChargenPflichtig;
				lagerBuchung.SerienNummernPflichtigkeit = _rueckmeldungInternal.IstNachweisPflichtig;

				if (entnahmeverfahren || _rueckmeldungInternal.Mandant.PropertyManager.PropertiesAllUsers.LagerwirtschaftAuslagerungsmethode == 30)
				{
					lagerPos.BestandBuchen = true;
					_rueckmeldungInternal.KennzeichenBestandBuchen = true;
				}
				else
				{
					lagerPos.BestandBuchen = false;
					_rueckmeldungInternal.KennzeichenBestandBuchen = false;
				}

				if (lagerBuchung.SerienNummernPflichtigkeit)
				{
					lagerBuchung.SerienNummernCollection = lagerPos.SeriennummernEintraege ?? new SeriennummernEintragCollection();
				}

				if (lagerBuchung.ChargenPflichtigkeit)
				{
					lagerBuchung.ChargenCollection = lagerPos.ChargenCollection ?? new ChargenEintragCollection();
				}

				lagerBuchung.MengeBasis = lagerPos.Menge;
				lagerBuchung.MengeLager = lagerPos.Menge;
				if (_rueckmeldungInternal.Menge > 0)
				{
					lagerplatzAbgang.GetBestandArtikel(_rueckmeldungInternal.Artikelnummer, _rueckmeldungInternal.AuspraegungsHandle);
				}
				else
				{
					lagerplatzZugang.GetBestandArtikel(_rueckmeldungInternal.Artikelnummer, _rueckmeldungInternal.AuspraegungsHandle);
				}

				lagerBuchung.MengeBasis = Shared.ArtikelMengen.Transform(lagerBuchung.MengeBasis, _rueckmeldungInternal.UmrechnungsfaktorLagermengeneinheit, true, _rueckmeldungInternal.NksBasis, 0);
				lagerPos.MengeBasis = lagerBuchung.MengeBasis;
				lagerBuchung.Bewegungsdatum = _rueckmeldungInternal.DatumZeitStart.Date;

				lagerBuchung.Referenz = ConversionHelper.ToString(_rueckmeldungInternal.BelegHandle);

				// For negative Menge, the price is MittlererEK of the variant times the converted
				// quantity. For positive Menge, no price is set on the booking.
				if (_rueckmeldungInternal.Menge < 0)
				{
					lagerBuchung.Einstandspreis = _rueckmeldungInternal.Mandant.MainDevice.Lookup.GetDecimal("MittlererEK", "KHKArtikelVarianten",
																											 "Mandant = " + ConversionHelper.ToString(_rueckmeldungInternal.Mandant.Id) + " AND Artikelnummer = " +
																											 SqlStrings.ToSqlString(_rueckmeldungInternal.Artikelnummer) +
																											 " AND AuspraegungID = " + ConversionHelper.ToString(_rueckmeldungInternal.AuspraegungsHandle)) * lagerBuchung.MengeBasis;
				}

				// Quantities and price are made positive. Example: MittlererEK 4 and MengeBasis -3
				// give -12, which is stored as 12.
				if (lagerBuchung.MengeLager < 0)
				{
					lagerBuchung.MengeLager = lagerBuchung.MengeLager * -1;
					lagerBuchung.MengeBasis = lagerBuchung.MengeBasis * -1;
					lagerBuchung.Einstandspreis = lagerBuchung.Einstandspreis * -1;
				}

				lagerBuchung.BuchungsHandleNew = _rueckmeldungInternal.Mandant.MainDevice.GetTan("KHKLagerplatzbuchungen", _rueckmeldungInternal.Mandant.Id);
				lagerPos.RueckmeldungHandle = _rueckmeldungInternal.RueckmeldungsHandle;
				lagerPos.LagerbuchungHandleNew = lagerBuchung.BuchungsHandleNew;
				lagerPos.LagerbuchungHandle = lagerBuchung.BuchungsHandleNew;

				lagerBuchung.LagerPosition = lagerPos;
				lagerBuchung.LagerBewegungsProtokollDeactivate = true;

				LagerplatzBuchung lb = lagerBuchung;
				Lagerplatz lz = lagerplatzAbgang;
				Lagerplatz la = lagerplatzZugang;
				bool hlv = true;
				if (lb.Validate(lz, la, ref hlv, false, lagerPos.BestandBuchen))
				{
					if (lagerPos.BestandBuchen == false)
					{
						Globals.LagerbuchungBatchlauf.Add(_rueckmeldungInternal.LagerJob, lagerBuchung,
														  lagerplatzAbgang, lagerplatzZugang, true, entnahmeverfahren == false);
					}
				}
				else
				{
					lagerPos.LagerbuchungHandle = 0;
					setError = true;
				}

				// Errors are copied only when the booking has an Errors collection.
				if (setError && lagerBuchung.Errors != null)
				{
					foreach (ApplicationStateInfoItem lagerBuchungError in lagerBuchung.Errors)
					{
						if (_rueckmeldungInternal.Errors.Count == 0)
						{
							_rueckmeldungInternal.Errors.AppendError(lagerBuchungError.Number,
																	 (lagerPos.Kurzbezeichnung != "*")
																		 ? string.Format("Die Lagerbuchung konnte nicht verbucht werden (Fa:{0} RM:{1} | {2}", _rueckmeldungInternal.BelegHandle, _rueckmeldungInternal.RueckmeldungsHandle,
																						 lagerPos.Kurzbezeichnung + " " + lagerBuchungError.Description)
																		 : string.Format("Die Lagerbuchung konnte nicht verbucht werden (Fa:{0} RM:{1} | {2}", _rueckmeldungInternal.BelegHandle, _rueckmeldungInternal.RueckmeldungsHandle,
																						 lagerBuchungError.Description));
						}
						else
						{
							if (lagerPos.Kurzbezeichnung != "*")
							{
								_rueckmeldungInternal.Errors.AppendError(lagerBuchungError.Number, lagerPos.Kurzbezeichnung + " " + lagerBuchungError.Description);
							}
							else
							{
								_rueckmeldungInternal.Errors.AppendError(lagerBuchungError.Number, lagerBuchungError.Description);
							}
						}
					}
				}
				lagerplatzZugang = new Lagerplatz(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitStart);
				lagerplatzAbgang = new Lagerplatz(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitStart);
			}
		}

		/// <summary>
		/// Generates serial numbers for bins that have none, only when PpsSeriennummernvergabe is
		/// on and the article is serial-tracked. Each such bin gets AutoVergabe for its own
		/// quantity, with the project and the order handle.
		/// </summary>
		private void SeriennummernAutoVergabe()
		{
			if (!ConversionHelper.ToBoolean(_rueckmeldungInternal.Mandant.PropertyManager.PropertiesAllUsers.PpsSeriennummernvergabe))
				return;

			if (!_rueckmeldungInternal.IstNachweisPflichtig)
				return;

			SerienNummer serienNummerVergabe = new SerienNummer();

			if (_rueckmeldungInternal.Lagerplaetze == null)
			{
				return;
			}

			foreach (LagerPosition lagerPos in _rueckmeldungInternal.Lagerplaetze)
			{
				if (lagerPos.SeriennummernEintraege == null)
				{
					lagerPos.SeriennummernEintraege = new SeriennummernEintragCollection();
				}
				// The test uses Menge, not MengeGut, and bins that already hold serials are
				// skipped. Bins without a list have already received an empty one, even when
				// nothing is generated.
				if (_rueckmeldungInternal.Menge > 0 && lagerPos.SeriennummernEintraege.Count == 0)
				{
					serienNummerVergabe.AutoVergabe(_rueckmeldungInternal.MandantenJahr, lagerPos.SeriennummernEintraege,
													_rueckmeldungInternal.Artikelnummer, _rueckmeldungInternal.Mandant, _rueckmeldungInternal.Projektnummer, ConversionHelper.ToString(_rueckmeldungInternal.BelegHandle), lagerPos.Menge);
				}
			}
		}

		/// <summary>
		/// Replaces a bin list with placement proposals from Lagerzuordnung. A null splitPosition
		/// uses the feedback's own bins and quantity (Menge for Material, else MengeGut); otherwise
		/// the split position's are used. Existing serial and batch entries are copied aside first
		/// and carried over to new bins on the same place. The finished list is sorted by
		/// ErstelleLagerplatzSortierung.
		/// </summary>
		internal void LagerplatzzuordnungAutoCreateInternal(ref SplitPosition splitPosition)
		{
			decimal neuMenge;
			LagerPositionCollection clctLagerSN = null;
			bool hasSN, hasChargen;
			int iniPlatzID;
			string artikelnummer;
			int auspraegungshandle;

			if (splitPosition == null)
			{
				// Only tracked articles need the old entries, since only their serial and batch
				// lists are carried over.
				if ((_rueckmeldungInternal.IstNachweisPflichtig | _rueckmeldungInternal.IstChargenPflichtig) && _rueckmeldungInternal.Lagerplaetze != null)
				{
					clctLagerSN = new LagerPositionCollection();
					// ReSharper disable once PossiblyMistakenUseOfParamsMethod
					BasicFunctions.CopyValuesCollectionLagerplatz(_rueckmeldungInternal.Lagerplaetze, clctLagerSN);
				}

				neuMenge = _rueckmeldungInternal.RueckmeldungTyp == RueckmeldeTyp.Material ? _rueckmeldungInternal.Menge : _rueckmeldungInternal.MengeGut;

				hasSN = _rueckmeldungInternal.IstNachweisPflichtig;
				hasChargen = _rueckmeldungInternal.IstChargenPflichtig;
				iniPlatzID = _rueckmeldungInternal.LagerplatzHandle;
				artikelnummer = _rueckmeldungInternal.Artikelnummer;
				auspraegungshandle = _rueckmeldungInternal.AuspraegungsHandle;
			}
			else
			{
				if ((splitPosition.HatSeriennummer | splitPosition.HatChargen) && splitPosition.Lagerplaetze != null)
				{
					clctLagerSN = new LagerPositionCollection();
					// ReSharper disable once PossiblyMistakenUseOfParamsMethod
					BasicFunctions.CopyValuesCollectionLagerplatz(splitPosition.Lagerplaetze, clctLagerSN);
				}

				neuMenge = splitPosition.Menge;
				hasSN = splitPosition.HatSeriennummer;
				hasChargen = splitPosition.HatChargen;
				iniPlatzID = splitPosition.LagerplatzHandle;
				artikelnummer = splitPosition.Artikelnummer;
				auspraegungshandle = splitPosition.AuspraegungsHandle;
			}

			// faktor 1 asks for receipt proposals; -1 and 0 both ask for withdrawal proposals.
			short faktor = GetBewegungsFaktor(_rueckmeldungInternal.RueckmeldungTyp, neuMenge);
			Lagerzuordnung lagerzuordnung = new Lagerzuordnung(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.DatumZeitStart);

			PlaetzeEintragCollection nwList = null;
			if (faktor == 1)
			{
				Lagerwirkung lwk = Lagerwirkung.Zugang;
				// neuMenge is passed by ref. Whatever value the call leaves in it is used
				// afterwards as the quantity to cover.
				nwList = lagerzuordnung.ErstellePlatzvorschlaege(artikelnummer, auspraegungshandle, ref neuMenge, ref lwk);
			}
			else
			{
				Lagerwirkung lwk = Lagerwirkung.Abgang;
				nwList = lagerzuordnung.ErstellePlatzvorschlaege(artikelnummer, auspraegungshandle, ref neuMenge, ref lwk);
			}

			// Without proposals, one bin takes the whole quantity on the default place, or becomes
			// "*" with place 0. Old serial and batch entries are not carried into it.
			if (nwList == null)
			{
				LagerPosition nwLagpl;
				if (splitPosition == null)
				{
					_rueckmeldungInternal.Lagerplaetze = new LagerPositionCollection();
					nwLagpl = new LagerPosition();

					if (_rueckmeldungInternal.LagerplatzHandle == 0)
					{
						nwLagpl.PlatzHandle = 0;
						nwLagpl.Kurzbezeichnung = "*";
					}
					else
					{
						nwLagpl.PlatzHandle = _rueckmeldungInternal.LagerplatzHandle;
						nwLagpl.Kurzbezeichnung = LagerHelper.GetLagerkennung(_rueckmeldungInternal.Mandant, _rueckmeldungInternal.LagerplatzHandle);
					}

					nwLagpl.Menge = neuMenge;
					_rueckmeldungInternal.Lagerplaetze.Add(nwLagpl, nwLagpl.Kurzbezeichnung);
				}
				else
				{
					splitPosition.Lagerplaetze = new LagerPositionCollection();
					nwLagpl = new LagerPosition();

					if (splitPosition.LagerplatzHandle == 0)
					{
						nwLagpl.PlatzHandle = 0;
						nwLagpl.Kurzbezeichnung = "*";
					}
					else
					{
						nwLagpl.PlatzHandle = splitPosition.LagerplatzHandle;
						nwLagpl.Kurzbezeichnung = LagerHelper.GetLagerkennung(_rueckmeldungInternal.Mandant, splitPosition.LagerplatzHandle);
					}
					nwLagpl.Menge = neuMenge;
					splitPosition.Lagerplaetze.Add(nwLagpl, nwLagpl.Kurzbezeichnung);
				}
			}
			else
			{
				if (splitPosition == null)
				{
					_rueckmeldungInternal.Lagerplaetze = new LagerPositionCollection();
				}
				else
				{
					splitPosition.Lagerplaetze = new LagerPositionCollection();
				}

				bool existsPlatzID = false;
				decimal mngNowHolder = 0;
				// Each proposal becomes a bin with the proposed MengeLager, and mngNowHolder adds
				// up what the proposals cover.
				foreach (PlaetzeEintrag plEintr in nwList)
				{
					mngNowHolder += plEintr.MengeLager;
					var nwLagplEintr = new LagerPosition() { PlatzHandle = plEintr.PlatzHandle, Menge = plEintr.MengeLager };
					nwLagplEintr.Kurzbezeichnung = LagerHelper.GetLagerkennung(_rueckmeldungInternal.Mandant, nwLagplEintr.PlatzHandle);

					if ((hasSN || hasChargen) && clctLagerSN != null)
					{
						foreach (LagerPosition plEintrOld in clctLagerSN)
						{
							if (plEintrOld.PlatzHandle == nwLagplEintr.PlatzHandle)
							{
								if (plEintrOld.ChargenCollection != null)
								{
									nwLagplEintr.ChargenCollection = new ChargenEintragCollection();
									BasicFunctions.CopyCollectionChargen(plEintrOld.ChargenCollection, nwLagplEintr.ChargenCollection);
								}

								if (plEintrOld.SeriennummernEintraege != null)
								{
									nwLagplEintr.SeriennummernEintraege = new SeriennummernEintragCollection();
									BasicFunctions.CopyCollectionSerienNummer(plEintrOld.SeriennummernEintraege, nwLagplEintr.SeriennummernEintraege);
								}

								break;
							}
						}
					}

					// Records whether the default place was among the proposals, which decides
					// where any remainder goes.
					if (nwLagplEintr.PlatzHandle == iniPlatzID)
					{
						existsPlatzID = true;
					}

					if (splitPosition == null)
					{
						if (_rueckmeldungInternal.Lagerplaetze != null)
							_rueckmeldungInternal.Lagerplaetze.Add(nwLagplEintr, nwLagplEintr.Kurzbezeichnung);
					}
					else
					{
						if (splitPosition.Lagerplaetze != null)
							splitPosition.Lagerplaetze.Add(nwLagplEintr, nwLagplEintr.Kurzbezeichnung);
					}
				}

				//Rest im LGP gebleiben....
				if (mngNowHolder < neuMenge)
				{
					var nwLagpl = new LagerPosition();
					// The remainder goes to a "*" bin when there is no default place or the
					// default place already received a proposal. Otherwise it goes to the default
					// place with that place's old serial and batch entries.
					if (iniPlatzID == 0 | existsPlatzID)
					{
						nwLagpl.PlatzHandle = 0;
						nwLagpl.Kurzbezeichnung = "*";
					}
					else
					{
						nwLagpl.PlatzHandle = iniPlatzID;
						nwLagpl.Kurzbezeichnung = LagerHelper.GetLagerkennung(_rueckmeldungInternal.Mandant, iniPlatzID);

						if ((hasSN || hasChargen) && clctLagerSN != null)
						{
							foreach (LagerPosition plEintrOld in clctLagerSN)
							{
								if (plEintrOld.PlatzHandle == iniPlatzID)
								{
									if (plEintrOld.ChargenCollection != null)
									{
										nwLagpl.ChargenCollection = new ChargenEintragCollection();
										BasicFunctions.CopyCollectionChargen(plEintrOld.ChargenCollection, nwLagpl.ChargenCollection);
									}

									if (plEintrOld.SeriennummernEintraege != null)
									{
										nwLagpl.SeriennummernEintraege = new SeriennummernEintragCollection();
										BasicFunctions.CopyCollectionSerienNummer(plEintrOld.SeriennummernEintraege, nwLagpl.SeriennummernEintraege);
									}

									break;
								}
							}
						}
					}

					// Example: quantity 10 with proposals of 4 and 3 leaves a remainder bin of 3.
					nwLagpl.Menge = neuMenge - mngNowHolder;

					if (splitPosition == null)
					{
						if (_rueckmeldungInternal?.Lagerplaetze != null)
							_rueckmeldungInternal.Lagerplaetze.Add(nwLagpl, nwLagpl.Kurzbezeichnung);
					}
					else
					{
						if (splitPosition.Lagerplaetze != null)
							splitPosition.Lagerplaetze.Add(nwLagpl, nwLagpl.Kurzbezeichnung);
					}
				}
			}

			if (splitPosition == null)
			{
				if (_rueckmeldungInternal.Lagerplaetze != null)
				{
					_rueckmeldungInternal.Lagerplaetze = BasicFunctions.ErstelleLagerplatzSortierung(_rueckmeldungInternal.Lagerplaetze);
				}
			}
			else
			{
				if (splitPosition.Lagerplaetze != null)
					splitPosition.Lagerplaetze = BasicFunctions.ErstelleLagerplatzSortierung(splitPosition.Lagerplaetze);
			}
		}

		/// <summary>
		/// Gives the stock direction of a quantity. For Material, a positive quantity is an outflow
		/// (-1) and a negative one an inflow (1); for Fertigmeldung and Fremdfertigung the signs
		/// are reversed. A zero quantity, and every other type including Verschnitt, give 0.
		/// </summary>
		private short GetBewegungsFaktor(RueckmeldeTyp rueckmeldungTyp, decimal mengeLager)
		{
			short faktor = 0;
			switch (rueckmeldungTyp)
			{
				case RueckmeldeTyp.Material:
					if (mengeLager > 0) { faktor = -1; } else if (mengeLager < 0) { faktor = 1; } else { faktor = 0; };
					break;
				case RueckmeldeTyp.Fertigmeldung:
				case RueckmeldeTyp.Fremdfertigung:
					if (mengeLager > 0) { faktor = 1; } else if (mengeLager < 0) { faktor = -1; } else { faktor = 0; };
					break;
			}

			return faktor;

		}

		/// <summary>
		/// Replaces the stored bin, serial and batch rows of this feedback and batch. All three
		/// tables are cleared for RueckmeldungID and BatchID, then rows are inserted from the split
		/// positions' bins with their SplitIndex, or from the feedback's bins when there are no
		/// split positions. Arbeitsplatz feedbacks are left alone. Returns true in every path.
		/// </summary>
		internal bool LagerplatzzuordnungSave(Mandant mandant)
		{
			if (_rueckmeldungInternal.RueckmeldungTyp == RueckmeldeTyp.Arbeitsplatz)
			{
				return true;
			}

			// A split with no positions is saved the same way as no split.
			bool hatSplit = (_rueckmeldungInternal.Split != null) && (_rueckmeldungInternal.Split.Positionen.Count > 0);

			string clause = " WHERE Mandant = " + ConversionHelper.ToString(mandant.Id) +
							" AND RueckmeldungID = " + ConversionHelper.ToString(_rueckmeldungInternal.RueckmeldungsHandle) +
							" AND BatchID = " + ConversionHelper.ToString(_rueckmeldungInternal.BatchHandle);

			// Deleting first means repeated saves of the same feedback replace its rows rather
			// than add to them.
			mandant.MainDevice.GenericConnection.ExecuteNonQuery("DELETE FROM KHKPpsRueckmeldungenLager" + clause);
			mandant.MainDevice.GenericConnection.ExecuteNonQuery("DELETE FROM KHKPpsRueckmeldungenSerienNr" + clause);
			mandant.MainDevice.GenericConnection.ExecuteNonQuery("DELETE FROM KHKPpsRueckmeldungenChargen" + clause);

			if (hatSplit)
			{
				foreach (SplitPosition splitPos in _rueckmeldungInternal.Split.Positionen.Values)
				{
					if (splitPos.Lagerplaetze != null)
					{
						foreach (LagerPosition lagerPos in splitPos.Lagerplaetze)
						{
							// Bin rows need a non-zero quantity and a real place. The serial and
							// batch rows below are written for every bin regardless, including
							// place 0.
							if (lagerPos.Menge != 0 & lagerPos.PlatzHandle != 0)
							{
								var cmdLP = mandant.MainDevice.GenericConnection.CreateSqlStringCommand(
									"INSERT INTO KHKPpsRueckmeldungenLager (RueckmeldungID, BatchID, PlatzID, Mandant, LagerbuchungID, Menge, KZBestandBuchen, MengeLPGebucht, SplitIndex) VALUES (" +
									"@rueckmeldungId, @batchId, @platzId, @mandantId, @lagerbuchungId, " +
									"@menge, @kzBestandBuchen, @mengeLpGebucht, @splitIndex)");
								cmdLP.AppendInParameter("rueckmeldungId", typeof(int), _rueckmeldungInternal.RueckmeldungsHandle);
								cmdLP.AppendInParameter("batchId", typeof(int), _rueckmeldungInternal.BatchHandle);
								cmdLP.AppendInParameter("platzId", typeof(int), lagerPos.PlatzHandle);
								cmdLP.AppendInParameter("mandantId", typeof(short), mandant.Id);
								// LagerbuchungID is the handle set during booking, or 0 for bins
								// whose booking failed.
								cmdLP.AppendInParameter("lagerbuchungId", typeof(int), lagerPos.LagerbuchungHandle);
								cmdLP.AppendInParameter("menge", typeof(decimal), lagerPos.Menge);
								cmdLP.AppendInParameter("kzBestandBuchen", typeof(short), ConversionHelper.ToDBBoolean(lagerPos.BestandBuchen));
								// MengeLPGebucht is written as 0 on every save.
								cmdLP.AppendInParameter("mengeLpGebucht", typeof(decimal), decimal.Zero);
								cmdLP.AppendInParameter("splitIndex", typeof(short), splitPos.SplitIndex);
								cmdLP.ExecuteNonQuery();
							}

							if (lagerPos.SeriennummernEintraege != null)
							{
								foreach (SeriennummernEintrag seriennummernEintrag in lagerPos.SeriennummernEintraege)
								{
									var cmdSn = mandant.MainDevice.GenericConnection.CreateSqlStringCommand(
										"INSERT INTO KHKPpsRueckmeldungenSerienNr (Mandant, RueckmeldungID, BatchID, PlatzID, Seriennummer, BelIDFa, Projekt, SplitIndex, KZBestandBuchen) VALUES (" +
										"@mandantId, @rueckmeldungId, @batchId, @platzId, @seriennummer, @belegIdFa, @projekt, @splitIndex, @kzBestandBuchen)");
									cmdSn.AppendInParameter("mandantId", typeof(short), mandant.Id);
									cmdSn.AppendInParameter("rueckmeldungId", typeof(int), _rueckmeldungInternal.RueckmeldungsHandle);
									cmdSn.AppendInParameter("batchId", typeof(int), _rueckmeldungInternal.BatchHandle);
									cmdSn.AppendInParameter("platzId", typeof(int), lagerPos.PlatzHandle);
									cmdSn.AppendInParameter("seriennummer", typeof(string), seriennummernEintrag.Seriennummer);
									cmdSn.AppendInParameter("belegIdFa", typeof(int), _rueckmeldungInternal.BelegHandle);
									cmdSn.AppendInParameter("projekt", typeof(string), _rueckmeldungInternal.Projektnummer);
									cmdSn.AppendInParameter("splitIndex", typeof(short), splitPos.SplitIndex);
									cmdSn.AppendInParameter("kzBestandBuchen", typeof(short), ConversionHelper.ToDBBoolean(lagerPos.BestandBuchen));
									cmdSn.ExecuteNonQuery();
								}
							}

							if (lagerPos.ChargenCollection != null)
							{
								foreach (ChargenEintrag charge in lagerPos.ChargenCollection)
								{
									var cmdCharge =
										mandant.MainDevice.GenericConnection.CreateSqlStringCommand(
											"INSERT INTO KHKPpsRueckmeldungenChargen (Mandant, RueckmeldungID, BatchID, Charge, PlatzID, Menge, SplitIndex, KZBestandBuchen, MengeLPGebucht, BestandsID)" +
											"VALUES (@mandantId, @rueckmeldungId, @batchId, @charge, @platzId, " +
											"@menge, @splitIndex, @kzBestandBuchen, @mengeLpGebucht, @bestandsId)");
									cmdCharge.AppendInParameter("mandantId", typeof(short), mandant.Id);
									cmdCharge.AppendInParameter("rueckmeldungId", typeof(int), _rueckmeldungInternal.RueckmeldungsHandle);
									cmdCharge.AppendInParameter("batchId", typeof(int), _rueckmeldungInternal.BatchHandle);
									cmdCharge.AppendInParameter("charge", typeof(string), charge.Charge);
									cmdCharge.AppendInParameter("platzId", typeof(int), lagerPos.PlatzHandle);
									cmdCharge.AppendInParameter("menge", typeof(decimal), charge.Menge);
									cmdCharge.AppendInParameter("splitIndex", typeof(short), splitPos.SplitIndex);
									cmdCharge.AppendInParameter("kzBestandBuchen", typeof(short), ConversionHelper.ToDBBoolean(lagerPos.BestandBuchen));
									cmdCharge.AppendInParameter("mengeLpGebucht", typeof(decimal), decimal.Zero);
									// BestandsID is taken from the batch entry itself.
									cmdCharge.AppendInParameter("bestandsId", typeof(int), charge.BestandsHandle);
									cmdCharge.ExecuteNonQuery();
								}
							}
						}
					}
				}
			}
			else
			{
				if (_rueckmeldungInternal.Lagerplaetze != null)
				{
					foreach (LagerPosition lagerPos in _rueckmeldungInternal.Lagerplaetze)
					{
						if (lagerPos.Menge != 0 & lagerPos.PlatzHandle != 0)
						{
							IGenericCommand cmdLP = mandant.MainDevice.GenericConnection.CreateSqlStringCommand(
								"INSERT INTO KHKPpsRueckmeldungenLager (RueckmeldungID, BatchID, PlatzID, Mandant, LagerbuchungID, Menge, KZBestandBuchen, MengeLPGebucht) " +
								" VALUES ( @rueckmeldungId, @batchId, @platzId, @mandantId, @lagerbuchungId, @menge, @kzBestandBuchen, @mengeLpGebucht)");
							cmdLP.AppendInParameter("rueckmeldungId", typeof(int), _rueckmeldungInternal.RueckmeldungsHandle);
							cmdLP.AppendInParameter("batchId", typeof(int), _rueckmeldungInternal.BatchHandle);
							cmdLP.AppendInParameter("platzId", typeof(int), lagerPos.PlatzHandle);
							cmdLP.AppendInParameter("mandantId", typeof(short), mandant.Id);
							cmdLP.AppendInParameter("lagerbuchungId", typeof(int), lagerPos.LagerbuchungHandle);
							cmdLP.AppendInParameter("menge", typeof(decimal), lagerPos.Menge);
							cmdLP.AppendInParameter("kzBestandBuchen", typeof(short), ConversionHelper.ToDBBoolean(lagerPos.BestandBuchen));
							cmdLP.AppendInParameter("mengeLpGebucht", typeof(decimal), decimal.Zero);
							cmdLP.ExecuteNonQuery();
						}

						if (lagerPos.SeriennummernEintraege != null)
						{
							foreach (SeriennummernEintrag seriennummernEintrag in lagerPos.SeriennummernEintraege)
							{
								var cmdSn = mandant.MainDevice.GenericConnection.CreateSqlStringCommand(
									"INSERT INTO KHKPpsRueckmeldungenSerienNr (Mandant, RueckmeldungID, BatchID, PlatzID,Seriennummer, BelIDFa, Projekt, KZBestandBuchen) " +
									"VALUES (@mandantId, @rueckmeldungId, @batchId, @platzId, @seriennummer, @belegIdFa, @projekt, @kzBestandBuchen)");
								cmdSn.AppendInParameter("mandantId", typeof(short), mandant.Id);
								cmdSn.AppendInParameter("rueckmeldungId", typeof(int), _rueckmeldungInternal.RueckmeldungsHandle);
								cmdSn.AppendInParameter("batchId", typeof(int), _rueckmeldungInternal.BatchHandle);
								cmdSn.AppendInParameter("platzId", typeof(int), lagerPos.PlatzHandle);
								cmdSn.AppendInParameter("seriennummer", typeof(string), seriennummernEintrag.Seriennummer);
								cmdSn.AppendInParameter("belegIdFa", typeof(int), _rueckmeldungInternal.BelegHandle);
								cmdSn.AppendInParameter("projekt", typeof(string), _rueckmeldungInternal.Projektnummer);
								cmdSn.AppendInParameter("kzBestandBuchen", typeof(short), ConversionHelper.ToDBBoolean(lagerPos.BestandBuchen));
								cmdSn.ExecuteNonQuery();
							}
						}

						if (lagerPos.ChargenCollection != null)
						{
							foreach (ChargenEintrag charge in lagerPos.ChargenCollection)
							{
								IGenericCommand cmdCharge =
									mandant.MainDevice.GenericConnection.CreateSqlStringCommand(
										"INSERT INTO KHKPpsRueckmeldungenChargen (Mandant, RueckmeldungID, BatchID, Charge, PlatzID, Menge, KZBestandBuchen, MengeLPGebucht, BestandsID) " +
										"VALUES (@mandantId, @rueckmeldungId, @batchId, @charge, @platzId, @menge, @kzBestandBuchen, @mengeLpGebucht, @bestandsId)");
								cmdCharge.AppendInParameter("mandantId", typeof(short), mandant.Id);
								cmdCharge.AppendInParameter("rueckmeldungId", typeof(int), _rueckmeldungInternal.RueckmeldungsHandle);
								cmdCharge.AppendInParameter("batchId", typeof(int), _rueckmeldungInternal.BatchHandle);
								cmdCharge.AppendInParameter("charge", typeof(string), charge.Charge);
								cmdCharge.AppendInParameter("platzId", typeof(int), lagerPos.PlatzHandle);
								cmdCharge.AppendInParameter("menge", typeof(decimal), charge.Menge);
								cmdCharge.AppendInParameter("kzBestandBuchen", typeof(decimal), ConversionHelper.ToDBBoolean(lagerPos.BestandBuchen));
								cmdCharge.AppendInParameter("mengeLpGebucht", typeof(decimal), decimal.Zero);
								cmdCharge.AppendInParameter("bestandsId", typeof(int), charge.BestandsHandle);
								cmdCharge.ExecuteNonQuery();
							}
						}
					}
				}
			}

			return true;
		}
	}
}
