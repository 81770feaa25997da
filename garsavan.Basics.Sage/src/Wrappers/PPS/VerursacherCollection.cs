using System.Collections.Generic;
using Sagede.OfficeLine.Wawi.LagerEngine;

namespace garsavan.Basics.Sage.Wrappers.PPS
{
    /// <summary>
    /// Liste <see cref="Verursacher"/>
    /// </summary>
    public class VerursacherCollection : List<Verursacher>
    {
        /// <summary>
        /// Prüft, ob eine Verursachereinheit mit dem angegebenen Buchungshandle vorhanden ist
        /// </summary>
        /// <param name="verursacherHandle"></param>
        /// <returns></returns>
        internal bool Exists(int verursacherHandle)
        {
            foreach (Verursacher verursacherEinheit in this)
            {
                // The null-conditional skips null entries, because a null item compares as unequal
                // and never matches.
                if (verursacherEinheit?.VerursacherHandle == verursacherHandle)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sucht <see cref="Verursacher"/> mit dem angegebenen Buchungshandle zurück
        /// </summary>
        /// <param name="verursacherHandle"></param>
        /// <returns><see cref="Verursacher"/> falls vorhanden ansonsten null</returns>
        internal Verursacher Find(int verursacherHandle)
        {
            // Returns the first match only. Duplicate handles after it are never reached.
            foreach (Verursacher verursacherEinheit in this)
            {
                if (verursacherEinheit?.VerursacherHandle == verursacherHandle)
                {
                    return verursacherEinheit;
                }
            }

            return null;
        }
    }
}
