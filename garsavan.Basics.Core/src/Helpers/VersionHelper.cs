/*
 * Stores a version in the sub-second ticks of a file's last-write time and reads versions back.
 * Versions come from PE version info for .dll and .exe files, from those encoded ticks for .ca
 * files, or from the raw timestamp otherwise. Also derives a shortened product name from assembly
 * attributes for event log sources.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using garsavan.Basics.Core.BaseClasses;

namespace garsavan.Basics.Core.Helpers
{
    public static class VersionHelper
    {
        public static void SetFileVersion(string filename, int major, int minor, int build)
        {
            DateTime dt = File.GetLastWriteTimeUtc(filename);
            // Clearing milliseconds zeroes every tick within the second, so only the encoded value
            // remains there.
            dt = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, 0);
            // Example: 1.2.345 gives (100 + 2) * 1000 + 345 = 102345 ticks. The value stays within
            // the second only up to 99.99.999 (9,999,999 ticks), and it survives only on file
            // systems keeping 100-ns precision, such as NTFS.
            dt = dt.AddTicks((major * 100 + minor) * 1000 + build);
            File.SetLastWriteTimeUtc(filename, dt);
        }

        public static VersionsInfo GetFileVersion(string filename)
        {
            try
            {
                string ext = Path.GetExtension(filename).ToLower();
                switch (ext)
                {
                    case ".dll":
                    case ".exe":
                        return new VersionsInfo(FileVersionInfo.GetVersionInfo(filename));
                    case ".ca":
                        DateTime lwt = File.GetLastWriteTimeUtc(filename);
                        // "fffffff" yields the seven tick digits, e.g. "0102345" → 102345 → build
                        // 345, minor 2, major 1. This is the inverse of SetFileVersion.
                        var hilf = Convert.ToInt32((string.Format("{0:fffffff}", lwt)));
                        int build = hilf % 1000;
                        hilf = hilf / 1000;
                        int minor = hilf % 100;
                        int major = hilf / 100;
                        return new VersionsInfo(major, minor, build);
                    default:
                        lwt = File.GetLastWriteTimeUtc(filename);
                        // Major counts days as year * 366 + day of year, which keeps later days
                        // larger. Minor is milliseconds since midnight, from 0 to 86,399,999.
                        int major1 = (lwt.Year * 366) + lwt.DayOfYear;
                        int minor1 =
                          ((((lwt.Hour * 60) + lwt.Minute) * 60) + lwt.Second) *
                          1000
                          + lwt.Millisecond;
                        return new VersionsInfo(major1, minor1, 0);
                }
            }
            catch
            {
                // Any failure, such as a missing file or a null name, yields 0.0.0.
                return new VersionsInfo(0, 0, 0);
            }
        }

        /// <summary>
        /// Reads the product attribute of the assembly that defines the object's runtime type.
        /// </summary>
        public static string GetProductname(object obj)
        {
            try
            {
                Assembly asm = Assembly.GetAssembly(obj.GetType());
                AssemblyProductAttribute attr = asm.GetCustomAttributes<AssemblyProductAttribute>().FirstOrDefault();
                string productname = attr?.Product;
                // Keeps the first two dot-separated segments: "A.B.C.D" becomes "A.B". Names with
                // fewer than two dots do not match and stay whole.
                var rx = new Regex(@"^([^\.]*\.[^\.]*)(\..*)");
                // A missing attribute returns null. "garsavan" is returned only when something
                // throws, e.g. a null obj.
                if (productname == null)
                    return null;
                var m = rx.Match(productname);
                if (m.Success)
                    productname = m.Groups[1].Value;

                return productname;
            }
            catch
            {
                return "garsavan";
            }
        }

        /// <summary>
        /// The assembly that called into this library: the first one on the stack outside it and the framework
        /// (GetCallingAssembly inside the library gives the library itself).
        /// </summary>
        internal static Assembly GetCallerAssembly()
        {
            // If no frames are available, or every frame belongs to this library or the GAC, it
            // falls back to GetCallingAssembly.
            return new StackTrace().GetFrames()?.Select(f => f.GetMethod()?.DeclaringType?.Assembly)
                .FirstOrDefault(a => a != null && a != typeof(VersionHelper).Assembly && !a.GlobalAssemblyCache) ?? Assembly.GetCallingAssembly();
        }

        /// <summary>
        /// Same trimming as the object overload. A missing attribute gives null, while a thrown
        /// exception, e.g. from a null asm, gives "garsavan".
        /// </summary>
        public static string GetProductname(Assembly asm)
        {
            try
            {
                AssemblyProductAttribute attr = asm.GetCustomAttributes<AssemblyProductAttribute>().FirstOrDefault();
                string productname = attr?.Product;
                var rx = new Regex(@"^([^\.]*\.[^\.]*)(\..*)");
                if (productname != null)
                {
                    var m = rx.Match(productname);
                    if (m.Success)
                        productname = m.Groups[1].Value;
                }

                return productname;
            }
            catch
            {
                return "garsavan";
            }
        }
    }
}
