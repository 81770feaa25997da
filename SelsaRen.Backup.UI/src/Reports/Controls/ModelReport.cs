using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraReports.UI;
using SelsaRen.Backup.UI.Reports.Models;

namespace SelsaRen.Backup.UI.Reports.Controls
{
    /// <summary>
    /// A report made of named bands of text lines: the header (author, legal text, date) and the
    /// sections the reports fill from their models.
    /// </summary>
    public abstract class ModelReport : XtraReport
    {
        /// <summary>The report's bands, made before its data is given (as a designer makes them), so that their
        /// visibility can be set first.</summary>
        protected ModelReport(params string[] bandNames)
        {
            Bands.Add(new Band(BandKind.Detail) { Name = "detail" });
            Bands.Add(new Band(BandKind.ReportHeader) { Name = "reportHeader" });
            foreach (string name in bandNames)
                Bands.Add(new Band(name.StartsWith("gh") ? BandKind.GroupHeader : BandKind.Detail) { Name = name });
        }

        protected void AddHeader(string title, ModelHeader header)
        {
            AddBand(BandKind.ReportHeader, "reportHeader", new[] { title, header.Author, header.Legal, header.Date }.Where(t => !string.IsNullOrEmpty(t)));
        }

        protected void AddBand(BandKind kind, string name, IEnumerable<string> lines)
        {
            var band = Bands.FirstOrDefault(b => b.Name == name);
            if (band == null)
                Bands.Add(band = new Band(kind) { Name = name });
            band.Controls.AddRange(lines.Select(line => new XRLabel { Text = line }));
        }
    }
}
