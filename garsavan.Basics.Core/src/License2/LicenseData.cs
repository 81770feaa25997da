/*
 * Holds one license record: a key, two dates, a data string and feature names. Features starts
 * empty, not null.
 */
namespace garsavan.Basics.Core.License2
{
    using System;

    public class LicenseData
    {
        public string Key { get; set; }
        public DateTime Datum1 { get; set; }
        public DateTime Datum2 { get; set; }
        public string Data { get; set; }
        public FeatureCollection Features { get; set; }

        public LicenseData()
        {
            this.Features = new FeatureCollection();
        }
    }
}
