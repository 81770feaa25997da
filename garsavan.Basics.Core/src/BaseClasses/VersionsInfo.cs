/*
 * Holds a three-part version number and orders two versions by Major first, then Minor, then
 * Build, through the >= and <= operators.
 */
using System.Diagnostics;

namespace garsavan.Basics.Core.BaseClasses
{
    public class VersionsInfo
    {
        public int Major { get; }
        public int Minor { get; }
        public int Build { get; }

        public VersionsInfo(int major, int minor, int build)
        {
            Major = major;
            Minor = minor;
            Build = build;
        }

        public VersionsInfo(FileVersionInfo info)
            : this(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart)
        {
        }

        /// <summary>
        /// Example: comparing 2.1.9 with 2.3.0 stops at Minor, where 1 against 3 is negative, so
        /// 2.1.9 &lt;= 2.3.0 is true and Build is never looked at.
        /// </summary>
        private static int Compare(VersionsInfo a, VersionsInfo b)
        {
            if (a.Major != b.Major) return a.Major.CompareTo(b.Major);
            if (a.Minor != b.Minor) return a.Minor.CompareTo(b.Minor);
            return a.Build.CompareTo(b.Build);
        }

        public static bool operator >=(VersionsInfo a, VersionsInfo b) => Compare(a, b) >= 0;
        public static bool operator <=(VersionsInfo a, VersionsInfo b) => Compare(a, b) <= 0;
    }
}
