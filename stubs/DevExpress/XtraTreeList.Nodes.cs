// Stands in for the DevExpress tree list's nodes and its virtual data (TreeList.IVirtualTreeListData) on a
// TreeView: the nodes are built from the data source (children asked of IVirtualTreeListData, or the items
// of the list at the root), their text comes from GetNodeDisplayValue, their image from GetSelectImage
// (SelectImageList), and the focused node, check boxes and hit tests work on the TreeView's nodes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

    public enum HitInfoType { None, Cell, Column, Empty }

    /// <summary>What a tool tip over a cell is about.</summary>
    public class TreeListCellToolTipInfo
    {
        public TreeListCellToolTipInfo(TreeListNode node, TreeListColumn column, object data)
        {
            Node = node;
            Column = column;
            Data = data;
        }

        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public object Data { get; }
    }

    public class VirtualTreeGetChildNodesInfo
    {
        internal VirtualTreeGetChildNodesInfo(object node)
        {
            Node = node;
        }

        public object Node { get; }
        public IList Children { get; set; }
    }

    public class VirtualTreeGetCellValueInfo
    {
        public object Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
        public object CellData { get; set; }
    }

    public class VirtualTreeSetCellValueInfo
    {
        public object Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
        public object NewCellData { get; internal set; }
        public bool Cancel { get; set; }
    }

    public class GetNodeDisplayValueEventArgs : EventArgs
    {
        internal GetNodeDisplayValueEventArgs(TreeListNode node, TreeListColumn column)
        {
            Node = node;
            Column = column;
        }

        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public object Value { get; set; }
    }

    public delegate void GetNodeDisplayValueEventHandler(object sender, GetNodeDisplayValueEventArgs e);

    public class GetSelectImageEventArgs : EventArgs
    {
        internal GetSelectImageEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; }
        public int NodeImageIndex { get; set; } = -1;
    }

    public delegate void GetSelectImageEventHandler(object sender, GetSelectImageEventArgs e);

    public class NodeAppearance
    {
        public FontStyle FontStyleDelta { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
    }

    public class GetCustomNodeCellStyleEventArgs : EventArgs
    {
        internal GetCustomNodeCellStyleEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; }
        public TreeListColumn Column { get; internal set; }
        public NodeAppearance Appearance { get; } = new NodeAppearance();
    }

    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);

    public class FocusedNodeChangedEventArgs : EventArgs
    {
        internal FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node)
        {
            OldNode = oldNode;
            Node = node;
        }

        public TreeListNode OldNode { get; }
        public TreeListNode Node { get; }
    }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class TreeListHitInfo
    {
        public HitInfoType HitInfoType => Node == null ? HitInfoType.Empty : HitInfoType.Cell;
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
    }

    public class TreeListOptionsBehavior
    {
        public bool AllowRecursiveNodeChecking { get; set; }
        public bool Editable { get; set; } = true;
    }

    public class TreeListOptionsClipboard
    {
        public DefaultBoolean AllowCopy { get; set; }
        public DefaultBoolean CopyNodeHierarchy { get; set; }
    }

    public class TreeListOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
    }

    public class TreeListOptionsView
    {
        internal TreeList Owner { get; set; }
        private bool m_showCheckBoxes;

        public bool ShowCheckBoxes
        {
            get => m_showCheckBoxes;
            set
            {
                m_showCheckBoxes = value;
                if (Owner != null)
                    Owner.View.CheckBoxes = value;
            }
        }

        public bool ShowColumns { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public DrawFocusRectStyle FocusRectStyle { get; set; }
    }

    public class TreeListAppearanceRow
    {
        public Color BackColor { get; set; }
    }

    public class TreeListAppearance
    {
        public TreeListAppearanceRow SelectedRow { get; } = new TreeListAppearanceRow();
    }

    public partial class TreeList
    {
        /// <summary>A data source that gives the children of each node itself.</summary>
        public interface IVirtualTreeListData
        {
            void VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo info);
            void VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo info);
            void VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo info);
        }

        private TreeView m_view;
        private object m_dataSource;
        private TreeListNodes m_nodes;
        private TreeListNode m_focused;
        private TreeListOptionsView m_optionsView;

        public event GetNodeDisplayValueEventHandler GetNodeDisplayValue;
        public event GetSelectImageEventHandler GetSelectImage;
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        /// <summary>The TreeView that shows the nodes (made with the tree list's first use).</summary>
        internal TreeView View
        {
            get
            {
                if (m_view == null)
                {
                    m_view = new TreeView { Dock = DockStyle.Fill, HideSelection = false, FullRowSelect = true, ShowLines = false };
                    m_view.AfterSelect += (s, e) => FocusedNode = (TreeListNode)e.Node.Tag;
                    m_view.NodeMouseClick += (s, e) => OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta));
                    m_view.AfterCheck += (s, e) => ((TreeListNode)e.Node.Tag).Checked = e.Node.Checked;
                    Controls.Add(m_view);
                }
                return m_view;
            }
        }

        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsClipboard OptionsClipboard { get; } = new TreeListOptionsClipboard();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListAppearance Appearance { get; } = new TreeListAppearance();
        public object RootValue { get; set; }
        public object SelectImageList { get; set; }
        private ToolTipController m_toolTipController;

        public ToolTipController ToolTipController
        {
            get => m_toolTipController;
            set
            {
                m_toolTipController = value;
                value?.Attach(View, this);
            }
        }

        public TreeListOptionsView OptionsView => m_optionsView ?? (m_optionsView = new TreeListOptionsView { Owner = this });

        public TreeListNodes Nodes => m_nodes ?? (m_nodes = new TreeListNodes(this, null));

        public object DataSource
        {
            get => m_dataSource;
            set
            {
                m_dataSource = value;
                RefreshDataSource();
            }
        }

        public TreeListNode FocusedNode
        {
            get => m_focused;
            set
            {
                if (m_focused == value)
                    return;
                var old = m_focused;
                m_focused = value;
                if (value?.ViewNode != null && View.SelectedNode != value.ViewNode)
                    View.SelectedNode = value.ViewNode;
                FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, value));
            }
        }

        public object GetDataRecordByNode(TreeListNode node) => node?.DataRecord;

        /// <summary>Builds the nodes anew from the data source; the focus stays on the same record where it can.</summary>
        public void RefreshDataSource()
        {
            var focusedRecord = m_focused?.DataRecord;
            Nodes.Clear();
            AddChildren(Nodes, m_dataSource, true);
            View.BeginUpdate();
            View.Nodes.Clear();
            foreach (TreeListNode node in Nodes)
            {
                var viewNode = CreateViewNode(node);
                if (node.Visible)
                    View.Nodes.Add(viewNode);
            }
            View.EndUpdate();
            var all = AllNodes(Nodes).ToList();
            m_focused = null;
            FocusedNode = all.FirstOrDefault(n => Equals(n.DataRecord, focusedRecord)) ?? all.FirstOrDefault();
        }

        private void AddChildren(TreeListNodes nodes, object record, bool root)
        {
            IList children = null;
            if (m_dataSource is IVirtualTreeListData data)
            {
                var info = new VirtualTreeGetChildNodesInfo(record);
                data.VirtualTreeGetChildNodes(info);
                children = info.Children;
            }
            if (children == null && root)
                children = record as IList;
            if (children == null)
                return;
            foreach (var child in children)
            {
                var node = nodes.Add(child);
                AddChildren(node.Nodes, child, false);
            }
        }

        private TreeNode CreateViewNode(TreeListNode node)
        {
            var display = new GetNodeDisplayValueEventArgs(node, Columns.FirstOrDefault()) { Value = node.DataRecord?.ToString() };
            GetNodeDisplayValue?.Invoke(this, display);
            var image = new GetSelectImageEventArgs(node);
            GetSelectImage?.Invoke(this, image);
            var style = new GetCustomNodeCellStyleEventArgs(node) { Column = Columns.FirstOrDefault() };
            NodeCellStyle?.Invoke(this, style);
            var viewNode = new TreeNode(display.Value?.ToString()) { Tag = node, Checked = node.Checked };
            if (style.Appearance.FontStyleDelta != FontStyle.Regular)
                viewNode.NodeFont = new Font(Font, style.Appearance.FontStyleDelta);
            if (SelectImageList is ImageCollection images && image.NodeImageIndex >= 0)
            {
                if (View.ImageList == null)
                {
                    View.ImageList = new ImageList { ImageSize = images.ImageSize, ColorDepth = ColorDepth.Depth32Bit };
                    for (int i = 0; i < images.Images.List.Count; i++)
                        View.ImageList.Images.Add(images.Images[i]);
                }
                viewNode.ImageIndex = viewNode.SelectedImageIndex = image.NodeImageIndex;
            }
            node.ViewNode = viewNode;
            foreach (TreeListNode child in node.Nodes)
            {
                var childNode = CreateViewNode(child);
                if (child.Visible)
                    viewNode.Nodes.Add(childNode);
            }
            return viewNode;
        }

        internal static IEnumerable<TreeListNode> AllNodes(TreeListNodes nodes)
        {
            foreach (TreeListNode node in nodes)
            {
                yield return node;
                foreach (var child in AllNodes(node.Nodes))
                    yield return child;
            }
        }

        public void ExpandAll()
        {
            View.ExpandAll();
        }

        public List<TreeListNode> GetAllCheckedNodes() => AllNodes(Nodes).Where(n => n.Checked).ToList();

        public void SetNodeCheckState(TreeListNode node, CheckState state, bool recursive)
        {
            node.Checked = state == CheckState.Checked;
            if (recursive)
            {
                foreach (var child in AllNodes(node.Nodes))
                    child.Checked = node.Checked;
            }
        }

        public TreeListHitInfo CalcHitInfo(Point point)
        {
            return new TreeListHitInfo { Node = View.GetNodeAt(point)?.Tag as TreeListNode, Column = Columns.FirstOrDefault() };
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public partial class TreeListColumn
    {
        public string Caption { get; set; }
        public int MinWidth { get; set; }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        private bool m_checked;

        internal TreeListNode(TreeList treeList, TreeListNode parent, object record)
        {
            TreeList = treeList;
            ParentNode = parent;
            DataRecord = record;
            Nodes = new TreeListNodes(treeList, this);
        }

        public TreeList TreeList { get; }
        public TreeListNode ParentNode { get; }
        public TreeListNodes Nodes { get; }
        public bool HasChildren => Nodes.Count > 0;

        /// <summary>A hidden node is left out of the tree.</summary>
        public bool Visible { get; set; } = true;
        internal object DataRecord { get; }
        internal TreeNode ViewNode { get; set; }

        public bool Checked
        {
            get => m_checked;
            set
            {
                m_checked = value;
                if (ViewNode != null && ViewNode.Checked != value)
                    ViewNode.Checked = value;
            }
        }

        public CheckState CheckState => m_checked ? CheckState.Checked : CheckState.Unchecked;
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> m_nodes = new List<TreeListNode>();
        private readonly TreeList m_treeList;
        private readonly TreeListNode m_parent;

        internal TreeListNodes(TreeList treeList, TreeListNode parent)
        {
            m_treeList = treeList;
            m_parent = parent;
        }

        public int Count => m_nodes.Count;

        public TreeListNode this[int index] => m_nodes[index];

        internal TreeListNode Add(object record)
        {
            var node = new TreeListNode(m_treeList, m_parent, record);
            m_nodes.Add(node);
            return node;
        }

        internal void Clear() => m_nodes.Clear();

        public IEnumerator<TreeListNode> GetEnumerator() => m_nodes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
