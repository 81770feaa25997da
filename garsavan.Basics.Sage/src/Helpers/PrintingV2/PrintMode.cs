using Sagede.OfficeLine.Engine;

namespace garsavan.Basics.Sage.Helpers.PrintingV2
{
    /// <summary>
    /// Print mode for a PainterJob
    /// </summary>
    public enum PrintMode

    {
        /// <summary>
        /// The Sage document will be printed normally. 
        /// </summary>
        Printing,

        /// <summary>
        /// The Sage document will be exported to a pdf.
        /// </summary>
        PdfExport
    }
}
