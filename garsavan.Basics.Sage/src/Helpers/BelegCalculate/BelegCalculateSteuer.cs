/*
 * Holds tax totals per Steuercode (base amount, tax amount and optional rate data) and a list of
 * them. The list supports lookup by code, a sum of the bases and ordering by tax rate, then by
 * code. Both lookups return the first match, so a duplicate Steuercode hides any later entry with
 * the same code.
 */
using garsavan.Basics.Sage.Helpers.BelegCalculate;
using System.Collections.Generic;
using System.Linq;

namespace garsavan.Basics.Sage.Helpers.BelegCalculate
{
    public class BelegCalculateSteuer
    {
        public decimal Basisbetrag { get; set; } = default;
        public decimal Steuerbetrag { get; set; } = default;
        public short Steuercode { get; set; }
        public UmsatzsteuerCalculate UmsatzsteuerCalculate { get; set; }

        public BelegCalculateSteuer(short steuercode)
        {
            Steuercode = steuercode;
        }

        public BelegCalculateSteuer()
        {
        }
    }

    public class BelegCalculateSteuerCollection : List<BelegCalculateSteuer>
    {
        public int GetIndexBySteuercode(short steuercode)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Steuercode == steuercode) return i;
            }

            // -1 means no entry has this code. GetItemBySteuercode returns null in the same case.
            return -1;
        }

        public BelegCalculateSteuer GetItemBySteuercode(short steuercode)
            => this.FirstOrDefault(x => x.Steuercode == steuercode);

        public void Sort() => this.Sort(new BelegSteuerComparer());

        /// <summary>
        /// Only Basisbetrag is added and Steuerbetrag is ignored. An empty list gives 0.
        /// </summary>
        public decimal SummeSteuerbasis()
        {
            decimal summe = default;
            foreach (BelegCalculateSteuer item in this)
            {
                summe += item.Basisbetrag;
            }

            return summe;
        }

        /// <summary>
        /// Any exception thrown during sorting, including one from the comparer, is reported as
        /// false and not rethrown.
        /// </summary>
        public bool TrySort()
        {
            try
            {
                Sort();
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        class BelegSteuerComparer : IComparer<BelegCalculateSteuer>
        {
            public int Compare(BelegCalculateSteuer x, BelegCalculateSteuer y)
            {
                // Null entries sort before every non-null entry.
                if (x == null && y == null)
                    return 0;
                else if (x == null)
                    return -1;
                else if (y == null)
                    return 1;

                // A missing UmsatzsteuerCalculate counts as rate 0, so that entry sorts among the
                // rate-0 entries by code. For example, entries with rate 19 and code 1 and with
                // rate 7 and code 2 sort as code 2, then code 1.
                decimal xSteuersatz = x.UmsatzsteuerCalculate?.Steuersatz ?? default;
                decimal ySteuersatz = y.UmsatzsteuerCalculate?.Steuersatz ?? default;

                if (xSteuersatz > ySteuersatz) return 1;
                else if (xSteuersatz < ySteuersatz) return -1;
                else if (x.Steuercode > y.Steuercode) return 1;
                else if (x.Steuercode < y.Steuercode) return -1;
                else return 0;
            }
        }
    }
}
