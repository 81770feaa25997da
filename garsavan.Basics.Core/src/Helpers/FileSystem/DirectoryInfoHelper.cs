/*
 * Resolves the current user's roaming application-data folder as a DirectoryInfo, running the path
 * through UriBuilder and unescaping it first.
 */
using garsavan.Logging;
using System;
using System.IO;

namespace garsavan.Basics.Core.Helpers.FileSystem
{
    public class DirectoryInfoHelper
    {
        public static DirectoryInfo GetAppdataFolder()
        {
            var dir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var uri = new UriBuilder(dir);
            // UriBuilder.Path returns the path in escaped form, with a space as %20, so
            // UnescapeDataString turns it back before the DirectoryInfo is built.
            var path = Uri.UnescapeDataString(uri.Path);
            return new DirectoryInfo(path);

        }




    }
}
