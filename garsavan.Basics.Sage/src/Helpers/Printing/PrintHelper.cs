/*
 * Runs report-viewer print and export jobs for sales (type 4000) and purchase (4100) documents,
 * dunning letters and arbitrary reports. Each print method stores the export flag and target file,
 * rebuilds the named-parameter collection (defaults first, then job-specific values) and passes it
 * to a ReportViewerViewModel. That model's OnPrinting handler performs the export, and its OnError
 * handler records or rethrows the failure. Document printing resolves print definitions, prints
 * originals and copies in separate passes and can archive a generated PDF. For sales documents
 * whose account has e-invoice settings, a background dialog closer runs for the duration of the
 * print call.
 */
using garsavan.Basics.Core.CoreExtensions.Datentypen;
using garsavan.Basics.Sage.Extensions;
using garsavan.Logging;
using Sagede.ApplicationServer.Common;
using Sagede.Core.Data;
using Sagede.Core.Tools;
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Data.Entities.Main;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Shared;
using Sagede.OfficeLine.Wawi.BelegEngine;
using Sagede.OfficeLine.Wawi.Tools;
using Sagede.Shared.RealTimeData.Common;
using Sagede.Shared.RealTimeData.Common.Enumerations;
using Sagede.Shared.ReportViewerControl;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading.Tasks;

namespace garsavan.Basics.Sage.Helpers.Printing
{
	[Obsolete("Seit Sage 9.0.8 gibt es in der garsavan.Basics.Sage im Namespace PrintingV2 die neueste, stabilste Version des PrintHelpers; bitte diesen verwenden!")]
	public partial class PrintHelper
	{
		/// <summary>
		/// PrintEkOrVkBeleg and PrintReweBeleg replace this with a fresh view model, while
		/// PrintReport uses whichever instance is current, which is the constructor's until one of
		/// those methods has run.
		/// </summary>
		ReportViewerViewModel _vm;
		/// <summary>
		/// Created by the void GetDefaultNamedParameter overload and then extended by
		/// GetReportNamedParameter or by caller parameters; on a new instance it is null until that
		/// first step runs.
		/// </summary>
		NamedParameters _namedParameters;
		readonly string _endpointString;
		readonly Mandant _mandant;
		readonly string _username;
		readonly SecureString _password;
		/// <summary>
		/// _isExport and _file are written by each print method before PrintReport is called, and
		/// vmOnPrinting reads them back when the event fires.
		/// </summary>
		bool _isExport;
		string _file;

		/// <summary>
		/// Wenn auf True gesetzt, dann werden bei einem OnError-Event des RV wirft dieser Helper die Exception als Throw, ansonsten lastVmOnError leeren (Einstellung in CTOR "Mandant + throwVmOnError")
		/// </summary>
		public bool ThrowVmOnError { get; set; }

		/// <summary>
		/// Eine wärhend des Ausführens des RVs aufgetretene Exception, die in vmOnError abgefangen wurden. Falls ThrowVmOnError True, dann wird bei Feststellen einer Exception diese Exception entsprechend gewurfen. Ansonsten abfragbar. Wichtig: vor dem Aufruf der Druckmethode die LastVmOnError leeren!
		/// </summary>
		public Exception LastVmOnError { get; private set; }

		/// <summary>
		/// Subscribes both handlers on an initial view model and fixes credentials and endpoint for
		/// the helper's lifetime. With integrated security the user name is empty and the password
		/// is an empty SecureString; otherwise both come from the Mandant credential. The endpoint
		/// joins the SData HTTPS address, "ol", "ControlCenterData" and the dataset name with
		/// slashes, so address A and dataset X give "A/ol/ControlCenterData/X".
		/// </summary>
		PrintHelper(bool isPrivateCtor, Mandant mandantObject, bool throwVmOnError)
		{
			this._mandant = mandantObject;
			this.ThrowVmOnError = throwVmOnError;
			
			this._vm = new ReportViewerViewModel();
			this._vm.OnPrinting += vmOnPrinting;
			this._vm.OnError += vmOnError;

			_username = _mandant.Credential.UseIntegratedSecurity ? "" : _mandant.Credential.Name;
			_password = _mandant.Credential.UseIntegratedSecurity ? new SecureString() : _mandant.Credential.Password;
			var endpoint = ServerConfiguration.ServerConfigurationProxy.GetSDataHttpsEndpoint(_mandant.Credential.UseIntegratedSecurity);
			_endpointString = string.Join("/", new[]
			{
				endpoint.Address,
				"ol",
				"ControlCenterData",
				_mandant.DatasetName
			});
		}


		/// <summary>
		/// Setzt, falls keine VM-Exception gewurfen wird, wird ThrowVMOnError auf False
		/// </summary>
		public PrintHelper(Mandant mandantObject) : this(false, mandantObject, false)
		{
		}
		/// <summary>
		/// Wenn auf True gesetzt, dann werden bei einem OnError-Event des RV wirft dieser Helper die Exception als Throw, ansonsten lastVmOnError leeren
		/// </summary>
		public PrintHelper(Mandant mandantObject, bool throwVmOnError) : this(false, mandantObject, throwVmOnError)
		{
		}

		/// <summary>
		/// Exports only when the view model waits for a print command and the current job is an
		/// export; in every other case it just logs. Exceptions are logged and rethrown to the code
		/// that raised the event, and the finally block logs the end in both cases.
		/// </summary>
		void vmOnPrinting(object sender, System.EventArgs e)
		{
			try
			{
				Log.Verbose("ReportViewerViewModel.OnPrinting: Beginn (try)", e);

				if (_vm.WaitForPrintCommand && _isExport)
				{
					// Each parameter is logged as "Name #|# Value", giving a trace of exactly what
					// the report received.
					var arr = _vm.ReportNamedParameters.Select(x => $"{x.Name} #|# {x.Value}").ToArray();
					Log.Verbose($"ReportViewerViewModel.OnPrinting: Report-Parameters ({arr.Length})", new object[] { arr });

					Log.Verbose($"ReportViewerViewModel.OnPrinting: Before _vm.Export(_file)", _vm.WaitForPrintCommand, _isExport, _file);
					_vm.Export(_file);
					Log.Verbose($"ReportViewerViewModel.OnPrinting: After _vm.Export(_file)", _vm.WaitForPrintCommand, _isExport, _file);
				}
				else
				{
					Log.Verbose($"ReportViewerViewModel.OnPrinting:_vm.WaitForPrintCommand 'false' or _isExport 'false'", _vm.WaitForPrintCommand, _isExport, _file);
				}
			}
			catch (Exception ex)
			{
				Log.Error("ReportViewerViewModel.OnPrinting: Exception (catch)\": " + ex.Message, ex);
				throw;
			}
			finally
			{
				Log.Verbose("ReportViewerViewModel.OnPrinting: Ende (finally)");
			}
		}

