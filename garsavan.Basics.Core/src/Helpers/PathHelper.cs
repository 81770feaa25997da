/*
 * Returns the directory containing this library's assembly file, or an empty string if that lookup
 * throws.
 */
using System.IO;
using System.Reflection;

namespace garsavan.Basics.Core.Helpers
{
    public static class PathHelper
    {
        public static string GetPath()
        {
            try
            {
                return Path.GetDirectoryName(Assembly.GetAssembly(typeof(PathHelper)).Location);
            }
            catch
            {
                return "";
            }
        }
    }
}
