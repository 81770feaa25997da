/*
 * Holds print settings for a document, read from one database row through a generic reader and
 * gathered in a plain list type.
 */
using System;
using garsavan.Basics.Sage.Extensions;

namespace garsavan.Basics.Sage.Helpers
{
    public class DruckbelegCollection : System.Collections.Generic.List<Druckbeleg>
    {

    }
    public class Druckbeleg
    {
        public int TAN { get; set; }

        public string Berichtname { get; set; }

        public string Drucker1 { get; set; }

        public string Drucker2 { get; set; }

        public string Drucker3 { get; set; }

        public string Fach1 { get; set; }

        public string Fach2 { get; set; }

        public string Fach3 { get; set; }

        public int Exemplare { get; set; }

        public Boolean Original { get; set; }

        /// <summary>
        /// The constructor fills only TAN, Berichtname, Exemplare and Original from the row. The
        /// printer and tray properties stay null until the caller sets them. Original is true for
        /// any nonzero column value.
        /// </summary>
        public Druckbeleg(Sagede.OfficeLine.Data.IGenericReader r)
        {
            TAN =r.Get<int>("TAN");
            Berichtname = r.Get<string>("BerichtName");
            Exemplare = r.Get<int>("Exemplare");
            Original = r.Get<Int32>("IstErstesExemplarEinOriginal")!=0;
        }
    }


}
