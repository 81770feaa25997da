/*
 * Plain mutable data holder for one database's aggregated figures: integer counters, long size
 * extremes and a sum, plus two percentages; it contains no logic or validation.
 */
using System;

namespace SelsaRen.Backup.UI.Controls
{
    public class BasicChart
    {
        public String Database { get; set; }

        public int File { get; set; }

        public int Full { get; set; }

        public int TransactionLog { get; set; }

        public int DiffFile { get; set; }

        public int DiffDatabase { get; set; }

        public int Unknown { get; set; }

        public int Disk { get; set; }

        public int Azure { get; set; }

        public int Success { get; set; }

        public int Failed { get; set; }

        public long Max { get; set; }

        public long Min { get; set; }

        public long MaxCompressed { get; set; }

        public long MinCompressed { get; set; }

        public long Sum { get; set; }

        /// <summary>
        /// Both percentages are stored, not derived from Success and Failed, so the code filling
        /// this object must keep them consistent.
        /// </summary>
        public double SucceededPercent { get; set; }

        public double FailedPercent { get; set; }
    }
}
