/*
 * Holds a license's feature names. IsValid checks membership ignoring case, so "Export" matches
 * "export".
 */
namespace garsavan.Basics.Core.License2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class FeatureCollection : List<String>
    {
        public bool IsValid(string feature)
        {
            return this.Contains(feature, StringComparer.OrdinalIgnoreCase);
        }
    }
}
