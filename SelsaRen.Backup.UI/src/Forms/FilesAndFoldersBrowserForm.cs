/*
 * Lets the user pick a path on an agent's machine through a lazily loaded tree and a path box that
 * both selecting and typing feed. The roots are read when the form loads. Each folder node holds
 * an empty placeholder child until it is first expanded, when its real content replaces it. Every
 * real node carries its FilesAndFolders item in Tag, which selection, lazy loading and the search
 * after creating a folder all rely on. Agent calls that throw are logged and shown as warnings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Browses the files and folders of an agent's machine (through the agent's ExtractFilesAndFolders, a folder's
    /// content read when it is opened); "Create folder" makes the folder typed in the path box (the agent's
    /// CreateFolder). OK gives the path in the box as SelectedLocation.
    /// </summary>
    public class FilesAndFoldersBrowserForm : XtraForm
    {
        private readonly TreeView treeFolders = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly TextEdit tbPath = new TextEdit { Dock = DockStyle.Top };
        private readonly SimpleButton btnCreateFolder = new SimpleButton { Text = "Create folder", Dock = DockStyle.Left, Width = 110 };
        private readonly SimpleButton btnOk = new SimpleButton { Text = "OK", Dock = DockStyle.Right };
        private readonly SimpleButton btnCancel = new SimpleButton { Text = "Cancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
        private readonly bool m_includeFiles;
        private readonly string m_defaultLocation;

        public FilesAndFoldersBrowserForm(SqlInstanceAddress instanceAddress, ExplorerType explorerType,
            SearchLocation searchLocation = SearchLocation.Default, string defaultLocation = null, bool includeFiles = false)
        {
            InstanceAddress = instanceAddress;
            ExplorerType = explorerType;
            SearchLocation = searchLocation;
            SelectedLocation = defaultLocation;
            m_defaultLocation = defaultLocation;
            // Files are listed when asked for, or whenever the explorer type is File or
            // FilesAndFolders; otherwise only folders are listed.
            m_includeFiles = includeFiles || explorerType == ExplorerType.File || explorerType == ExplorerType.FilesAndFolders;
            Text = explorerType == ExplorerType.File ? "Choose a file" : "Choose a folder";
            ClientSize = new Size(480, 420);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            CancelButton = btnCancel;
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.AddRange(new Control[] { btnCreateFolder, btnOk, btnCancel });
            // Docked controls are laid out from the last added to the first, so the buttons take
            // the bottom, the label takes the top, the path box takes the strip under the label,
            // and the tree, added first, fills the rest.
            Controls.Add(treeFolders);
            Controls.Add(tbPath);
            Controls.Add(new Label { Text = "Path:", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(buttons);
            treeFolders.BeforeExpand += (sender, e) => LoadChildren(e.Node);
            treeFolders.AfterSelect += (sender, e) => tbPath.Text = ((FilesAndFolders)e.Node.Tag).Path;
            btnCreateFolder.Click += btnCreateFolder_Click;
            btnOk.Click += btnOk_Click;
            Load += (sender, e) => Fill(treeFolders.Nodes, null);
        }

        public SqlInstanceAddress InstanceAddress { get; }

        public ExplorerType ExplorerType { get; }

        public SearchLocation SearchLocation { get; }

        /// <summary>
        /// Backed by the path box itself, so OK returns whatever is in the box: a typed path, a
        /// selected node or the default location.
        /// </summary>
        public string SelectedLocation
        {
            get => tbPath.Text;
            set => tbPath.Text = value;
        }

        /// <summary>Shows the folders (and files) under the path, or the machine's drives for none.</summary>
        private void Fill(TreeNodeCollection nodes, string path)
        {
            List<FilesAndFolders> items;
            try
            {
                // The default location is passed only for the root listing, when path is null. If
                // the call throws, the method returns before Show, so the nodes keep what they
                // had, including a placeholder that the next expansion retries.
                items = XController.Instance.ExtractFilesAndFolders(InstanceAddress, SearchLocation, path, path == null ? m_defaultLocation : null, m_includeFiles);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                MetroMessage.Warning(this, exception.Message, MessageBoxButtons.OK);
                return;
            }
            Show(nodes, items);
        }

        private void Show(TreeNodeCollection nodes, IEnumerable<FilesAndFolders> items)
        {
            nodes.Clear();
            // Folders come first because false sorts before true; within each group, items are
            // ordered by path.
            foreach (var item in items.OrderBy(i => i.IsFile).ThenBy(i => i.Path))
            {
                // Trimming separators lets a folder path yield its last name, so C:\Data\ becomes
                // Data. A drive root such as C:\ trims to C:, which has no file name, so the node
                // shows the full path instead.
                string name = Path.GetFileName(item.Path.TrimEnd('/', '\\'));
                var node = nodes.Add(string.IsNullOrEmpty(name) ? item.Path : name);
                node.Tag = item;
                // A folder shows its content when it is opened.
                if (!item.IsFile)
                    node.Nodes.Add(string.Empty);
            }
        }

        private void LoadChildren(TreeNode node)
        {
            // A single untagged child is the placeholder. Once it is replaced, the children carry
            // tags and later expansions do not reload; an empty folder ends with no children and
            // is not read again.
            if (node.Nodes.Count == 1 && node.Nodes[0].Tag == null)
                Fill(node.Nodes, ((FilesAndFolders)node.Tag).Path);
        }

        private void btnCreateFolder_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbPath.Text))
            {
                MetroMessage.Info(this, Strings.FolderNameCouldNotBeEmpty);
                return;
            }
            try
            {
                var siblings = XController.Instance.CreateFolder(InstanceAddress, tbPath.Text);
                // The agent answers with the content of the new folder's parent.
                string parent = Path.GetDirectoryName(tbPath.Text);
                // For C:\Data\New the parent is C:\Data. The node is found by an exact match on
                // its stored path, so when no loaded node matches, the folder is still created but
                // the tree is left unchanged.
                var parentNode = treeFolders.Nodes.Cast<TreeNode>().SelectMany(Descendants)
                    .FirstOrDefault(n => ((FilesAndFolders)n.Tag)?.Path == parent);
                if (parentNode != null)
                {
                    Show(parentNode.Nodes, siblings);
                    parentNode.Expand();
                }
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                MetroMessage.Warning(this, exception.Message, MessageBoxButtons.OK);
            }
        }

        private static IEnumerable<TreeNode> Descendants(TreeNode node)
        {
            // Placeholder children, whose Tag is null, are not walked, so only loaded nodes are
            // searched.
            return new[] { node }.Concat(node.Nodes.Cast<TreeNode>().Where(n => n.Tag != null).SelectMany(Descendants));
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbPath.Text))
                MetroMessage.Info(this, Strings.FolderIsNotSelected);
            else
                DialogResult = DialogResult.OK;
        }
    }
}