		/// <summary>
		/// Created anew by PrintEkOrVkBeleg only when the account has e-invoice settings and never
		/// set back to null, so later StopKilling calls on a finished instance just set the flag
		/// and wait on a completed task.
		/// </summary>
		MessageBoxKiller _msgBoxKiller;

		/// <summary>
		/// Stops the dialog closer first so it does not keep running after a failed job, then
		/// stores the exception in LastVmOnError. When the event carries no exception a generic one
		/// is substituted, so LastVmOnError is not null after this handler has run. The exception
		/// is rethrown only when ThrowVmOnError is set.
		/// </summary>
		void vmOnError(object sender, Sagede.Shared.RealTimeData.Common.EventArgs<Exception> e)
		{
			_msgBoxKiller?.StopKilling();
			var ex = (e?.Value ?? new Exception($"Fehler im PrintHelper von garsavan (ReportViewerViewModel.OnError), allerdings wurde seitens Sage keine Exception zurück übergeben."));
			Log.Error("ReportViewerViewModel.OnError: " + ex.Message, ex);
			LastVmOnError = ex;

			var p = e?.ObjectParam;
			if (p != null)
			{
				Log.Verbose("ReportViewerViewModel.OnError: ObjectParam", p);
			}

			if (ThrowVmOnError) throw ex;
		}

