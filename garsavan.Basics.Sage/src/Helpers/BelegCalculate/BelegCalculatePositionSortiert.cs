/*
 * Holds a list of BelegpositionCalculate items and sorts it in place by GesamtpreisIntern,
 * ascending or descending, through a nested comparer.
 */
using System;
using System.Collections.Generic;

namespace garsavan.Basics.Sage.Helpers.BelegCalculate
{
    public class BelegCalculatePositionSortiert : List<BelegpositionCalculate>
    {
        class GesamtpreisInternComparer : Comparer<BelegpositionCalculate>
        {
            private readonly bool _descending;

            public GesamtpreisInternComparer(bool descending) => _descending = descending;

            public override int Compare(BelegpositionCalculate x, BelegpositionCalculate y)
            {
                // Equal totals give 0, and List.Sort is not stable, so positions with the same
                // GesamtpreisIntern can end up in any order. Negating the result reverses the
                // order when descending.
                int result = x.GesamtpreisIntern > y.GesamtpreisIntern ? 1 : y.GesamtpreisIntern > x.GesamtpreisIntern ? -1 : 0;
                return _descending ? result * -1 : result;
            }
        }

        internal void SortiereNachGesamtpreisIntern(bool descending) => this.Sort(new GesamtpreisInternComparer(descending));
    }
}
