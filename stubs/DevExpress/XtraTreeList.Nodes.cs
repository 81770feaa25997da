// Stands in for the DevExpress tree list's nodes and its virtual data (TreeList.IVirtualTreeListData): the nodes
// are built from the data source (children asked of IVirtualTreeListData, or the items of the list at the root),
// a cell's text comes from GetNodeDisplayValue, a node's image from GetSelectImage (SelectImageList), its style
// from NodeCellStyle; check boxes; tool tips over the nodes.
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

    public class TreeListHitInfo
    {
        /// <summary>
        /// This is only Cell or Empty in this stub, even over a column header. DevExpress also
        /// reports Column and other areas of the list.
        /// </summary>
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

        /// <summary>Shows a check box before each node (at the list's next showing of its nodes).</summary>
        public bool ShowCheckBoxes
        {
            get => m_showCheckBoxes;
            set
            {
                m_showCheckBoxes = value;
                Owner?.ShowNodes();
            }
        }

        public bool ShowRoot { get; set; } = true;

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

        private object m_dataSource;
        private TreeListOptionsView m_optionsView;
        private ToolTipController m_toolTipController;

        public event GetNodeDisplayValueEventHandler GetNodeDisplayValue;
        public event GetSelectImageEventHandler GetSelectImage;
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;

        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsClipboard OptionsClipboard { get; } = new TreeListOptionsClipboard();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListAppearance Appearance { get; } = new TreeListAppearance();
        public object RootValue { get; set; }
        public object SelectImageList { get; set; }

        public ToolTipController ToolTipController
        {
            get => m_toolTipController;
            set
            {
                m_toolTipController = value;
                value?.Attach(Grid, this);
            }
        }

        public TreeListOptionsView OptionsView => m_optionsView ?? (m_optionsView = new TreeListOptionsView { Owner = this });

        public object DataSource
        {
            get => m_dataSource;
            set
            {
                m_dataSource = value;
                RefreshDataSource();
            }
        }

        public object GetDataRecordByNode(TreeListNode node) => node?.DataRecord;

        /// <summary>Builds the nodes anew from the data source; the focus and the expanded nodes stay on the same records.</summary>
        public void RefreshDataSource()
        {
            var focusedRecord = FocusedNode?.DataRecord;
            var expanded = All(Nodes).Where(n => n.Expanded).Select(n => n.DataRecord).ToList();
            BeginUpdate();
            Nodes.Clear();
            AddChildren(Nodes, m_dataSource, true);
            var all = All(Nodes).ToList();
            foreach (var node in all)
                node.Expanded = expanded.Contains(node.DataRecord);
            Focus(all.FirstOrDefault(n => Equals(n.DataRecord, focusedRecord)) ?? all.FirstOrDefault());
            EndUpdate();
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
                var node = nodes.Add(child, null);
                AddChildren(node.Nodes, child, false);
            }
        }

        /// <summary>The text of a node's cell: its value, as GetNodeDisplayValue gives it (which may hide the node).</summary>
        private object DisplayValue(TreeListNode node, TreeListColumn column)
        {
            var display = new GetNodeDisplayValueEventArgs(node, column) { Value = node.GetValue(column) };
            GetNodeDisplayValue?.Invoke(this, display);
            return display.Value;
        }

        /// <summary>The image of a node: SelectImageList's image at the index GetSelectImage gives.</summary>
        private Image NodeImage(TreeListNode node)
        {
            var image = new GetSelectImageEventArgs(node);
            GetSelectImage?.Invoke(this, image);
            // Only an ImageCollection gives images in this stub. A Windows Forms ImageList, or any
            // other object, leaves the image column empty, unlike DevExpress, whose
            // SelectImageList also takes an ImageList.
            return SelectImageList is ImageCollection images && image.NodeImageIndex >= 0 && image.NodeImageIndex < images.Images.List.Count ? images.Images[image.NodeImageIndex] : null;
        }

        /// <summary>The style NodeCellStyle gives a node's row.</summary>
        private void ApplyStyle(TreeListNode node, DataGridViewRow row)
        {
            // In this stub, NodeCellStyle is raised once per row, always with the first column,
            // and its appearance is applied to the whole row. DevExpress raises it for each cell
            // with that cell's own column. Only FontStyleDelta, ForeColor and BackColor are
            // carried over here.
            var style = new GetCustomNodeCellStyleEventArgs(node) { Column = Columns.FirstOrDefault() };
            NodeCellStyle?.Invoke(this, style);
            if (style.Appearance.FontStyleDelta != FontStyle.Regular)
                row.DefaultCellStyle.Font = new Font(Font, style.Appearance.FontStyleDelta);
            if (!style.Appearance.ForeColor.IsEmpty)
                row.DefaultCellStyle.ForeColor = style.Appearance.ForeColor;
            if (!style.Appearance.BackColor.IsEmpty)
                row.DefaultCellStyle.BackColor = style.Appearance.BackColor;
        }

        public List<TreeListNode> GetAllCheckedNodes() => All(Nodes).Where(n => n.Checked).ToList();

        public void SetNodeCheckState(TreeListNode node, CheckState state, bool recursive)
        {
            foreach (var checkedNode in recursive ? new[] { node }.Concat(All(node.Nodes)) : new[] { node })
                checkedNode.Checked = state == CheckState.Checked;
        }

        /// <summary>Shows a node's check state in its check box.</summary>
        internal void ShowChecked(TreeListNode node)
        {
            var row = _grid?.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Tag == node);
            if (row != null && _grid.Columns.Contains(CheckColumnName))
                row.Cells[CheckColumnName].Value = node.Checked;
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public partial class TreeListColumn
    {
        public int MinWidth { get; set; }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A node: a row of values (unbound) or a record of the data source, with its child nodes.</summary>
    public class TreeListNode
    {
        private bool m_checked;

        internal TreeListNode(TreeList treeList, TreeListNode parent, object record, object[] values)
        {
            TreeList = treeList;
            ParentNode = parent;
            DataRecord = record;
            Values = values ?? new object[0];
            Nodes = new TreeListNodes(treeList, this);
        }

        public TreeList TreeList { get; }
        public TreeListNode ParentNode { get; }
        public TreeListNodes Nodes { get; }
        public bool HasChildren => Nodes.Count > 0;
        public object Tag { get; set; }
        public bool Expanded { get; set; }
        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;

        /// <summary>A hidden node is left out of the tree.</summary>
        public bool Visible { get; set; } = true;
        internal object DataRecord { get; }
        internal object[] Values { get; }

        public bool Checked
        {
            get => m_checked;
            set
            {
                m_checked = value;
                TreeList.ShowChecked(this);
            }
        }

        /// <summary>
        /// This is never Indeterminate in this stub. In DevExpress, a parent whose children are
        /// only partly checked shows Indeterminate when recursive checking is on.
        /// </summary>
        public CheckState CheckState => m_checked ? CheckState.Checked : CheckState.Unchecked;

        /// <summary>The node's value in the column (by the column's place in Columns); a record's first cell is the record.</summary>
        public object GetValue(TreeListColumn column)
        {
            var index = TreeList.Columns.IndexOf(column);
            // In this stub, a data-source node's cells never come from VirtualTreeGetCellValue.
            // The first column gives the record itself and every other column gives null.
            // DevExpress instead asks an IVirtualTreeListData source for each cell's value.
            return index >= 0 && index < Values.Length ? Values[index] : index == 0 ? DataRecord : null;
        }
    }

    /// <summary>The child nodes of a node (or the top-level nodes); nodes may be added from a worker thread.</summary>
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

        public int Count
        {
            get { lock (m_treeList.Sync) return m_nodes.Count; }
        }

        public TreeListNode this[int index]
        {
            get { lock (m_treeList.Sync) return m_nodes[index]; }
        }

        internal TreeListNode Add(object record, object[] values)
        {
            var node = new TreeListNode(m_treeList, m_parent, record, values);
            lock (m_treeList.Sync)
                m_nodes.Add(node);
            return node;
        }

        internal void Clear()
        {
            lock (m_treeList.Sync)
                m_nodes.Clear();
        }

        public IEnumerator<TreeListNode> GetEnumerator()
        {
            lock (m_treeList.Sync)
                return m_nodes.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