		/// <summary>
		/// Ermittelt die Reportnamen, die in einem Druckprozess (Verkauf oder Einkauf) hinterlegt sind, abhängig von der erweiterten Druckersteuerung.
		/// </summary>
		public IReadOnlyCollection<string> GetReportNamesInDruckprozess(int druckprozessId, bool isVerkauf)
		{
			// The query builds one row M holding the extended-print-control flag and left-joins
			// both sources, each matching only when the flag has the value it expects (0 for the
			// classic tables, -1 for the extended ones), so ISNULL takes the name from whichever
			// source is active. Classic names are "rpt" + VK/EK + Report + "." + PartnerId + "." +
			// LoesungId; Report "Rechnung" with PartnerId 0 and LoesungId 0 in a sales process
			// gives "rptVKRechnung.0.0". With no matching process the single M row yields NULL,
			// which the loop skips, giving an empty list.
			var reportNames = new List<string>();
			var erweiterteDruckersteuerung = _mandant.IsErweiterteDruckersteuerungAktiv();
			// 4000 selects sales and 4100 purchase print processes; druckprozessId is matched
			// against Druckprozess in the classic tables and against TAN in the extended ones.
			var typ = isVerkauf ? 4000 : 4100;
			using (var reader = _mandant.MainDevice.GenericConnection.ExecuteReader($@"
				SELECT DISTINCT ReportName = ISNULL(DNormal.ReportName, DErweitert.ReportName)
				FROM
				(
					SELECT ErweiterteDruckersteuerung = {ConversionHelper.ToDBBoolean(erweiterteDruckersteuerung)}
				) M
				LEFT JOIN 
				(
					SELECT TOP 100 PERCENT ReportName = CONCAT('rpt', IIF(D.Typ = 4000, 'VK', 'EK'), B.Report, '.', B.PartnerId, '.', B.LoesungId)
					FROM KHKDruckprozesse D WITH(READUNCOMMITTED)
					JOIN KHKDruckprozesseDruckbelege DB WITH(READUNCOMMITTED) ON D.Druckprozess = DB.Druckprozess AND D.Typ = DB.Typ
					JOIN KHKDruckbelege B WITH(READUNCOMMITTED) ON DB.Druckbeleg = B.Druckbeleg AND DB.Typ = B.Typ
					WHERE D.Typ IN (4000, 4100) AND D.Typ = {typ} AND D.Druckprozess = {druckprozessId}
					ORDER BY DB.Druckindex
				) DNormal ON M.ErweiterteDruckersteuerung = 0
				LEFT JOIN 
				(
					SELECT TOP 100 PERCENT ReportName = DB.BerichtName
					FROM KHKDruckprozesse2 D WITH(READUNCOMMITTED)
					JOIN KHKDruckprozesseDruckbelege2 DB WITH(READUNCOMMITTED) ON D.TAN = DB.DruckprozessTAN
					WHERE D.Typ IN (4000, 4100) AND D.Typ = {typ} AND D.TAN = {druckprozessId}
					ORDER BY DB.Druckindex
				) DErweitert ON M.ErweiterteDruckersteuerung = -1"))
			{
				while (reader.Read())
				{
					if (!reader.IsDBNull(0))
						reportNames.Add(reader.GetString(0));
				}
			}
			return reportNames.AsReadOnly();
		}

		/// <summary>
		/// Exportiert einen VK- (4000) oder EK-Beleg (4100) in die angegebene Datei und prüft, ob die Datei danach existiert.
		/// </summary>
		public async Task<bool> ExportBeleg(int belId, short erfassungsart, string report, string fileName, int timeOut = 60000)
		{
			// Dispatches on the raw type code: 4000 loads a sales document, 4100 a purchase
			// document, and any other value returns false. The print call runs with print=false
			// and export=true, so the file is written from vmOnPrinting during that call. Success
			// is judged only by whether fileName exists afterwards, so a file already present at
			// that path also counts.
			switch (erfassungsart)
			{
				case 4000:
					var vkBeleg = _mandant.MainDevice.Entities.VKBelege.GetItem(belId, _mandant.Id);
					// A missing document yields false without touching the report viewer.
					if (vkBeleg == null)
						return false;
					PrintVkBeleg(vkBeleg, report, false, true, fileName, sprache: vkBeleg.SpracheValue);
					return File.Exists(fileName);
				case 4100:
					var ekBeleg = _mandant.MainDevice.Entities.EKBelege.GetItem(belId, _mandant.Id);
					if (ekBeleg == null)
						return false;
					PrintEkBeleg(ekBeleg, report, false, true, fileName, sprache: ekBeleg.SpracheValue);
					return File.Exists(fileName);
				default:
					return false;
			}
		}

		#region Helferlein für intern
		NameValueCollection _inter;
		/// <summary>
		/// Soll analog zum VBA-Pendant die BelegBezeichnung anhand der Beleg-Informationen ermitteln.
		/// </summary>
		public string GetBelegBezeichnung(bool isVk, int belId)
		{
			// Reads language, document type and year-number as one backslash-separated string and
			// splits it; "E\Rechnung\24-15" becomes ["E", "Rechnung", "24-15"]. The fourth
			// argument has the same three-part shape, so when the lookup returns it the result
			// reads like "Not-Found-VK 123".
			var lookupResult = _mandant.MainDevice.Lookup.GetString(
										$"CONCAT(B.Sprache, '\\', B.Belegart, '\\', B.Belegjahr, '-', B.Belegnummer)",
										$"KHK{(isVk ? "VK" : "EK")}Belege B WITH(READUNCOMMITTED)",
										$"B.Mandant = {_mandant.Id} AND B.BelID = {belId}",
										$@"D\Not-Found-{(isVk ? "VK" : "EK")}\{belId}")
									?.Split(new[] { @"\" }, StringSplitOptions.None);
			// A null result or any part count other than three, such as a document type containing
			// a backslash, falls back to the hyphenated form "Not-Found-VK-123".
			if (lookupResult == null || lookupResult.Length != 3)
				return $"Not-Found-{(isVk ? "VK" : "EK")}-{belId}";

			var lang = lookupResult[0].Trim();
			var bez = lookupResult[1].Trim();
			var belegnr = lookupResult[2].Trim();
			// Only languages other than "D" (compared case-insensitively) are translated through
			// KHKDictionary in the global database; an empty or missing translation keeps the
			// original type name.
			if (!string.IsNullOrWhiteSpace(lang) && lang.ToUpperInvariant() != "D")
			{
				var potentialBez = _mandant.GlobalDevice.Lookup.GetString(
										$"D.[Translation]",
										$"KHKDictionary D WITH(READUNCOMMITTED)",
										$"D.[Language] = {lang.ToSql()} AND D.[Expression] = {bez.ToSql()}");
				if (!string.IsNullOrWhiteSpace(potentialBez))
					bez = potentialBez.Trim();
			}

			return $"{bez} {belegnr}";
		}
		/// <summary>
		/// Appends the document-specific parameters to the collection created by
		/// GetDefaultNamedParameter, so it must run after that call. Boolean flags are sent as "-1"
		/// for true and "0" for false, except VKIstSchlussrechnungInErfassung, which uses "1".
		/// </summary>
		void GetReportNamedParameter(int belegHandle, string sprache, string reportBezeichnung, short erfassungsart, string variante, bool istKopie, bool istInfodruck, bool istArchivdruck, int aenderungsNr, bool istSchlussrechnungInErfassung, bool sc, string reportname, string pdfFilename = null)
		{
			_namedParameters.Add(new NamedParameter { Name = "BelegHandle", DataType = DataTypeSimple.Int32, Value = belegHandle.ToString() });
			_namedParameters.Add(new NamedParameter { Name = "Erfassungsart", DataType = DataTypeSimple.Int32, Value = erfassungsart.ToString() });
			// An empty or whitespace form variant falls back to the report name.
			_namedParameters.Add(new NamedParameter { Name = "Variante", DataType = DataTypeSimple.String, Value = string.IsNullOrWhiteSpace(variante) ? reportname : variante });
			_namedParameters.Add(new NamedParameter { Name = "$AccessCaption", DataType = DataTypeSimple.String, Value = reportBezeichnung });
			_namedParameters.Add(new NamedParameter { Name = "$Language", DataType = DataTypeSimple.String, Value = sprache });
			_namedParameters.Add(new NamedParameter { Name = "rpKopieText", DataType = DataTypeSimple.Int32, Value = istKopie ? "-1" : "0" });
			_namedParameters.Add(new NamedParameter { Name = "rpSprache", DataType = DataTypeSimple.String, Value = sprache });
			// rpOhneBilder is the inverse of istKopie: originals get "-1" and copies get "0".
			_namedParameters.Add(new NamedParameter { Name = "rpOhneBilder", DataType = DataTypeSimple.Int32, Value = istKopie ? "0" : "-1" });
			_namedParameters.Add(new NamedParameter { Name = "rpSC", DataType = DataTypeSimple.Int32, Value = sc ? "-1" : "0" });
			_namedParameters.Add(new NamedParameter { Name = "IstWebDruck", DataType = DataTypeSimple.Int32, Value = "0" });
			_namedParameters.Add(new NamedParameter { Name = "Infodruck", DataType = DataTypeSimple.Int32, Value = istInfodruck ? "-1" : "0" });
			_namedParameters.Add(new NamedParameter { Name = "Archivdruck", DataType = DataTypeSimple.Int32, Value = istArchivdruck ? "-1" : "0" });
			_namedParameters.Add(new NamedParameter { Name = "AenderungsNr", DataType = DataTypeSimple.Int32, Value = aenderungsNr.ToString() });
			_namedParameters.Add(new NamedParameter { Name = "NoSelection", DataType = DataTypeSimple.Int32, Value = "-1" });
			_namedParameters.Add(new NamedParameter { Name = "rpConnId", DataType = DataTypeSimple.Int32, Value = "0" });
			_namedParameters.Add(new NamedParameter { Name = "rpCountry", DataType = DataTypeSimple.Int32, Value = "1" });
			_namedParameters.Add(new NamedParameter { Name = "VKIstSchlussrechnungInErfassung", DataType = DataTypeSimple.Int32, Value = istSchlussrechnungInErfassung ? "1" : "0" });
			// A PDF name marks the run as document-management output ($IsDMS "-1"); without one,
			// $PDFFileName is still added, as an empty string.
			if (pdfFilename != null)
			{
				_namedParameters.Add(new NamedParameter { Name = "$IsDMS", DataType = DataTypeSimple.Int32, Value = "-1" });
				_namedParameters.Add(new NamedParameter { Name = "$PDFFileName", DataType = DataTypeSimple.String, Value = pdfFilename });
			}
			else
			{
				_namedParameters.Add(new NamedParameter { Name = "$IsDMS", DataType = DataTypeSimple.Int32, Value = "0" });
				_namedParameters.Add(new NamedParameter { Name = "$PDFFileName", DataType = DataTypeSimple.String, Value = string.Empty });
			}
		}

		/// <summary>
		/// Dunning variant: it identifies the letter by its dunning and dunning-batch TANs and
		/// always uses the report name as the variant. Like the document variant, it must follow
		/// GetDefaultNamedParameter.
		/// </summary>
		void GetReportNamedParameter(int tanMahnung, int tanMahnstapel, string sprache, string reportBezeichnung, string reportname, string pdfFilename = null)
		{
			_namedParameters.Add(new NamedParameter { Name = "rpTANMahnstapel", DataType = DataTypeSimple.Int32, Value = tanMahnstapel.ToString() });
			_namedParameters.Add(new NamedParameter { Name = "rpTANMahnung", DataType = DataTypeSimple.Int32, Value = tanMahnung.ToString() });
			_namedParameters.Add(new NamedParameter { Name = "Variante", DataType = DataTypeSimple.String, Value = reportname });
			_namedParameters.Add(new NamedParameter { Name = "$AccessCaption", DataType = DataTypeSimple.String, Value = reportBezeichnung });
			_namedParameters.Add(new NamedParameter { Name = "$Language", DataType = DataTypeSimple.String, Value = sprache });
			_namedParameters.Add(new NamedParameter { Name = "rpLanguage", DataType = DataTypeSimple.String, Value = sprache });
			if (pdfFilename != null)
			{
				_namedParameters.Add(new NamedParameter { Name = "$IsDMS", DataType = DataTypeSimple.Int32, Value = "-1" });
				_namedParameters.Add(new NamedParameter { Name = "$PDFFileName", DataType = DataTypeSimple.String, Value = pdfFilename });
			}
			else
			{
				_namedParameters.Add(new NamedParameter { Name = "$IsDMS", DataType = DataTypeSimple.Int32, Value = "0" });
				_namedParameters.Add(new NamedParameter { Name = "$PDFFileName", DataType = DataTypeSimple.String, Value = string.Empty });
			}
		}

		/// <summary>
		/// Returns a separate default set (print suppressed, one copy, empty printers and bins) and
		/// leaves _namedParameters untouched.
		/// </summary>
		NamedParameters GetDefaultNamedParameter()
		{
			return new NamedParameters
			{
				new NamedParameter { Name = "$SuppressDefaultPrint", DataType = DataTypeSimple.Boolean, Value = "-1" },
				new NamedParameter { Name = "$StandardPrinter", DataType = DataTypeSimple.String, Value = string.Empty },
				new NamedParameter { Name = "$PaperBin2Printer", DataType = DataTypeSimple.String, Value = string.Empty },
				new NamedParameter { Name = "$PaperBin3Printer", DataType = DataTypeSimple.String, Value = string.Empty },
				new NamedParameter { Name = "$PaperBin1", DataType = DataTypeSimple.Int32, Value = string.Empty },
				new NamedParameter { Name = "$PaperBin2", DataType = DataTypeSimple.Int32, Value = string.Empty },
				new NamedParameter { Name = "$PaperBin3", DataType = DataTypeSimple.Int32, Value = string.Empty },
				new NamedParameter { Name = "$Copies", DataType = DataTypeSimple.Int32, Value = "1" }
			};
		}

		/// <summary>
		/// Replaces _namedParameters with a new collection, discarding the previous job's
		/// parameters. Callers pass !print as suppressDefaultPrint, so print=false becomes
		/// "$SuppressDefaultPrint" = "-1". exemplare is sent as decimal text, so 3 becomes "3".
		/// </summary>
		void GetDefaultNamedParameter(string printer1, string printer2, string printer3, string fach1, string fach2, string fach3, int exemplare, bool suppressDefaultPrint)
		{
			_namedParameters = new NamedParameters
			{
				new NamedParameter { Name = "$SuppressDefaultPrint", DataType = DataTypeSimple.Boolean, Value = suppressDefaultPrint ? "-1" : "0" },

				new NamedParameter { Name = "$StandardPrinter", DataType = DataTypeSimple.String, Value = printer1 },
				new NamedParameter { Name = "$PaperBin2Printer", DataType = DataTypeSimple.String, Value = printer2 },
				new NamedParameter { Name = "$PaperBin3Printer", DataType = DataTypeSimple.String, Value = printer3 },

				new NamedParameter { Name = "$PaperBin1", DataType = DataTypeSimple.Int32, Value = fach1 },
				new NamedParameter { Name = "$PaperBin2", DataType = DataTypeSimple.Int32, Value = fach2 },
				new NamedParameter { Name = "$PaperBin3", DataType = DataTypeSimple.Int32, Value = fach3 },

				new NamedParameter { Name = "$Copies", DataType = DataTypeSimple.Int32, Value = exemplare.ToString() }
			};
		}
		#endregion

		#region PrintMethoden

		#region Kompletter Typen aus dem garsavan-Source
		/// <summary>
		/// Druckt einen Report, zu diesem muss die Reportklasse und die Mandanten-Klasse existieren. Die Parameter der Klasse werden dann übergeben. Werden hier keine weiteren Parameter übergeben wird der Default-Drucker mit 1 Exemplar gedruckt.
		/// </summary>
		public void PrintReport(string reportname, List<ReportParameter> parameters, bool print, bool export, string exportFile, string printer1 = "", string printer2 = "", string printer3 = "", string fach1 = "", string fach2 = "", string fach3 = "", int exemplare = 1, string sprache = "D")
		{
			// Sets the export state read by vmOnPrinting, builds the defaults and appends every
			// caller parameter, casting its DataType by number to DataTypeSimple. parameters is
			// enumerated, so it must not be null.
			_isExport = export;
			_file = exportFile;
			GetDefaultNamedParameter(printer1, printer2, printer3, fach1, fach2, fach3, exemplare, !print);

			foreach (var parameter in parameters)
			{
				_namedParameters.Add(new NamedParameter { Name = parameter.Name, DataType = (DataTypeSimple)parameter.DataType, Value = parameter.Value });
			}

			this._vm.ReportName = reportname;
			// Unlike the document paths, this always waits for a print command, and it reuses the
			// current view model instead of creating a new one.
			this._vm.WaitForPrintCommand = true;
			// "Abf" is passed as a fixed value here, while the dunning path passes "Rewe".
			this._vm.PrintReport(_endpointString, _username, _password, "Abf", reportname, _namedParameters, sprache, false, null, string.Empty);
		}
		//Typ 4000+4100
		public void PrintBeleg(Mandant mandant, Beleg beleg, dynamic dmsArchive = null, Func<Mandant, Beleg, Druckbeleg, string, string> replaceTitel = null)
		{
			// Prints every print definition that DruckHelper.Druckbelege returns for the document,
			// one InternalPrintBeleg call each; an empty result prints nothing.
			var druckbelege = DruckHelper.Druckbelege(mandant, beleg);
			foreach (var druckbeleg in druckbelege)
			{
				InternalPrintBeleg(mandant, beleg, dmsArchive, replaceTitel, druckbeleg);
			}
		}

#pragma warning disable IDE1006 // Naming Styles
		/// <summary>
		/// Chooses the report title, optionally prepares a PDF path, prints the original and the
		/// copies in separate passes, and archives afterwards when a DMS target is given.
		/// </summary>
		void InternalPrintBeleg(Mandant mandant, Beleg beleg, dynamic dmsArchive, Func<Mandant, Beleg, Druckbeleg, string, string> replaceTitel, Druckbeleg druckbeleg)
		{
			bool isDMS = dmsArchive != null;
			string pdfFileName = null;
			var titel = beleg.Belegart.BezeichnungReport;
			// Both bits 2 and 4 must be set, so 6 or 7 qualify and 4 does not. The report name
			// then picks the title, and "Colli" wins over "Lieferschein" because it is checked
			// second; replaceTitel, when given, has the final say.
			if ((beleg.Belegart.GleichgewichtsStatistik & 6) == 6)
			{
				if (druckbeleg.Berichtname.Contains("Lieferschein"))
					titel = "Lieferschein";
				if (druckbeleg.Berichtname.Contains("Colli"))
					titel = "Packzettel";
			}
			
			//Mechanismus um konkret im Programm anzugeben, ob dieser Beleg die aktuelle Logik verwendet (letzter Parameter, der als delegate die "übliche Methode ersetzt")
			if (replaceTitel != null)
				titel = replaceTitel(mandant, beleg, druckbeleg, titel);

			if (isDMS)
			{
				//muss so tief drinnen stehen, damit das PDF tatsächlich nur existiert, wenn Archiv vorhanden...mit zusätzlicher Übergabe-Prüfung arbeiten!
				//90981 - Archivausgabe angepasst
				var tempPath = GarsavanBlobHelper.GetBlobPath(mandant, Guid.NewGuid().ToString());
				pdfFileName = $"{tempPath}{titel} {beleg.Belegjahr}-{beleg.Belegnummer}.pdf";
			}
			// Copies remaining after the original: Exemplare 3 with Original gives one original
			// pass and n = 2; Exemplare 1 with Original gives n = 0; Exemplare 2 without Original
			// gives n = 2, all printed as copies.
			var n = druckbeleg.Exemplare - (druckbeleg.Original ? 1 : 0);
			// Computed once from the loaded positions and passed in explicitly, so
			// PrintEkOrVkBeleg skips its own database check.
			var sc = GetScAusweisen(beleg);

			if (druckbeleg.Original)
			{
				// Only this original pass receives the PDF name. Both passes print (print=true,
				// export=false) and use Berichtname as both the form variant and the report name.
				PrintEkOrVkBeleg(beleg.Belegart.Erfassungsart, beleg.Handle, titel, beleg.Belegjahr, beleg.Belegnummer,
					druckbeleg.Berichtname, druckbeleg.Berichtname, true, false,
					"", druckbeleg.Drucker1, druckbeleg.Drucker2, druckbeleg.Drucker3,
					druckbeleg.Fach1, druckbeleg.Fach2, druckbeleg.Fach3,
					1, false, beleg.Sprache, pdfFileName, sc);
			}
			if (n > 0)
			{
				// Copies pass: n copies with kopie=true and no PDF name.
				PrintEkOrVkBeleg(beleg.Belegart.Erfassungsart, beleg.Handle, titel, beleg.Belegjahr, beleg.Belegnummer,
					druckbeleg.Berichtname, druckbeleg.Berichtname, true, false,
					"", druckbeleg.Drucker1, druckbeleg.Drucker2, druckbeleg.Drucker3,
					druckbeleg.Fach1, druckbeleg.Fach2, druckbeleg.Fach3,
					n, true, beleg.Sprache, null, sc);
			}
			if (isDMS)
			{
				//90981 - Archivierung dorthin auslagern!
				var dms = new DmsHelper();
				// Runs after both print passes, with the PDF path built above.
				dms.ArchiviereBeleg(
					mandant, 
					beleg, 
					pdfFileName, 
					druckbeleg.Berichtname, 
					dmsArchive);
			}
		}

		/// <summary>
		/// Tatsächliche Druckausgabe über Stapel an den RV.
		/// Auch hier ergänzt mit der DMS-Archivierung, anders als im VBA-Code.
		/// </summary>
		/// <param name="druckbeleg">Aus dem Beleg-Druck-Zeit-Kennzeichen nach 6 = Druckt angefragt</param>
		/// <param name="druckindex"> Aus dem Beleg-Druck-Zeit-Kennzeichen</param>
		/// <param name="berichtname"> Aus dem Beleg-Druck-Zeit-Kennzeichen</param>
		public void PrintFromStapel(Mandant mandant, Beleg beleg, short druckbeleg, short druckindex, string berichtname, dynamic dmsArchive = null, bool updateDruckstatus = true, Func<Mandant, Beleg, Druckbeleg, string, string> replaceTitel = null)
		{
			// Looks up the flag row for this document, print definition, type and index that has
			// Druckkennzeichen 6; without such a row nothing is printed and the status is not
			// touched.
			var sql = $@"
				SELECT * 
				FROM KHKDruckbelegeKennzeichen 
				WHERE Mandant = {mandant.Id} 
				AND BelID = {beleg.Handle} 
				AND Druckbeleg = {druckbeleg}
				AND Typ = {(short)beleg.Erfassungsart} 
				AND Druckindex = {druckindex}
				AND Druckkennzeichen = 6";
			var druckbelegTan = 0;
			var exemplare = 0;
			using (var cmd = mandant.MainDevice.ConnectionAdoNet.CreateSqlStringCommand(sql))
			using (var reader = cmd.ExecuteReader())
			{
				if (!reader.Read())
					return; //nichts zum Drucken, d.h. User hat noch keinen Druck im RV angefordert

				druckbelegTan = reader.GetInt32("DruckbelegTAN");
				exemplare = reader.GetInt16("Exemplare");
			}
			// Returns when either the TAN or the copy count is zero; TAN 12 with 0 copies prints
			// nothing.
			if (druckbelegTan * exemplare == 0)
				return; //alles, nur nicht Druck anfordern

			// Loads the extended print definition by its TAN within the document's VKDruckprozess;
			// a missing row ends the method without printing or a status update.
			sql = $@"
				SELECT * 
				FROM KHKDruckprozesseDruckbelege2 
				WHERE TAN = {druckbelegTan}
				AND DruckprozessTAN = {beleg.VKDruckprozess}";

			Druckbeleg druckbelegItem;
			using (var cmd = mandant.MainDevice.ConnectionAdoNet.CreateSqlStringCommand(sql))
			using (var reader = cmd.ExecuteReader())
			{
				if (reader.Read())
				{
					druckbelegItem = new Druckbeleg(reader);
					DruckHelper.DruckbelegZuordnung(mandant, druckbelegItem);
				}
				else
				{
					return; //Abbruch bei Einzweckbelegen ohne Drucker-Zuordnung
				}
			}
			// The copy count from the flag row overrides the one stored in the definition, so
			// InternalPrintBeleg splits original and copies by that count.
			druckbelegItem.Exemplare = exemplare;

			//Und dann wird das tatsächlich ausgegebene Dokument gestartet, respektive PDF im temp-Verzeichnis erzeugt, 
			//exakt dasselbe Vorgehen wie bei PrintBeleg
			InternalPrintBeleg(mandant, beleg, dmsArchive, replaceTitel, druckbelegItem);

			// After printing, the same flag row is set to 7 with today's date as yyyyMMdd and the
			// user name, with single quotes doubled for the SQL literal. With
			// updateDruckstatus=false the row stays at 6, so a later call would print it again.
			if (updateDruckstatus)
			{
				var mitarbeiter = mandant.Benutzer.Name?.Replace("'", "''");
				var updateSql = $@"
					UPDATE KHKDruckbelegeKennzeichen
					SET
					Druckkennzeichen = 7,
					Datum            = '{(DateTime.Today):yyyyMMdd}',
					Mitarbeiter      = '{mitarbeiter}'

					WHERE Mandant    = {mandant.Id} 
					AND   BelID      = {beleg.Handle} 
					AND   Druckbeleg = {druckbeleg}
					AND   Typ        = {(short)beleg.Erfassungsart} 
					AND   Druckindex = {druckindex}";
				var cmd = mandant.MainDevice.ConnectionAdoNet.CreateSqlStringCommand(updateSql);
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Default für sc = null;
		/// </summary>
		public void PrintVkBeleg(VKBelegeItem belegItem, string reportname, bool print, bool export, string exportFile, string printer1 = "", string printer2 = "", string printer3 = "", string fach1 = "", string fach2 = "", string fach3 = "", int exemplare = 1, bool kopie = false, string sprache = "D", string pdfFilename = null)
		{
			// A null item prints nothing; otherwise the entity's values are forwarded to the
			// int-based overload.
			if (belegItem != null)
			{
				PrintVkBeleg(belegItem.BelID, belegItem.Belegart, (int)belegItem.BelegjahrValue, belegItem.BelegnummerValue, belegItem.FormularvarianteValue, reportname, print, export, exportFile, printer1, printer2, printer3, fach1, fach2, fach3, exemplare, kopie, sprache, pdfFilename);
			}
		}

		public void PrintVkBeleg(int belId, string belegart, int belegjahr, int belegnummer, string formularvariante, string reportname, bool print, bool export, string exportFile, string printer1 = "", string printer2 = "", string printer3 = "", string fach1 = "", string fach2 = "", string fach3 = "", int exemplare = 1, bool kopie = false, string sprache = "D", string pdfFilename = null)
		{
			PrintEkOrVkBeleg(Erfassungsart.Verkauf, belId, belegart, belegjahr, belegnummer, formularvariante, reportname, print, export, exportFile, printer1, printer2, printer3, fach1, fach2, fach3, exemplare, kopie, sprache, pdfFilename);
		}
		public void PrintEkBeleg(EKBelegeItem belegItem, string reportname, bool print, bool export, string exportFile, string printer1 = "", string printer2 = "", string printer3 = "", string fach1 = "", string fach2 = "", string fach3 = "", int exemplare = 1, bool kopie = false, string sprache = "D", string pdfFilename = null)
		{
			// A null item prints nothing; otherwise the entity's values are forwarded to the
			// int-based overload.
			if (belegItem != null)
			{
				PrintEkBeleg(belegItem.BelID, belegItem.Belegart, (int)belegItem.BelegjahrValue, belegItem.BelegnummerValue, belegItem.FormularvarianteValue, reportname, print, export, exportFile, printer1, printer2, printer3, fach1, fach2, fach3, exemplare, kopie, sprache, pdfFilename);
			}
		}

		public void PrintEkBeleg(int belId, string belegart, int belegjahr, int belegnummer, string formularvariante, string reportname, bool print, bool export, string exportFile, string printer1 = "", string printer2 = "", string printer3 = "", string fach1 = "", string fach2 = "", string fach3 = "", int exemplare = 1, bool kopie = false, string sprache = "D", string pdfFilename = null)
		{
			PrintEkOrVkBeleg(Erfassungsart.Einkauf, belId, belegart, belegjahr, belegnummer, formularvariante, reportname, print, export, exportFile, printer1, printer2, printer3, fach1, fach2, fach3, exemplare, kopie, sprache, pdfFilename);
		}

		/// <summary>
		/// Core print path for sales and purchase documents. It prepares the dialog closer, a new
		/// view model, the tax-code flag and the parameters, then runs PrintReport.
		/// </summary>
		public void PrintEkOrVkBeleg(Erfassungsart erfassungsart, int belId, string belegart, int belegjahr, int belegnummer, string formularvariante, string reportname, bool print, bool export, string exportFile, string printer1 = "", string printer2 = "", string printer3 = "", string fach1 = "", string fach2 = "", string fach3 = "", int exemplare = 1, bool kopie = false, string sprache = "D", string pdfFilename = null, bool? sc = null)
		{
			_isExport = export;
			_file = exportFile;

			// Stops any closer left from an earlier call before a new one may be created.
			_msgBoxKiller?.StopKilling();
			// Only sales documents look up an account: the invoice recipient, or A0Empfaenger when
			// that is empty. If that account has an e-invoice output or type other than Unbekannt,
			// a closer without a caption filter runs during PrintReport and closes every visible
			// standard dialog of this process.
			var kontoId = erfassungsart== Erfassungsart.Verkauf ? _mandant.MainDevice.Lookup.GetString("ISNULL(NULLIF(Rechnungsempfaenger, ''), A0Empfaenger)", "KHKVKBelege WITH(READUNCOMMITTED)", $"Mandant = {_mandant.Id} AND BelID = {belId}") : null;
			if (kontoId != null)
			{
				var kontokorrentItem = _mandant.MainDevice.Entities.Kontokorrent.GetItem(kontoId, _mandant.Id);
				if (kontokorrentItem != null)
				{
					var auszugabe = ERechnungAusgabe.Unbekannt;
					var rechnungstyp = ERechnungTyp.Unbekannt;
					if (!kontokorrentItem.ERechnungAusgabe.HasValue)
						auszugabe = ERechnungAusgabe.Unbekannt;
					else
						auszugabe = (ERechnungAusgabe)kontokorrentItem.ERechnungAusgabeValue;
					
					if (!kontokorrentItem.ERechnungTyp.HasValue)
						rechnungstyp = ERechnungTyp.Unbekannt;
					else
						rechnungstyp = (ERechnungTyp)kontokorrentItem.ERechnungTypValue;

					if (auszugabe != ERechnungAusgabe.Unbekannt || rechnungstyp != ERechnungTyp.Unbekannt)
					{
						_msgBoxKiller = new MessageBoxKiller();
						_msgBoxKiller.StartKilling();
					}
				}
			}

			// Each call starts on a fresh view model with both handlers attached, replacing the
			// previous instance in _vm.
			_vm = new ReportViewerViewModel();
			_vm.OnPrinting += vmOnPrinting;
			_vm.OnError += vmOnError;

			// When no sc is given, the tax-code display is decided from the document's positions
			// in the database.
			if (!sc.HasValue)
			{
				sc = GetScAusweisen(belId, erfassungsart == Erfassungsart.Verkauf);
			}

			// Null printer and bin names become empty strings before they are put into the
			// parameters.
			printer1 = printer1 ?? string.Empty;
			printer2 = printer2 ?? string.Empty;
			printer3 = printer3 ?? string.Empty;
			fach1 = fach1 ?? string.Empty;
			fach2 = fach2 ?? string.Empty;
			fach3 = fach3 ?? string.Empty;

			GetDefaultNamedParameter(printer1, printer2, printer3, fach1, fach2, fach3, exemplare, !print);
			// The access caption reads "{belegart} {belegjahr}-{belegnummer}", e.g. "Rechnung
			// 24-15"; the info-print, archive-print and final-invoice flags are fixed to false and
			// the change number to 0.
			GetReportNamedParameter(belId, sprache, $"{belegart} {belegjahr}-{belegnummer}", (short)erfassungsart, formularvariante, kopie, false, false, 0, false, sc.Value, reportname, pdfFilename);

			this._vm.ReportName = reportname;
			// Waiting for a print command is tied to export, so vmOnPrinting writes _file only for
			// export jobs.
			this._vm.WaitForPrintCommand = _isExport;
			//AusgabeExport   AusgabeFax      AusgabeMail
			//________________________________________________
			//False           False           False           Nichts
			//False           False           True            Default-Mail
			//False           True            False           Default-Fax
			//False           True            True            ???
			//True            False           False           Export nach Datei
			//True            False           True            Export nach Datei
			//True            True            False           Export nach Datei
			//True            True            True            ???
			//WICHTIG: Achtung Fax ohne Inhalt!!!!
			var arr = _namedParameters.Select(x => $"{x.Name} #|# {x.Value}").ToArray();
			Log.Verbose($"_vm.PrintReport: Report-Parameters ({arr.Length})", new object[] { arr });
			try
			{
				this._vm.PrintReport(_endpointString, _username, _password,
					"Abf", reportname, _namedParameters, sprache,
					false, null, string.Empty);
			}
			finally
			{
				// Stops the closer once PrintReport returns or throws. vmOnError also stops it on
				// the error path.
				_msgBoxKiller?.StopKilling();
			}
		}

		/// <summary>
		/// A null item prints nothing; the access caption passed on is the fixed text "Mahnung".
		/// </summary>
		public void PrintMahnung(MWMahnungenItem mahnungItem, string reportname, bool print, bool export, string exportFile, string printer1 = "", string printer2 = "", string printer3 = "", string fach1 = "", string fach2 = "", string fach3 = "", int exemplare = 1, bool kopie = false, string sprache = "D", string pdfFilename = null)
		{
			if (mahnungItem != null)
			{
				PrintReweBeleg(mahnungItem.TANMahnung, mahnungItem.TANMahnstapel, "Mahnung", reportname, print, export, exportFile, printer1, printer2, printer3, fach1, fach2, fach3, exemplare, sprache, pdfFilename);
			}
		}

		public void PrintReweBeleg(int tanMahnung, int tanMahnstapel, string belegart, string reportname, bool print, bool export, string exportFile, string printer1 = "", string printer2 = "", string printer3 = "", string fach1 = "", string fach2 = "", string fach3 = "", int exemplare = 1, string sprache = "D", string pdfFilename = null)
		{
			// Same sequence as PrintEkOrVkBeleg but without the tax-code check and the dialog
			// closer, and the report is requested with "Rewe" instead of "Abf".
			_isExport = export;
			_file = exportFile;

			_vm = new ReportViewerViewModel();
			_vm.OnPrinting += vmOnPrinting;
			_vm.OnError += vmOnError;

			printer1 = printer1 ?? string.Empty;
			printer2 = printer2 ?? string.Empty;
			printer3 = printer3 ?? string.Empty;
			fach1 = fach1 ?? string.Empty;
			fach2 = fach2 ?? string.Empty;
			fach3 = fach3 ?? string.Empty;

			GetDefaultNamedParameter(printer1, printer2, printer3, fach1, fach2, fach3, exemplare, !print);
			GetReportNamedParameter(tanMahnung, tanMahnstapel, sprache, belegart, reportname, pdfFilename);

			this._vm.ReportName = reportname;
			this._vm.WaitForPrintCommand = _isExport;
			//AusgabeExport   AusgabeFax      AusgabeMail
			//________________________________________________
			//False           False           False           Nichts
			//False           False           True            Default-Mail
			//False           True            False           Default-Fax
			//False           True            True            ???
			//True            False           False           Export nach Datei
			//True            False           True            Export nach Datei
			//True            True            False           Export nach Datei
			//True            True            True            ???
			//WICHTIG: Achtung Fax ohne Inhalt!!!!
			this._vm.PrintReport(_endpointString, _username, _password,
				"Rewe", reportname, _namedParameters, sprache,
				false, null, string.Empty);
		}
		#endregion
		#endregion

		#region helper
		/// <summary>
		/// Siehe Online Hilfe: SC-Ausweisen im ExportParams Objekt nicht mehr relevant, hier aber notwendig
		/// </summary>
		bool GetScAusweisen()
		{
			// Reads setting 40062 of the Mandant; the values 1 and 0 both give true, and any other
			// value gives false.
			var mandKennz = _mandant.MainDevice.ConnectionAdoNet.Lookup.GetInt32("Wert", "KHKMandanten", $"Eigenschaft=40062 and Mandant={_mandant.Id}", 0);
			if (mandKennz == 1)
				return true;
			else if (mandKennz == 0)
				return true;
			else
				return false;
		}

		//Alle Preise in Bruttoausweisung anzeigen oder es gibt zwei Steuercodes!
		bool GetScAusweisen(Beleg beleg)
		{
			// With setting 1 the document decides: true when its Artikel and Artikel2 positions
			// use more than one distinct tax code, so codes 1, 1, 2 give two distinct codes and
			// true. A null document gives true, setting 0 gives true, and any other setting gives
			// false.
			var mandKennz = _mandant.MainDevice.ConnectionAdoNet.Lookup.GetInt32("Wert", "KHKMandanten", $"Eigenschaft=40062 and Mandant={_mandant.Id}", 0);
			if (mandKennz == 1)
			{
				if (beleg == null)
					return true;

				return beleg.Positionen.Where(x => x.Positionstyp == Positionstyp.Artikel || x.Positionstyp == Positionstyp.Artikel2)
							.Select(x => x.Steuercode)
							.Distinct()
							.Count() > 1;
			}
			else if (mandKennz == 0)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Siehe Online Hilfe: SC-Ausweisen im ExportParams Objekt nicht mehr relevant, hier aber notwendig
		/// </summary>
		bool GetScAusweisen(int belId, bool istVerkauf)
		{
			var mandKennz = _mandant.MainDevice.ConnectionAdoNet.Lookup.GetInt32("Wert", "KHKMandanten", $"Eigenschaft=40062 and Mandant={_mandant.Id}", 0);
			if (mandKennz == 1)
			{
				// A belId of zero or less skips the query and returns true.
				if (belId <= 0)
					return true;

				// The IF EXISTS query returns -1 when positions of type 1 or 4 with a non-null tax
				// code use more than one distinct code, otherwise 0. A document without such
				// positions therefore yields 0.
				using var reader = _mandant.MainDevice.ConnectionAdoNet.ExecuteReader($@"
                        IF EXISTS(
	                        SELECT COUNT(DISTINCT BP.Steuercode)
	                        FROM KHK{(istVerkauf ? "VK" : "EK")}BelegePositionen BP WITH(READUNCOMMITTED)
	                        WHERE BP.Mandant = {_mandant.Id} AND BP.BelID = {belId} AND BP.PosType IN (1, 4) AND BP.Steuercode IS NOT NULL
	                        HAVING COUNT(DISTINCT BP.Steuercode) > 1)
                        SELECT HasMultiSCs = -1
                        ELSE
                        SELECT HasMultiSCs = 0");
				// If no row can be read, the result defaults to true.
				if (!reader.Read())
					return true;

				return ConversionHelper.ToBoolean(reader.GetValue("HasMultiSCs"));
			}
			else if (mandKennz == 0)
				return true;
			else
				return false;
		}
		#endregion

		/// <summary>
		/// Matches the parameter list of the int-based PrintVkBeleg and PrintEkBeleg overloads, so
		/// either can be assigned to it.
		/// </summary>
		delegate void PrintMethode(int belId, string belegart, int belegjahr, int belegnummer, string formularvariante, string reportname, bool print, bool export, string exportFile, string printer1 = "", string printer2 = "", string printer3 = "", string fach1 = "", string fach2 = "", string fach3 = "", int exemplare = 1, bool kopie = false, string sprache = "D", string pdfFilename = null);
	}
}
