/*
 * Looks up a license by exact, case-sensitive key and returns (valid, past first date, data). A
 * missing or expired license yields (false, false, null).
 */
namespace garsavan.Basics.Core.License2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class LicenseDataCollection : List<LicenseData>
    {
        /// <summary>
        /// Prüft die Gültigkeit einer Lizenz am Client
        /// </summary>
        /// <param name="modul">Schlüssel des Moduls</param>
        public Tuple<bool, bool, string> IsValid(string modul)
        {
            // Only the first entry with a matching key is checked.
            var licenseData = this.FirstOrDefault(x => x.Key == modul);
            if (licenseData != null)
            {
                // Dates are compared with midnight today, so a Datum1 of today still counts. Once
                // Datum1 has passed but Datum2 has not, Item2 is true.
                if (licenseData.Datum1 >= DateTime.Today)
                    return new Tuple<bool, bool, string>(true, false, licenseData.Data);
                if (licenseData.Datum2 >= DateTime.Today)
                    return new Tuple<bool, bool, string>(true, true, licenseData.Data);
            }

			return new Tuple<bool, bool, string>(false, false, null);
        }
    }
}
