// Stands in for DevExpress.XtraTreeList (DevExpress.XtraTreeList.dll): unbound nodes (a row of values each, children
// under their parent) shown in a DataGridView, one row per node in tree order with the first column indented by
// level; the focused node, hit tests, best fit. Nodes may be added from a worker thread while the list has no
// window yet; they are shown once it has one.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class FocusedNodeChangedEventArgs : EventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) { OldNode = oldNode; Node = node; }
        public TreeListNode OldNode { get; }
        public TreeListNode Node { get; }
    }

    public class TreeListHitInfo
    {
        public TreeListNode Node { get; internal set; }
    }

    public class TreeListOptionsView { public bool ShowRoot { get; set; } = true; }
    public class TreeListOptionsBehavior { public bool Editable { get; set; } = true; }
    public class TreeListOptionsFind { public bool AlwaysVisible { get; set; } }

    public class RepositoryItemCollection : System.Collections.ObjectModel.Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
    }

    public partial class TreeList
    {
        private readonly List<TreeListNode> _nodes = new List<TreeListNode>();
        private DataGridView _grid;
        private int _updating;
        private bool _showing;
        private TreeListNode _focusedNode;
        private string _shownColumns;

        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public string ActiveFilterString { get; set; }

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        /// <summary>The top-level nodes.</summary>
        public IReadOnlyList<TreeListNode> Nodes { get { lock (_nodes) return _nodes.ToList(); } }

        /// <summary>The grid the nodes are shown in.</summary>
        private DataGridView Grid
        {
            get
            {
                if (_grid != null) return _grid;
                _grid = new DataGridView
                {
                    Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                    RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false
                };
                _grid.CurrentCellChanged += (s, e) => { if (!_showing) Focus(_grid.CurrentRow?.Tag as TreeListNode); };
                // Columns shown, hidden or moved since (a layout restored, a column hidden) are shown at the next paint.
                _grid.Paint += (s, e) => { if (ColumnsShown() != _shownColumns) BeginInvoke(new Action(ShowNodes)); };
                _grid.MouseDoubleClick += (s, e) => OnDoubleClick(new DXMouseEventArgs(e.Button, e.Clicks, e.X + _grid.Left, e.Y + _grid.Top, e.Delta));
                Controls.Add(_grid);
                return _grid;
            }
        }

        public TreeListNode FocusedNode
        {
            get => _focusedNode;
            set
            {
                Focus(value);
                var row = _grid?.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Tag == value);
                if (row != null && row.Cells.Count > 0) _grid.CurrentCell = row.Cells[0];
            }
        }

        private void Focus(TreeListNode node)
        {
            if (node == _focusedNode) return;
            var old = _focusedNode;
            _focusedNode = node;
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, node));
        }

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            var node = new TreeListNode(this, parentNode, (object[])nodeData);
            lock (_nodes)
            {
                if (parentNode == null) _nodes.Add(node);
                else parentNode.Nodes.Add(node);
            }
            ShowNodes();
            return node;
        }

        public void ClearNodes()
        {
            lock (_nodes) _nodes.Clear();
            Focus(null);
            ShowNodes();
        }

        public void ExpandAll()
        {
            lock (_nodes) foreach (var node in All(_nodes)) node.Expanded = true;
            ShowNodes();
        }

        public void BeginUnboundLoad() => BeginUpdate();
        public void EndUnboundLoad() => EndUpdate();
        public void BeginUpdate() { lock (_nodes) _updating++; }

        public void EndUpdate()
        {
            lock (_nodes) _updating = Math.Max(0, _updating - 1);
            ShowNodes();
        }

        /// <summary>The value of the column in the focused node (by the column's place in Columns).</summary>
        public object GetFocusedRowCellValue(TreeListColumn column)
        {
            return _focusedNode?.GetValue(column);
        }

        public TreeListHitInfo CalcHitInfo(Point point)
        {
            if (_grid == null) return new TreeListHitInfo();
            var hit = _grid.HitTest(point.X - _grid.Left, point.Y - _grid.Top);
            return new TreeListHitInfo { Node = hit.RowIndex >= 0 ? _grid.Rows[hit.RowIndex].Tag as TreeListNode : null };
        }

        public void BestFitColumns(bool allowShrink = false)
        {
            if (_grid == null) return;
            foreach (var fit in ColumnWidths.Fit(_grid))
                if (allowShrink || fit.Value > fit.Key.Width) ((TreeListColumn)fit.Key.Tag).Width = fit.Key.Width = fit.Value;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            ShowNodes();
        }

        /// <summary>Shows the visible columns and the nodes (children of expanded nodes under them), once the list has a window.</summary>
        internal void ShowNodes()
        {
            if (!IsHandleCreated) return;
            if (InvokeRequired) { BeginInvoke(new Action(ShowNodes)); return; }
            List<TreeListNode> nodes;
            lock (_nodes)
            {
                if (_updating > 0) return;
                nodes = Shown(_nodes).ToList();
            }
            var grid = Grid;
            _showing = true;
            try
            {
                grid.Rows.Clear();
                grid.Columns.Clear();
                _shownColumns = ColumnsShown();
                var columns = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
                foreach (var c in columns)
                {
                    var shown = new DataGridViewTextBoxColumn { Name = c.Name ?? c.FieldName, HeaderText = c.Caption ?? c.FieldName, Width = c.Width, Tag = c };
                    shown.DefaultCellStyle.Format = c.Format.FormatString;
                    grid.Columns.Add(shown);
                }
                foreach (var node in nodes)
                {
                    var row = new DataGridViewRow { Tag = node };
                    row.CreateCells(grid, columns.Select(c => Columns.IndexOf(c) < node.Values.Length ? node.Values[Columns.IndexOf(c)] : null).ToArray());
                    if (row.Cells.Count > 0) row.Cells[0].Style.Padding = new Padding(16 * node.Level, 0, 0, 0);
                    grid.Rows.Add(row);
                }
                var focused = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Tag == _focusedNode) ?? (grid.Rows.Count > 0 ? grid.Rows[0] : null);
                if (focused != null && focused.Cells.Count > 0) grid.CurrentCell = focused.Cells[0];
            }
            finally { _showing = false; }
            Focus(grid.CurrentRow?.Tag as TreeListNode);
        }

        private string ColumnsShown() => string.Join(",", Columns.Select(c => c.VisibleIndex + ":" + c.Width));

        private static IEnumerable<TreeListNode> Shown(IEnumerable<TreeListNode> nodes)
        {
            foreach (var node in nodes)
            {
                yield return node;
                if (node.Expanded) foreach (var child in Shown(node.Nodes)) yield return child;
            }
        }

        private static IEnumerable<TreeListNode> All(IEnumerable<TreeListNode> nodes) => nodes.SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        internal TreeListNode(TreeList treeList, TreeListNode parent, object[] values)
        {
            TreeList = treeList;
            ParentNode = parent;
            Values = values ?? new object[0];
        }

        public TreeList TreeList { get; }
        public TreeListNode ParentNode { get; }
        public object Tag { get; set; }
        public bool Expanded { get; set; }
        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;
        public List<TreeListNode> Nodes { get; } = new List<TreeListNode>();
        internal object[] Values { get; }

        public object GetValue(TreeListColumn column)
        {
            var index = TreeList.Columns.IndexOf(column);
            return index >= 0 && index < Values.Length ? Values[index] : null;
        }
    }
}

namespace DevExpress.XtraTreeList.Data
{
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
}

namespace DevExpress.XtraTreeList.Columns
{
    public partial class TreeListColumn
    {
        public string Caption { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public FormatInfo Format { get; } = new FormatInfo();
        public RepositoryItem ColumnEdit { get; set; }
    }
}
