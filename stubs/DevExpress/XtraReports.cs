// Stands in for DevExpress XtraReports on plain .NET: a report is a list of bands (by kind and name)
// holding labels; ExportToHtml writes the visible bands' labels as an HTML page, ExportToPdf as the
// text lines of a PDF document (one page per 50 lines, in the report's page size).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace DevExpress.XtraReports.UI
{
    public enum BandKind
    {
        TopMargin,
        ReportHeader,
        PageHeader,
        GroupHeader,
        Detail,
        GroupFooter,
        ReportFooter,
        PageFooter,
        BottomMargin
    }

    public class XRLabel
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class Band
    {
        public Band(BandKind kind)
        {
            Kind = kind;
        }

        public BandKind Kind { get; }
        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public List<XRLabel> Controls { get; } = new List<XRLabel>();
        public XtraReport Report { get; internal set; }
    }

    public class BandCollection : List<Band>
    {
        private readonly XtraReport m_report;

        internal BandCollection(XtraReport report)
        {
            m_report = report;
        }

        /// <summary>The first band of the kind.</summary>
        public Band this[BandKind kind] => this.FirstOrDefault(b => b.Kind == kind);

        public new void Add(Band band)
        {
            band.Report = m_report;
            base.Add(band);
        }
    }

    /// <summary>A report: its bands in order (enumerating a report gives them).</summary>
    public class XtraReport : Component, IEnumerable
    {
        public XtraReport()
        {
            Bands = new BandCollection(this);
        }

        public BandCollection Bands { get; }
        public Margins Margins { get; set; } = new Margins(100, 100, 100, 100);
        public bool Landscape { get; set; }
        public PaperKind PaperKind { get; set; } = PaperKind.A4;
        public int PageWidth { get; set; } = 827;
        public int PageHeight { get; set; } = 1169;

        public IEnumerator GetEnumerator() => Bands.GetEnumerator();

        /// <summary>
        /// Each visible band's labels are written once, in the order the bands were added. No data
        /// source is read, so the Detail band is not repeated per record as in XtraReports, and
        /// page headers and footers are not repeated on each page.
        /// </summary>
        private IEnumerable<string> Lines => Bands.Where(b => b.Visible).SelectMany(b => b.Controls.Where(c => c.Visible).Select(c => c.Text ?? ""));

        public void ExportToHtml(string path)
        {
            var html = new StringBuilder("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"></head><body>\n");
            foreach (var band in Bands.Where(b => b.Visible))
            {
                html.AppendLine("<div>");
                foreach (var label in band.Controls.Where(c => c.Visible))
                    html.AppendLine("<p>" + WebUtility.HtmlEncode(label.Text ?? "") + "</p>");
                html.AppendLine("</div>");
            }
            File.WriteAllText(path, html.Append("</body></html>\n").ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// The PDF holds only the label texts, in Helvetica at fixed line positions. Label bounds,
        /// fonts and the other formatting that XtraReports renders are not used.
        /// </summary>
        public void ExportToPdf(string path)
        {
            // Page size in points (1/72 inch) from hundredths of an inch.
            double width = (Landscape ? PageHeight : PageWidth) * 0.72, height = (Landscape ? PageWidth : PageHeight) * 0.72;
            var pages = Lines.Select((line, index) => new { line, index }).GroupBy(l => l.index / 50, l => l.line).Select(g => g.ToList()).DefaultIfEmpty(new List<string>()).ToList();
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + pages.Count + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
            };
            foreach (var page in pages)
            {
                var content = new StringBuilder("BT /F1 10 Tf 14 TL " + Number(Margins.Left * 0.72) + " " + Number(height - Margins.Top * 0.72) + " Td\n");
                foreach (var line in page)
                    content.Append("(" + line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj T*\n");
                content.Append("ET");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + Number(width) + " " + Number(height) + "] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (objects.Count + 2) + " 0 R >>");
                objects.Add("<< /Length " + Encoding.GetEncoding(1252).GetByteCount(content.ToString()) + " >>\nstream\n" + content + "\nendstream");
            }
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            var encoding = Encoding.GetEncoding(1252);
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(encoding.GetByteCount(pdf.ToString()));
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = encoding.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllBytes(path, encoding.GetBytes(pdf.ToString()));
        }

        private static string Number(double value) => value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
