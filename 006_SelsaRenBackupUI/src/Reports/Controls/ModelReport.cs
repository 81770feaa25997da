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
        protected ModelReport()
        {
            Bands.Add(new Band(BandKind.Detail) { Name = "detail" });
        }

        protected void AddHeader(string title, ModelHeader header)
        {
            AddBand(BandKind.ReportHeader, "reportHeader", new[] { title, header.Author, header.Legal, header.Date }.Where(t => !string.IsNullOrEmpty(t)));
        }

        protected void AddBand(BandKind kind, string name, IEnumerable<string> lines)
        {
            var band = new Band(kind) { Name = name };
            band.Controls.AddRange(lines.Select(line => new XRLabel { Text = line }));
            Bands.Add(band);
        }
    }
}
