/*
 * Lists drives, folders and files on the agent's machine as data-contract entries. The enums name
 * the kinds of location and explorer callers choose between. The explorer reads the local file
 * system directly. A missing or unreadable path lets the IO exception reach the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared.Classes
{
    public enum SearchLocation
    {
        Default,
        Disk,
        NetworkPath,
        OnlyNetworkLocations,
        Server
    }

    public enum ExplorerType
    {
        File,
        FilesAndFolders,
        Folders,
        OnlyDrivesAndFolders,
        SqlServer
    }

    /// <summary>
    /// One drive, folder or file on the agent's machine.
    /// </summary>
    [DataContract]
    public class FilesAndFolders
    {
        /// <summary>
        /// Defaults are not serialized: a folder's IsFile false, Size 0 and an unset Created are
        /// omitted, and the receiver reads them back as the same defaults.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public string Path { get; set; }
        [DataMember(EmitDefaultValue = false)] public bool IsFile { get; set; }
        [DataMember(EmitDefaultValue = false)] public long Size { get; set; }
        [DataMember(EmitDefaultValue = false)] public DateTime Created { get; set; }
    }

    public static class FilesAndFoldersExplorer
    {
        /// <summary>
        /// Lists the folders (and, with includeFiles, the files) under path; without a path, the
        /// drives, or defaultLocation when one is given.
        /// </summary>
        public static List<FilesAndFolders> ExtractFilesAndFolders(SqlConnectionInfo connection, SearchLocation locationType, string path,
            string defaultLocation, bool includeFiles, bool excludeSqlServerForNetwork)
        {
            // A null or empty path means "start at the top".
            if (string.IsNullOrEmpty(path))
            {
                if (!string.IsNullOrEmpty(defaultLocation))
                {
                    // The default location is returned as given, as a single entry, without
                    // checking that it exists.
                    return new List<FilesAndFolders> { new FilesAndFolders { Path = defaultLocation } };
                }
                // Drives that are not ready, such as an empty removable drive, are skipped.
                return DriveInfo.GetDrives().Where(drive => drive.IsReady)
                    .Select(drive => new FilesAndFolders { Path = drive.RootDirectory.FullName }).ToList();
            }

            // Folders come first, with only their creation time set. Files are appended after
            // them.
            var list = Directory.GetDirectories(path).Select(folder => new FilesAndFolders
                { Path = folder, Created = Directory.GetCreationTime(folder) }).ToList();
            if (includeFiles)
            {
                // Only the direct children of path are listed, with no recursion.
                list.AddRange(new DirectoryInfo(path).GetFiles().Select(file => new FilesAndFolders
                    { Path = file.FullName, IsFile = true, Size = file.Length, Created = file.CreationTime }));
            }
            return list;
        }
    }
}
