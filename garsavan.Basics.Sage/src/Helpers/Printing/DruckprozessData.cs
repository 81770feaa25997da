/*
 * Holds one print-process entry for a document: its keys, process and document numbers, print
 * settings, copies, date and user. It is a plain data carrier with no logic beyond the derived
 * WartenValue flag.
 */
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Wawi.BelegEngine;
using System;

namespace garsavan.Basics.Sage.Helpers.Printing
{
    [Obsolete("Seit Sage 9.0.8 gibt es in der garsavan.Basics.Sage im Namespace PrintingV2 die neueste, stabilste Version des PrintHelpers; bitte diesen verwenden!")]
    public class DruckprozessData
    {
        public string Belegkennzeichen { get; set; }
        public string Belegart { get; set; }
        public string DruckprozessBezeichnung { get; set; }
        public short Typ { get; set; }
        public int Druckprozess { get; set; }
        public int Druckbeleg { get; set; }
        public short Druckindex { get; set; }
        public short Druckmodus { get; set; }
        public short Warten { get; set; }
        /// <summary>
        /// Any nonzero Warten counts as true, so both -1 and 1 give true and only 0 gives false.
        /// </summary>
        public bool WartenValue => Warten != 0;
        public short Exemplare { get; set; }
        public short Druckkennzeichen { get; set; }       
        public DateTime Datum { get; set; }
        public string Benutzer { get; set; }
    }
}
