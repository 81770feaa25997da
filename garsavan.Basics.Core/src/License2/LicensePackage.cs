/*
 * Pairs a package string with its hash string; both start out null.
 */
namespace garsavan.Basics.Core.License2
{
    public class LicensePackage
    {
        public string Hash { get; set; }

        public string Package { get; set; }
    }
}
