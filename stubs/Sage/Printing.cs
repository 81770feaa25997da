// Stands in for Sage 100 (Office Line): the report viewer (Sagede.Shared.ReportViewerControl), the
// application server's configuration (Sagede.OfficeLine.Shared.ServerConfiguration, and as
// Sagede.ApplicationServer.Common names it) and the
// e-invoice settings the printing code reads. No report server runs here: a report asked for ends
// in OnError (the server is not reached) and OnPrintComplete, and nothing is printed or exported.
using System;
using System.Linq;
using System.Security;
using System.Threading;
using Sagede.Shared.RealTimeData.Common;

namespace Sagede.Shared.ReportViewerControl
{
    public class ReportViewerViewModel
    {
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        public event EventHandler OnPrinting;
        public event EventHandler OnPrintComplete;
        public event EventHandler<EventArgs<Exception>> OnError;
        public string ReportName { get; set; }
        public bool WaitForPrintCommand { get; set; }
        public bool Printed { get; set; }
        public bool Printing { get; set; }
        public NamedParameters ReportNamedParameters { get; private set; } = new NamedParameters();

        public void PrintReport(string endpoint, string user, SecureString password, string application, string report,
            NamedParameters parameters, string language, bool preview = false, object printer = null, string printerName = "")
        {
            ReportNamedParameters = parameters;
            OnError?.Invoke(this, new EventArgs<Exception>(new InvalidOperationException($"Der Berichtsserver {endpoint} ist nicht erreichbar ({report})")));
            OnPrintComplete?.Invoke(this, EventArgs.Empty);
        }

        public bool Export(string file) => false;
        public void ExportPdf(string file, bool open, bool withAttachments) { }
    }
}

namespace Sagede.OfficeLine.Shared.ServerConfiguration
{
    public class Endpoint
    {
        public string Address { get; set; }
    }

    /// <summary>The application server is this machine.</summary>
    public static class ServerConfigurationProxy
    {
        public static Endpoint GetSDataHttpsEndpoint(bool integratedSecurity) => new Endpoint { Address = "https://" + Environment.MachineName + "/sdata" };
    }
}

namespace Sagede.ApplicationServer.Common
{
    public static class ServerConfiguration
    {
        public static class ServerConfigurationProxy
        {
            public static Sagede.OfficeLine.Shared.ServerConfiguration.Endpoint GetSDataHttpsEndpoint(bool integratedSecurity) =>
                Sagede.OfficeLine.Shared.ServerConfiguration.ServerConfigurationProxy.GetSDataHttpsEndpoint(integratedSecurity);
        }
    }
}

namespace Sagede.OfficeLine.Wawi.BelegEngine
{
    public enum ERechnungTyp { Unbekannt = -1, Ohne = 0, Nicht = Ohne, XRechnung = 1, ZUGFeRD = 2 }
    public enum ERechnungAusgabe { Unbekannt = -1, kein = 0, Nicht = kein, perMail = 1, perMailPdfTaxKnow = 2 }

    public class MissingEInvoiceExportPathException : Exception
    {
        public MissingEInvoiceExportPathException(string message) : base(message) { }
    }
}
