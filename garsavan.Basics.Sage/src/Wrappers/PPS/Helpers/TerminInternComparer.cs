using System;
using System.Collections.Generic;

namespace garsavan.Basics.Sage.Wrappers.PPS.Helpers
{
    /// <summary>
    /// Der  TerminInternComperer der  SortedList wird benötigt, um auch gleiche Terminzeitpunkte zu verarbeiten.
    /// </summary>
    class TerminInternComparer : Comparer<Verursacher>
    {
        /// <summary>
        /// When set, the sign of every result is flipped, so later dates sort first.
        /// </summary>
        private readonly bool _descending;

        public TerminInternComparer(bool descending)
        {
            this._descending = descending;
        }

        public override int Compare(Verursacher verursacher1, Verursacher verursacher2)
        {
            // A null on either side compares as equal, so nulls are not ordered relative to other
            // entries.
            if (verursacher1 == null || verursacher2 == null)
                return 0;


            // Equal dates give 0; a SortedList would then reject the second key as a duplicate.
            int val = System.DateTime.Compare(verursacher1.Termin, verursacher2.Termin) > 0 ? // Check if terminTime is greater
                        1 :  // Terminzeitpunkt grösser als vorhandenere Timer -> einfügen
                        (System.DateTime.Compare(verursacher2.Termin, verursacher1.Termin)) > 0 ?
                   -1 :  // Terminzeitpunkt kleiner -> einfügen
                   0;

            if (_descending)
                return val * -1;
            return val;
        }
    }
}
