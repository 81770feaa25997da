/*
 * A plain List of LicenseRecord that adds no members of its own.
 */
using System.Collections.Generic;

namespace garsavan.Basics.Core.License
{
    public class LicenseRecordCollection : List<LicenseRecord>
    {
        

    }
}
