/*
 * Holds one entry of a file-and-folder tree: ids linking it to a parent, flags for its kind, and
 * size and date text, all fixed at construction except IsExpanded.
 */
namespace SelsaRen.Backup.UI.Forms
{
    public class FilesAndFoldersTreeNode
    {
        public FilesAndFoldersTreeNode(int folderId, int parentFolderId, bool isExpanded, string path, bool isUncPath = false, bool isLocalMachine = false, bool isFile = false, bool isCustomFolder = false, string fileSize = null, string createdDate = null)
        {
            FolderId = folderId;
            ParentFolderId = parentFolderId;
            IsExpanded = isExpanded;
            // Name keeps the path argument exactly as passed.
            Name = path;
            IsUncPath = isUncPath;
            IsLocalMachine = isLocalMachine;
            IsFile = isFile;
            IsCustomFolder = isCustomFolder;
            // Null size or date becomes an empty string, so Size and Created are never null; a
            // node built with the default arguments gets empty values for both.
            Size = fileSize ?? string.Empty;
            Created = createdDate ?? string.Empty;
        }

        public int FolderId { get; private set; }

        public int ParentFolderId { get; private set; }

        /// <summary>
        /// The only property with a public setter, so expansion state can change after the node is
        /// built.
        /// </summary>
        public bool IsExpanded { get; set; }

        public string Name { get; private set; }

        public bool IsUncPath { get; private set; }

        public bool IsLocalMachine { get; private set; }

        public bool IsFile { get; private set; }

        public bool IsCustomFolder { get; private set; }

        public string Size { get; private set; }

        public string Created { get; private set; }
    }
}
