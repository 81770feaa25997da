/*
 * Declares a license attribute for classes and reads its Key or Library back from an object's
 * runtime type. The reader methods return null when the attribute is absent.
 */
using System;
using System.Linq;

#pragma warning disable IDE1006 // Benennungsstile

namespace garsavan.Basics.Core.License
{
    [Serializable]
    public class LicenseAttribute : Attribute
    {
        public string? Key { get; set; }

        public string? Name { get; set; }

        public string? Library { get; set; }
    }

    public static class LicenseAttributeReader
    {
        public static string? GetLicense(object obj)
        {
            // Passing false means only attributes declared on the exact runtime type count, not
            // ones inherited from base classes.
            var att = obj.GetType().GetCustomAttributes(typeof(LicenseAttribute), false);
            if (!att.Any())
                return null;
            // Only the first matching attribute is used, and the "as" cast yields null instead of
            // throwing.
            LicenseAttribute? licenseAttribute = att[0] as LicenseAttribute;

            return licenseAttribute?.Key;
        }

        public static string? GetLibrary(object obj)
        {
            var att = obj.GetType().GetCustomAttributes(typeof(LicenseAttribute), false);
            if (!att.Any())
                return null;
            LicenseAttribute? licenseAttribute = att[0] as LicenseAttribute;

            return licenseAttribute?.Library;
        }
    }
}
