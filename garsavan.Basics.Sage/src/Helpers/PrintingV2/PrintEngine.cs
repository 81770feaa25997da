/*
 * Drives one report print or PDF export through a report viewer view model and turns its
 * asynchronous events into a bool result with collected errors and warnings. The constructor wires
 * the view model's OnPrinting, OnPrintComplete and OnError events, and OnSendDms when present, to
 * handlers on this instance. PrintReport or PrintReportAsync then validates the options, merges
 * caller-added named parameters with built-in ones, starts the print and polls IsPrinting until a
 * handler clears it, the caller's token cancels a PDF export, or the timeout elapses. In PDF
 * export mode OnPrinting writes the file and records it in the print options, and OnSendDms can
 * then archive that file. ErrorCollection and WarningCollection are replaced at the start of each
 * run, and IsPrinting is the shared flag that every completion path clears.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using System.Text;
using garsavan.Logging;
using Sagede.Core.Data;
using Sagede.Core.Tools;
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Shared;
using Sagede.OfficeLine.Wawi.BelegEngine;
using Sagede.OfficeLine.Wawi.Utilities;
using Sagede.Shared.DMS14;
using Sagede.Shared.RealTimeData.Common;
using Sagede.Shared.RealTimeData.Common.Enumerations;
using Sagede.Shared.ReportViewerControl;
using Sagede.OfficeLine.Shared.ServerConfiguration;
using Sagede.OfficeLine.Wawi.Tools;


namespace garsavan.Basics.Sage.Helpers.PrintingV2
{
    public class PrintEngine
    {
        /// <summary>
        /// Created once in Init and reused by every print call, so its event subscriptions are made
        /// only once per engine.
        /// </summary>
        private ReportViewerViewModel _reportViewerViewModel;

        private readonly PrintEngineOptions _printoptions;

        private readonly SageBelegPrintOptions _belegoptions;

        /// <summary>
        /// Built in Init from the server's HTTPS endpoint plus the dataset name, and passed
        /// unchanged to every PrintReport call.
        /// </summary>
        private string _endpointString;


        /// <summary>
        /// Caller-supplied parameters keyed by name. BuildNamedParameters merges the built-in
        /// parameters into it without overwriting, so an entry added here before printing wins over
        /// a built-in one of the same name. It is emptied after a run that completes or is
        /// cancelled, but kept after a validation failure or a timeout.
        /// </summary>
        public Dictionary<string, NamedParameter> NamedParameters { get; set; } = new Dictionary<string, NamedParameter>();

        /// <summary>
        /// Replaced with a new list at the start of each run, so a reference taken earlier keeps
        /// the old run's errors; any entry makes the run return false.
        /// </summary>
        public List<Exception> ErrorCollection { get; set; } = new List<Exception>();

        /// <summary>
        /// Holds errors that OnError downgraded because SupressMissingEInvoiceExportPathException
        /// is set; warnings never make a run fail.
        /// </summary>
        public List<Exception> WarningCollection {get; set; } = new List<Exception>();


        public bool HasErrors => ErrorCollection.Count > 0;

        public bool HasWarnings => WarningCollection.Count > 0;

        /// <summary>
        /// True from the moment the print is started until OnPrintComplete, a non-suppressed
        /// OnError, a missing export file name, cancellation or the timeout sets it back to false.
        /// The polling loop in PrintReportAsyncInternal runs only while it is true. If it is
        /// already true when a run starts, the view model is not asked to print again and the run
        /// only waits.
        /// </summary>
        public bool IsPrinting { get; set; }

        /// <summary>
        /// Only printoptions is checked for null; belegoptions is stored as given and read later by
        /// validation, parameter building and the event handlers. Init runs last because it reads
        /// the print mode and the Mandant from the options.
        /// </summary>
        public PrintEngine(PrintEngineOptions printoptions, SageBelegPrintOptions belegoptions)
        {
            _printoptions = printoptions;
            _belegoptions = belegoptions;
            if (_printoptions == null)
            {
                throw new Exception("Invalid PrintHelperOptions Object. Object is null.");
            }

            Init();
        }

        /// <summary>
        /// Adds to this engine's NamedParameters dictionary using the rules of the dictionary
        /// overload.
        /// </summary>
        public bool TryAddNamedParameter(NamedParameter parameter, bool replace = false)
        {
            return TryAddNamedParameter(NamedParameters, parameter, replace);
        }

        /// <summary>
        /// With replace, any entry of the same name is removed and the new one is added, always
        /// returning true. Without it, the parameter is added only when its name is absent;
        /// otherwise the existing entry stays, a verbose line is logged and false is returned.
        /// Example: adding "$Copies" twice without replace keeps the first value and returns false
        /// the second time.
        /// </summary>
        public bool TryAddNamedParameter(Dictionary<string, NamedParameter> namedParameters, NamedParameter parameter, bool replace = false)
        {
            if (replace)
            {
                if (namedParameters.ContainsKey(parameter.Name))
                {
                    namedParameters.Remove(parameter.Name);
                }

                namedParameters.Add(parameter.Name, parameter);
                return true;
            }

            if (!namedParameters.ContainsKey(parameter.Name))
            {
                namedParameters.Add(parameter.Name, parameter);
                return true;
            }
            Log.Verbose("PrintEngine TryAddNamedParameter Adding Parameter " + parameter.Name + " failed");
            return false;
        }

        /// <summary>
        /// Same rules for a NamedParameters collection, which is searched linearly by Name; with
        /// replace only the first entry of that name is removed before the new one is appended, so
        /// further entries with the same name stay.
        /// </summary>
        public bool TryAddNamedParameter(NamedParameters namedParameters, NamedParameter parameter, bool replace = false)
        {
            if (replace)
            {
                var existing = namedParameters.FirstOrDefault(x => x.Name == parameter.Name);
                if (existing != null)
                {
                    namedParameters.Remove(existing);
                }

                namedParameters.Add(parameter);
                return true;
            }

            if (namedParameters.All(x => x.Name != parameter.Name))
            {
                namedParameters.Add(parameter);
                return true;
            }
            Log.Verbose("PrintEngine TryAddNamedParameter Adding Parameter " + parameter.Name + " failed");
            return false;
        }


        /// <summary>
        /// Awaits the same internal routine as PrintReport without blocking the calling thread.
        /// </summary>
        public async Task<bool> PrintReportAsync(string reportname)
        {
            bool res = await PrintReportAsyncInternal(reportname);
            return res;
        }

        public bool PrintReport(string reportname)
        {
            Log.Verbose("PrintEngine PrintReport, vor Task.Run(() => PrintReportAsyncInternal(reportname))");
            // Runs the routine on a thread-pool thread and blocks on Result until it finishes, so
            // the awaits inside do not need the calling thread; an exception thrown inside reaches
            // the caller wrapped in an AggregateException.
            bool res = Task.Run(() => PrintReportAsyncInternal(reportname)).Result;
            Log.Verbose("PrintEngine PrintReport, nach Task.Run(() => PrintReportAsyncInternal(reportname)), Ergebnis war  " + res);
            return res;
        }

        private async Task<bool> PrintReportAsyncInternal(string reportName)
        {
            // Fresh lists per run, so Validate and this run's event handlers start from empty
            // collections.
            ErrorCollection = new List<Exception>();
            WarningCollection = new List<Exception>();

            // Validation errors are already in ErrorCollection; on failure no parameters are built
            // and the view model is not touched.
            bool valid = Validate(reportName);
            if (!valid)
            {
                Log.Error("PrintEngine PrintReportAsyncInternal after Validate: Validation failed. See ErrorCollection");
                return false;
            }

            _reportViewerViewModel.ReportName = reportName;
            // Merges caller parameters with the built-in ones; see BuildNamedParameters for which
            // value wins on a name clash.
            var namedParams = BuildNamedParameters();

            // automatisch die MessageBox schließen nur bei E-Rechnung
            MessageBoxKiller killer = null;
            try
            {
                // The dialog closer runs only when an e-invoice output mode or an e-invoice type
                // is set, the same condition OnPrinting uses to choose ExportPdf; with a null
                // caption filter it closes every visible standard dialog of this process while
                // printing.
                if (_belegoptions.ERechnungAusgabe != ERechnungAusgabe.kein || _belegoptions.ERechnungTyp != ERechnungTyp.Ohne)
                {
                    killer = new MessageBoxKiller();
                    killer.StartKilling(null);
                }
                Task allyouneed;
                // Skipped when a previous run left IsPrinting true; this run then only waits for
                // that flag.
                if (!IsPrinting)
                {
                    // Each parameter is logged as "Name #|# Value", for example "$Copies #|# 2".
                    string[] groovy = namedParams.Select(x => x.Name + " #|# " + x.Value).ToArray();
                    Log.Verbose($"_reportViewerViewModel.PrintReport: Report-Parameters ({groovy.Length})", new object[] { groovy });

                    // Starts printing and returns before the print is done; completion and
                    // failures arrive later through the event handlers wired in Init.
                    _reportViewerViewModel.PrintReport(_endpointString,
                        _printoptions.Username,
                        _printoptions.Password,
                        _printoptions.ApplicationId,
                        reportName,
                        namedParams,
                        _belegoptions.Sprache);
                    Log.Verbose("PrintEngine PrintReportAsyncInternal Printing to the ViewModel Initialized. Printing works asynchronously");
                    // Set after the call so the polling loop below has something to wait for; the
                    // handlers clear it.
                    IsPrinting = true;
                }

                // Sage-ViewModel, generisch (falls verfügbar)
                CancellationTokenSource cancellationTokenSourceSage = null;
                // The view model's private cancellation source is read by reflection only for PDF
                // export with a caller token; if the field is not found the lookup yields null and
                // the loop below never cancels.
                if (_printoptions.PrintMode == PrintMode.PdfExport)
                {
                    if (_printoptions.CancellationToken != null)
                    {
                        cancellationTokenSourceSage = _reportViewerViewModel.GetType().GetField("_cancellationTokenSource", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(_reportViewerViewModel) as CancellationTokenSource;
                    }
                }

                // The timeout clock starts here, after printing was started; with a
                // PrintingTimeoutMs of 30000 the run gives up after 30 seconds.
                Task timeoutTask = Task.Delay(_printoptions.PrintingTimeoutMs);
                // The polling task finishes only when IsPrinting turns false or after recording a
                // cancellation; it yields after each check instead of sleeping.
                allyouneed = Task.Run(async () =>
                {
                    while (IsPrinting)
                    {
                        // Benutzerabbruch? Fail-safe
                        if (_printoptions.PrintMode == PrintMode.PdfExport)
                        {
                            // Cancels only when the caller's token is requested and the view
                            // model's own source exists and is not yet cancelled, so this branch
                            // runs at most once per source.
                            if (_printoptions.CancellationToken != null && cancellationTokenSourceSage != null && !cancellationTokenSourceSage.IsCancellationRequested
                                && _printoptions.CancellationToken.Value.IsCancellationRequested)
                            {
                                // cancel
                                IsPrinting = false;
                                // ggf. weitere Sage-UI Events entlasten
                                _reportViewerViewModel.WaitForPrintCommand = false;
                                // The view model's Printed and Printing flags are set to false
                                // through reflection, each only when a setter, public or not,
                                // exists and is writable.
                                var printedProperty = _reportViewerViewModel.GetType().GetProperty("Printed", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                                if (printedProperty != null && printedProperty.CanWrite)
                                {
                                    bool printed = _reportViewerViewModel.Printed;
                                    printedProperty.SetValue(_reportViewerViewModel, false);
                                }

                                var printingProperty = _reportViewerViewModel.GetType().GetProperty("Printing", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                                if (printingProperty != null && printingProperty.CanWrite)
                                {
                                    printingProperty.SetValue(_reportViewerViewModel, false);
                                }

                                try
                                {
                                    // Cancel can throw, for example on a disposed source or from a
                                    // registered callback; any such exception is swallowed so the
                                    // cancellation is still recorded below.
                                    cancellationTokenSourceSage.Cancel();
                                }
                                catch
                                {
                                    // no-op
                                }

                                string message = "PrintEngine PrintReportAsyncInternal Printing Operation canceled at " + DateTime.Now.ToLongTimeString();

                                Log.Error(message);

                                // Recording an OperationCanceledException makes the run return
                                // false through HasErrors once the loop has ended.
                                ErrorCollection.Add(new OperationCanceledException(message));
                                break;
                            }
                        }

                        // Task.Yield lets the handlers and other work run between checks; there is
                        // no other pause between iterations.
                        await Task.Yield();
                    }
                });
                // Whichever finishes first wins. On timeout IsPrinting is cleared, which also ends
                // the polling task. Both collections are reset at the
                // next call, so errors from a late loop can land in the new run.
                var completedTask = await Task.WhenAny(allyouneed, timeoutTask);
                // A timeout returns false even when ErrorCollection is empty, and leaves
                // NamedParameters as they were, so a retry sends the same caller parameters.
                if (completedTask == timeoutTask)
                {
                    string message = $"PrintEngine PrintReportAsyncInternal Printing hit the Timeout of {_printoptions.PrintingTimeoutMs}";
                    Log.Error(message);
                    ErrorCollection.Add(new Exception(message));
                    IsPrinting = false;

                    return false;
                }

                // Reached on completion or cancellation; the dictionary, including the merged
                // built-in entries, is emptied so the next run starts from nothing.
                NamedParameters = new Dictionary<string, NamedParameter>();
                // Errors recorded by OnError, OnPrinting, OnSendDms or the cancellation make this
                // false; warnings do not.
                return !HasErrors;
            }
            finally
            {
                // StopKilling sets the stop flag and blocks until the monitor loop finishes its
                // current pass, which is at most one window enumeration plus one 20 ms sleep.
                killer?.StopKilling();
            }
        }

        private string FilePathToFileUri(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentNullException(nameof(path));
            }

            string fullPath = Path.GetFullPath(path);
            var uri = new Uri(fullPath);
            return uri.AbsoluteUri;       // file:///C:/Pfad/Datei.pdf
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, each adding one exception to
        /// ErrorCollection. A forced PDF export for an e-invoice sent by mail returns true at once,
        /// so in that case the export folder is not created here and the report name is not
        /// checked.
        /// </summary>
        private bool Validate(string reportName)
        {
            // Both mail variants block normal printing; only PdfExport combined with ForceExport
            // passes.
            if (_belegoptions.ERechnungAusgabe == ERechnungAusgabe.perMail || _belegoptions.ERechnungAusgabe == ERechnungAusgabe.perMailPdfTaxKnow)
            {
                // Wenn der Export verlangt ist, gibt es hier eine Ausnahme at Sagede.OfficeLine.Wawi.LagerEngine.KontokorrentPerfomer.StornoPerPidAusfuehren(KontokorrentPerfomerParamCollection paramCollection, KontokorrentCollection kontoKorrentCollection)
                // daher soll hier der Export gemacht werden

                if (_printoptions.PrintMode == PrintMode.PdfExport && _printoptions.ForceExport)
                {
                    return true;
                }

                ErrorCollection.Add(
                    new Exception(
                        @"Der Kontokorrent steht auf ERechnunge/XRechnung per Mail. Ein Druck/Export ist nicht möglich (Sage verhindert hier intern das Drucken oder Exportieren.). Für einen Export kann das Flag PrintEngineOptions.ForceExport verwendet werden um einen Export zu forcieren."));
                return false;
            }

            // An e-invoice type without an output mode fails even for PDF export; ForceExport is
            // not consulted here.
            if (_belegoptions.ERechnungTyp != ERechnungTyp.Ohne && _belegoptions.ERechnungAusgabe == ERechnungAusgabe.kein)
            {
                ErrorCollection.Add(
                    new Exception(@"Der Kontokorrent hat einen E-Rechnungstypen aktiv, aber keinen E-Rechnung Ausgabe Modus. Ein Druck ist nicht möglich. Für einen Export kann das Flag PrintEngineOptions.ForceExport verwendet werden um einen Export zu forcieren."));
                return false;
            }

            if (_printoptions.PrintMode == PrintMode.PdfExport)
            {
                try
                {
                    // CreateDirectory does nothing if the folder already exists; any failure,
                    // including a null ExportFolder or missing rights, is recorded and ends
                    // validation.
                    Directory.CreateDirectory(_printoptions.ExportFolder.FullName);
                }
                catch (Exception ex)
                {
                    ErrorCollection.Add(ex);
                    return false;
                }
            }

            // Null and empty names fail; a name made only of spaces passes.
            if (string.IsNullOrEmpty(reportName))
            {
                ErrorCollection.Add(new Exception("Es wurde kein gültiger Report-Name angegeben. Druck kann nicht ausgeführt werden."));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Built-in printer parameters come first, then the document parameters, and each is added
        /// to NamedParameters only if its name is not there yet. A parameter the caller added
        /// beforehand therefore overrides a built-in one; for example a caller "$Copies" of "3"
        /// stays even when AnzahlKopien is 1. The result is a new NamedParameters collection filled
        /// from the dictionary's values.
        /// </summary>
        private NamedParameters BuildNamedParameters()
        {
            NamedParameters namedParameters = GetDefaultNamedParameter();
            namedParameters.AddRange(GetReportNamedParameters());

            namedParameters.ForEach(x => { TryAddNamedParameter(x); });

            NamedParameters namedparams = new NamedParameters();
            namedparams.AddRange(NamedParameters.Select(x => x.Value));

            Log.Verbose("PrintEngine BuildNamedParameters Named Paramterers Successfully Constructed");

            return namedparams;
        }

        private static string GetUniformResourceLocator(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return fileName;
            }

            if (!fileName.StartsWith(@"\\"))
            {
                fileName = @"\\\" + fileName;
            }

            return "file:" + fileName.Replace("\\", "/");
        }

        /// <summary>
        /// Describes the document to print. Flags are sent as numeric strings, mostly "-1" for true
        /// and "0" for false, while VKIstSchlussrechnungInErfassung uses "1". Example: with
        /// IstKopie true, rpKopieText is "-1" and rpOhneBilder is "0", the reverse of an original.
        /// </summary>
        private IEnumerable<NamedParameter> GetReportNamedParameters()
        {
            var ret = new NamedParameters
            {
                new NamedParameter
                {
                    // BelegId and Aenderungsnummer are sent via ToString and Erfassungsart as its
                    // integer value; Variante falls back to DefaultReport when FormularVariante is
                    // null, empty or whitespace.
                    Name = "BelegHandle",
                    DataType = DataTypeSimple.Numeric,
                    Value = _belegoptions.BelId.ToString()
                },
                new NamedParameter
                {
                    Name = "Erfassungsart",
                    DataType = DataTypeSimple.Numeric,
                    Value = ConversionHelper.ToString((int)_belegoptions.Erfassungsart)
                },
                new NamedParameter
                {
                    Name = "Variante",
                    DataType = DataTypeSimple.String,
                    Value = string.IsNullOrWhiteSpace(_belegoptions.FormularVariante) ? _belegoptions.DefaultReport : _belegoptions.FormularVariante
                },
                new NamedParameter
                {
                    Name = "$AccessCaption",
                    DataType = DataTypeSimple.String,
                    Value = _belegoptions.ReportBezeichnung
                },
                new NamedParameter
                {
                    Name = "$Language",
                    DataType = DataTypeSimple.String,
                    Value = _belegoptions.Sprache
                },
                new NamedParameter
                {
                    Name = "rpKopieText",
                    DataType = DataTypeSimple.Numeric,
                    Value = _printoptions.IstKopie ? "-1" : "0"
                },
                new NamedParameter
                {
                    Name = "rpSprache",
                    DataType = DataTypeSimple.String,
                    Value = _belegoptions.Sprache
                },
                new NamedParameter
                {
                    Name = "rpOhneBilder",
                    DataType = DataTypeSimple.Numeric,
                    Value = _printoptions.IstKopie ? "0" : "-1"
                },
                new NamedParameter
                {
                    Name = "rpSC",
                    DataType = DataTypeSimple.Numeric,
                    Value = _belegoptions.SteuerCodeAusweisen ? "-1" : "0"
                },
                new NamedParameter
                {
                    Name = "IstWebDruck",
                    DataType = DataTypeSimple.Numeric,
                    Value = "0"
                },
                new NamedParameter
                {
                    Name = "Infodruck",
                    DataType = DataTypeSimple.Numeric,
                    Value = _printoptions.IstInfodruck ? "-1" : "0"
                },
                new NamedParameter
                {
                    Name = "Archivdruck",
                    DataType = DataTypeSimple.Numeric,
                    Value = _printoptions.IstArchivdruck ? "-1" : "0"
                },
                new NamedParameter
                {
                    Name = "AenderungsNr",
                    DataType = DataTypeSimple.Numeric,
                    Value = _printoptions.Aenderungsnummer.ToString()
                },
                new NamedParameter
                {
                    Name = "NoSelection",
                    DataType = DataTypeSimple.Numeric,
                    Value = "-1"
                },
                new NamedParameter
                {
                    Name = "rpConnId",
                    DataType = DataTypeSimple.Numeric,
                    Value = "0"
                },
                new NamedParameter
                {
                    Name = "rpCountry",
                    DataType = DataTypeSimple.Numeric,
                    Value = "1"
                },
                new NamedParameter
                {
                    Name = "VKIstSchlussrechnungInErfassung",
                    DataType = DataTypeSimple.Numeric,
                    Value = _belegoptions.IstSchlussrechnungInErfassung ? "1" : "0"
                }
            };

            // Both branches add $IsDMS and $PDFFileName, so the report always receives them; only
            // with DMS archiving do they carry "-1" and the document's FileName.
            if (_belegoptions.DoDmsArchiving)
            {
                ret.Add(new NamedParameter
                {
                    Name = "$IsDMS",
                    DataType = DataTypeSimple.Numeric,
                    Value = "-1"
                });

                ret.Add(new NamedParameter
                {
                    Name = "$PDFFileName",
                    DataType = DataTypeSimple.String,
                    Value = _belegoptions.FileName
                });

            }
            else
            {
                ret.Add(new NamedParameter
                {
                    Name = "$IsDMS",
                    DataType = DataTypeSimple.Numeric,
                    Value = "0"
                });
                ret.Add(new NamedParameter
                {
                    Name = "$PDFFileName",
                    DataType = DataTypeSimple.String,
                    Value = string.Empty
                });
            }

            var namedParameters = ret;
            return namedParameters;
        }

        /// <summary>
        /// Printer and paper-bin settings; the bin values are passed through as the given strings,
        /// and $SuppressDefaultPrint is declared Boolean but still uses "-1" and "0".
        /// </summary>
        private NamedParameters GetDefaultNamedParameter()
        {
            NamedParameters namedParameters = new NamedParameters
            {
                new NamedParameter
                {
                    Name = "$SuppressDefaultPrint",
                    DataType = DataTypeSimple.Boolean,
                    Value = _printoptions.SupressDefaultPrint ? "-1" : "0"
                },
                new NamedParameter
                {
                    Name = "$StandardPrinter",
                    DataType = DataTypeSimple.String,
                    Value = _printoptions.Printer1
                },
                new NamedParameter
                {
                    Name = "$PaperBin2Printer",
                    DataType = DataTypeSimple.String,
                    Value = _printoptions.Printer2
                },
                new NamedParameter
                {
                    Name = "$PaperBin3Printer",
                    DataType = DataTypeSimple.String,
                    Value = _printoptions.Printer3
                },
                new NamedParameter
                {
                    Name = "$PaperBin1",
                    DataType = DataTypeSimple.Numeric,
                    Value = _printoptions.Fach1
                },
                new NamedParameter
                {
                    Name = "$PaperBin2",
                    DataType = DataTypeSimple.Numeric,
                    Value = _printoptions.Fach2
                },
                new NamedParameter
                {
                    Name = "$PaperBin3",
                    DataType = DataTypeSimple.Numeric,
                    Value = _printoptions.Fach3
                },
                new NamedParameter
                {
                    Name = "$Copies",
                    DataType = DataTypeSimple.Numeric,
                    Value = _printoptions.AnzahlKopien.ToString()
                }
            };
            return namedParameters;
        }

        /// <summary>
        /// Closes standard dialog windows of the current process on a background task until
        /// stopped, so a dialog raised during an e-invoice print does not wait for user input.
        /// </summary>
        class MessageBoxKiller
        {
            // ----------------------- Win32 APIs -----------------------
            [DllImport("user32.dll", SetLastError = true)]
            private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

            [DllImport("user32.dll", SetLastError = true)]
            private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

            [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
            private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

            [DllImport("user32.dll", SetLastError = true)]
            private static extern bool IsWindowVisible(IntPtr hWnd);

            [DllImport("user32.dll", CharSet = CharSet.Unicode)]
            private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpWindowText, int nMaxCount);

            /// <summary>
            /// SendMessage blocks until the target window has handled the message.
            /// </summary>
            [DllImport("user32.dll")]
            private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

            // ----------------------- Constants -----------------------
            private const int WM_CLOSE = 0x0010;

            // Standard-MessageBox
            private const string DIALOG_CLASS = "#32770";

            // ----------------------- Callback Delegate -----------------------
            private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

            /// <summary>
            /// Volatile so the monitor task sees the write from StopKilling instead of a cached
            /// value.
            /// </summary>
            private volatile bool _shouldStop;
            /// <summary>
            /// Null until StartKilling runs; StopKilling tolerates that.
            /// </summary>
            private Task _killerTask;

            /// <summary>
            /// A null or empty filter matches every dialog; otherwise only dialogs whose title
            /// contains the filter text, compared case-sensitively, are closed.
            /// </summary>
            public void StartKilling(string captionFilter = null)
            {
                _shouldStop = false;
                _killerTask = Task.Run(() => MonitorLoop(captionFilter));
            }

            /// <summary>
            /// Sets the flag, then blocks until the loop notices it after its current enumeration
            /// and sleep.
            /// </summary>
            public void StopKilling()
            {
                _shouldStop = true;
                _killerTask?.Wait();
            }

            private void MonitorLoop(string captionFilter)
            {
                // Compared with each window's owning process id so windows of other processes are
                // never touched.
                uint myPid = (uint)Process.GetCurrentProcess().Id;

                while (!_shouldStop)
                {
                    // EnumWindows calls the lambda for each top-level window; every branch returns
                    // true to keep the enumeration going, so one pass can close several dialogs.
                    EnumWindows((hWnd, lParam) =>
                    {
                        // 1) Prozess prüfen
                        GetWindowThreadProcessId(hWnd, out uint windowPid);
                        if (windowPid != myPid)
                            return true;

                        // 2) Sichtbar?
                        if (!IsWindowVisible(hWnd))
                            return true;

                        // 3) Window-Class prüfen
                        var cls = new StringBuilder(256);
                        // Class names up to 255 characters fit the buffer; a longer name is cut
                        // off and cannot equal the short dialog class name.
                        GetClassName(hWnd, cls, cls.Capacity);
                        if (cls.ToString() != DIALOG_CLASS)
                            return true;

                        // 4) Optional: Caption filtern
                        if (!string.IsNullOrEmpty(captionFilter))
                        {
                            var title = new StringBuilder(256);
                            GetWindowText(hWnd, title, title.Capacity);
                            if (!title.ToString().Contains(captionFilter))
                                return true;
                        }

                        // 5) MessageBox schließen
                        SendMessage(hWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);

                        return true; // weitere Fenster prüfen
                    }, IntPtr.Zero);

                    // Pause between passes; a dialog that appears is found on the next pass,
                    // roughly 20 ms later.
                    Thread.Sleep(20); // dynamisch kurz halten
                }
            }
        }

        /// <summary>
        /// Runs once from the constructor: it subscribes the handlers, adds the DMS handler if the
        /// event exists, sets WaitForPrintCommand from the print mode and builds the endpoint
        /// string from the server configuration.
        /// </summary>
        private void Init()
        {
            _reportViewerViewModel = new ReportViewerViewModel();
            _reportViewerViewModel.OnPrinting += OnPrinting;
            _reportViewerViewModel.OnPrintComplete += OnPrintComplete;
            _reportViewerViewModel.OnError += OnError;

            // OnSendDms is looked up by name through reflection; if the view model has no such
            // event, DMS archiving never runs. The private handler is found with NonPublic binding
            // and bound to this instance, and Delegate.CreateDelegate throws if its signature
            // cannot bind to the event's handler type.
            var dmsEvent = _reportViewerViewModel.GetType().GetEvent("OnSendDms");
            if (dmsEvent != null)
            {
                var handler = this.GetType().GetMethod("OnSendDms", BindingFlags.NonPublic | BindingFlags.Instance);
                var del = Delegate.CreateDelegate(dmsEvent.EventHandlerType, this, handler);
                dmsEvent.AddEventHandler(_reportViewerViewModel, del);
            }

            // OnPrinting only exports when this is true, so this flag routes PDF export mode into
            // the export path.
            _reportViewerViewModel.WaitForPrintCommand = _printoptions.PrintMode == PrintMode.PdfExport;
            var endpoint = ServerConfigurationProxy.GetSDataHttpsEndpoint(_printoptions.Mandant.Credential.UseIntegratedSecurity);
            // Example: endpoint address "<address>" and dataset "Demo" give
            // "<address>/ol/ControlCenterData/Demo".
            _endpointString = string.Join("/", new[] { endpoint.Address, "ol", "ControlCenterData", _printoptions.Mandant.DatasetName });
            
            Log.Verbose("PrintEngine Init: Init Completed. Endpoint-String '" + _endpointString + "'");
        }

        /// <summary>
        /// Archives the exported PDF when archiving is requested and the view model reports it is
        /// printing. It needs a DMS link or a DMS user, and an export file that exists, which
        /// OnPrinting sets after a successful export. With a link, a helper created without
        /// credentials archives outside any try block; with only a user, a credentialed helper
        /// archives only if it reports an active archive, and its exceptions go to ErrorCollection.
        /// </summary>
        private void OnSendDms(object sender, object e)
        {
            if (!_belegoptions.DoDmsArchiving || !_reportViewerViewModel.Printing)
            {
                return;
            }

            // Fails only when both are missing; a link alone or a user alone is enough.
            if (!_belegoptions.HasDmsLink && string.IsNullOrEmpty(_belegoptions.DmsUser))
            {
                string message = "PrintEngine OnSendDms DoDmsArchiving ist aktiv, es ist allerdings kein DMS Link oder Dms Anmeldedaten verfügbar. DMS Archivierung kann nicht durchgeführt werden. Bitte setzten Sie den DMS Link im SageBelegPrintOptions objekt";
                ErrorCollection.Add(new Exception(message));
                garsavan.Logging.Log.Error(message);
                return;
            }

            // With no export file there is nothing to archive either.
            if (_printoptions.ExportFile?.Exists != true)
            {
                string message = "PrintEngine OnSendDms Der Ermittelte Pfad für die angeforderte Archivierung ist: '" + _printoptions.ExportFileName + "'. Diese Datei scheint nicht zu existieren oder der Pfad ist nicht erreichbar";
                ErrorCollection.Add(new Exception(message));
                garsavan.Logging.Log.Error(message);
                return;
            }

            // The link path wins when both a link and a user are present, and it uses the Mandant
            // from the print options, while the credential path below uses the one from the
            // document options.
            if (_belegoptions.HasDmsLink)
            {
                garsavan.Logging.Log.Verbose("DMS-Teil ohne Credentials aber mit Link");

                DmsHelper dmsHelperToken = new DmsHelper();
                dmsHelperToken.ArchiviereBeleg(_printoptions.Mandant, _belegoptions.Beleg, _printoptions.ExportFile?.FullName, _belegoptions.ReportBezeichnung,_belegoptions.DmsArchiveLink);

                return;
            }

            try
            {
                garsavan.Logging.Log.Verbose("DMS-Teil mit Credentials, User " + _belegoptions.DmsUser);

                DmsHelper dmsHelper = new DmsHelper(_belegoptions.Mandant, _belegoptions.DmsUser, _belegoptions.DmsPassword);
                garsavan.Logging.Log.Verbose("DMS-Archiv aktiv: " + (dmsHelper.HasActiveArchive ? "Ja" : "Nein"));

                if (dmsHelper.HasActiveArchive)
                {
                    dmsHelper.ArchiviereBeleg(_belegoptions.Mandant, _belegoptions.Beleg, _printoptions.ExportFile.FullName, _belegoptions.ReportBezeichnung);
                }
            }
            catch (Exception exc)
            {
                Log.Verbose("DMS-Teil Catch-Block", exc);
                ErrorCollection.Add(exc);
            }
        }
        
        /// <summary>
        /// Clearing IsPrinting ends the polling loop so the run returns its normal result.
        /// </summary>
        private void OnPrintComplete(object sender, EventArgs e)
        {
            Log.Verbose("PrintEngine OnPrintComplete: Print Completed");
            IsPrinting = false;
        }

        /// <summary>
        /// Decides whether a view model error fails the run. All three downgrade rules need
        /// SupressMissingEInvoiceExportPathException; a downgraded error goes to WarningCollection
        /// and leaves IsPrinting untouched, so the run keeps waiting. Anything else is added to
        /// ErrorCollection and clears IsPrinting, which ends the run with false.
        /// </summary>
        private void OnError(object sender, Sagede.Shared.RealTimeData.Common.EventArgs<Exception> e)
        {
            // A null belegoptions counts as no suppression.
            bool supress = _belegoptions?.SupressMissingEInvoiceExportPathException ?? false;

            if (supress)
            {
                // MissingEInvoiceExportPathException
                if (e.Value is MissingEInvoiceExportPathException x)
                {
                    WarningCollection.Add(x);
                    Log.Warning($"Achtung (der Druck/Export wird NICHT verhindert, da SupressMissingEInvoiceExportPathException auf True steht in den Beleg-Options des PrintHelpers; siehe auch WarningCollection): {x.Message}\r\n\r\n{x}");
                    return;
                }
            }

            if (supress && _belegoptions.IsERechnungRelevant)
            {
                // Only a DirectoryNotFoundException whose stack trace passes through
                // ReportViewerViewModel.ExportPdf is downgraded here; other missing-directory
                // errors fall through to the later checks.
                if (e.Value is DirectoryNotFoundException dirNotFound && dirNotFound.StackTrace.Contains("Sagede.Shared.ReportViewerControl.ReportViewerViewModel.ExportPdf("))
                {
                    WarningCollection.Add(dirNotFound);
                    Log.Warning($"Achtung (der Druck/Export wird NICHT verhindert, da SupressMissingEInvoiceExportPathException auf True steht in den Beleg-Options des PrintHelpers; siehe auch WarningCollection): {dirNotFound.Message}\r\n\r\n{dirNotFound}");
                    return;
                }
            }

            // #80427 Ist auch eine Warning
            if (supress && _belegoptions.IsERechnungRelevant && File.Exists(BuildExportFileName()))
            {
                // die Datei wurde erzeugt, der Fehler wird nur als Warnung abgelegt
                WarningCollection.Add(e.Value);
                Log.Warning($"Achtung (der Druck/Export wird NICHT verhindert, da SupressMissingEInvoiceExportPathException auf True steht in den Beleg-Options des PrintHelpers; siehe auch WarningCollection): {e.Value.Message}\r\n\r\n{e.Value}");
                return;
            }

            Log.Verbose("PrintEngine OnPrintComplete: Collecting Error");
            // Reached by every error not downgraded above.
            ErrorCollection.Add(e.Value);
            IsPrinting = false;
        }

        /// <summary>
        /// Joins the export folder and FileName; Path.Combine returns FileName alone when it is a
        /// rooted path. Example: folder "C:\Export" and "RE-1001.pdf" give "C:\Export\RE-1001.pdf".
        /// </summary>
        private string BuildExportFileName()
        {
            // Ziel-Dateinamen inkl. Ordner
            string exportFileName = Path.Combine(_printoptions.ExportFolder.FullName, _belegoptions.FileName);
            Log.Verbose("PrintEngine BuildExportFileName Export Filename generated: " + exportFileName);
            return exportFileName;
        }

        /// <summary>
        /// Performs the actual PDF export when the view model waits for a print command in
        /// PdfExport mode, and does nothing otherwise. The e-invoice path calls ExportPdf and
        /// judges success by the file's existence, while the plain path uses Export's return value.
        /// A failed export only logs a warning and does not clear IsPrinting, so the run still
        /// waits for the completion or error event or the timeout.
        /// </summary>
        private void OnPrinting(object sender, EventArgs e)
        {
            if (_reportViewerViewModel.WaitForPrintCommand && _printoptions.PrintMode == PrintMode.PdfExport)
            {
                string[] groovy = _reportViewerViewModel.ReportNamedParameters.Select(x => x.Name + " #|# " + x.Value).ToArray();
                Log.Verbose($"ReportViewerViewModel.OnPrinting: Report-Parameters ({groovy.Length})", new object[] { groovy });

                // With no file name nothing is exported, an error is recorded and the wait ends.
                if (string.IsNullOrEmpty(_belegoptions.FileName))
                {
                    string message = "PrintHelperV2.InitReportViewer Der Druck als PDF wurde angefordert, es wurde aber keine FileName Parameter in den Options gefüllt. PDF erstellung kann nicht durchgeführt werden";
                    Log.Error(message);
                    ErrorCollection.Add(new Exception(message));
                    IsPrinting = false;
                    return;
                }

                // Ziel-Dateinamen inkl. Ordner
                string exportFileName = BuildExportFileName();
                // Creates the folder of the final path, which also covers a FileName that contains
                // subfolders below the export folder.
                Directory.CreateDirectory(Path.GetDirectoryName(exportFileName));

                bool success;
                bool zuPrinter = false;

                // Same e-invoice condition that started the dialog closer in
                // PrintReportAsyncInternal.
                if (_belegoptions.ERechnungAusgabe != ERechnungAusgabe.kein || _belegoptions.ERechnungTyp != ERechnungTyp.Ohne)
                {
                    
                    _reportViewerViewModel.ExportPdf(exportFileName, false, false);
                    success = File.Exists(exportFileName);
                }
                else
                {
                    success = _reportViewerViewModel.Export(exportFileName);
                }

                if (!success)
                {
                    Log.Warning("PrintHelperV2.InitReportViewer Der Export des ReportViewerViewModel gab False zurück, somit ist der Export fehlgeschlagen");
                }

                // ExportFile is set only when the file exists, which is the precondition OnSendDms
                // checks before archiving; otherwise the earlier value is left in place.
                var exportedFile = new FileInfo(exportFileName);
                if (exportedFile.Exists)
                {
                    _printoptions.ExportFile = exportedFile;
                }
            }
        }
    }

}
