/*
 * Binds a file name to a folder and exposes both as Folder and FileInfo, checking at construction
 * that the file exists. With createIfNotFound set, a missing file is first created empty. If it
 * still is not there, the constructor logs and throws, so a constructed instance refers to a file
 * that existed at that moment.
 */
using garsavan.Logging;
using System;
using System.IO;

namespace garsavan.Basics.Core.Helpers.FileSystem
{
    public class ManagedFile
    {
        public DirectoryInfo Folder;
        public FileInfo FileInfo;

        public ManagedFile(DirectoryInfo folder, string filename, bool createIfNotFound = false)
        {
            Folder = folder;
            var fileInfo = new FileInfo(filename);
            if (!File.Exists(Path.Combine(folder + @"\" + filename)))
            {
                if (createIfNotFound)
                {
                    Log.Verbose("Managed File createIfNotFound war gesetzt. Erstelle neue Datei mit Dateinamen " + filename + " in Ordner " + folder.FullName);
                    var fs = File.Create(Path.Combine(folder + @"\" + filename));
                    // Closes the stream from File.Create so the new empty file isn't left open.
                    fs.Close();
                }
                if (!File.Exists(Path.Combine(folder + @"\" + filename)))
                {
                    var exception = new Exception("Datei '" + filename + "' nicht gefunden!");
                    Log.Error("Fehler in ManagedFile", exception);
                    throw exception;

                }
            }
            FileInfo = new FileInfo(Path.Combine(folder + @"\" + filename));
        }
    }
}
