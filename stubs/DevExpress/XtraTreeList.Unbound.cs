// Stands in for DevExpress.XtraTreeList (DevExpress.XtraTreeList.dll): unbound nodes (a row of values each, children
// under their parent) and a data source's nodes (XtraTreeList.Nodes.cs) shown in a DataGridView, one row per node in
// tree order with the first column indented by level (a double click opens or closes a node with children); the
// focused node, hit tests, best fit. Nodes may be added from a worker thread while the list has no window yet; they
// are shown once it has one.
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

    public class TreeListOptionsFind { public bool AlwaysVisible { get; set; } }

    public partial class TreeList
    {
        private const string CheckColumnName = "DX$CheckColumn", ImageColumnName = "DX$ImageColumn";
        private TreeListNodes _nodes;
        private DataGridView _grid;
        private int _updating;
        private bool _showing;
        private TreeListNode _focusedNode;
        private string _shownColumns;

        /// <summary>Guards the nodes, which a worker thread may add to.</summary>
        internal readonly object Sync = new object();

        public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public string ActiveFilterString { get; set; }

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        /// <summary>The top-level nodes.</summary>
        public TreeListNodes Nodes => _nodes ?? (_nodes = new TreeListNodes(this, null));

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
                _grid.MouseDown += (s, e) => OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, e.X + _grid.Left, e.Y + _grid.Top, e.Delta));
                _grid.MouseDoubleClick += (s, e) =>
                {
                    // a node with children opens or closes
                    if (CalcHitInfo(new Point(e.X + _grid.Left, e.Y + _grid.Top)).Node is TreeListNode node && node.HasChildren)
                    {
                        node.Expanded = !node.Expanded;
                        ShowNodes();
                    }
                    OnDoubleClick(new DXMouseEventArgs(e.Button, e.Clicks, e.X + _grid.Left, e.Y + _grid.Top, e.Delta));
                };
                _grid.CellContentClick += (s, e) =>
                {
                    if (e.RowIndex >= 0 && _grid.Columns[e.ColumnIndex].Name == CheckColumnName && _grid.Rows[e.RowIndex].Tag is TreeListNode node)
                        SetNodeCheckState(node, node.Checked ? CheckState.Unchecked : CheckState.Checked, OptionsBehavior.AllowRecursiveNodeChecking);
                };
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
            var node = (parentNode?.Nodes ?? Nodes).Add(null, (object[])nodeData);
            ShowNodes();
            return node;
        }

        public void ClearNodes()
        {
            Nodes.Clear();
            Focus(null);
            ShowNodes();
        }

        public void ExpandAll()
        {
            foreach (var node in All(Nodes)) node.Expanded = true;
            ShowNodes();
        }

        public void BeginUnboundLoad() => BeginUpdate();
        public void EndUnboundLoad() => EndUpdate();
        public void BeginUpdate() { lock (Sync) _updating++; }

        public void EndUpdate()
        {
            lock (Sync) _updating = Math.Max(0, _updating - 1);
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
            return new TreeListHitInfo
            {
                Node = hit.RowIndex >= 0 ? _grid.Rows[hit.RowIndex].Tag as TreeListNode : null,
                Column = hit.ColumnIndex >= 0 ? _grid.Columns[hit.ColumnIndex].Tag as TreeListColumn ?? Columns.FirstOrDefault() : null
            };
        }

        public void BestFitColumns(bool allowShrink = false)
        {
            if (_grid == null) return;
            foreach (var fit in ColumnWidths.Fit(_grid))
                if (fit.Key.Tag is TreeListColumn column && (allowShrink || fit.Value > fit.Key.Width)) column.Width = fit.Key.Width = fit.Value;
        }

        // Mono's InvokeRequired is false on every thread until the window's creation is done (OnHandleCreated runs
        // before it knows the window's thread), so the list keeps the thread its window was made on.
        System.Threading.Thread _windowThread;

        protected override void OnHandleCreated(EventArgs e)
        {
            _windowThread = System.Threading.Thread.CurrentThread;
            base.OnHandleCreated(e);
            ShowNodes();
        }

        /// <summary>
        /// Shows the visible columns and the nodes (children of expanded nodes under them), once the list has a window:
        /// a check box and an image before them where the list shows those.
        /// </summary>
        internal void ShowNodes()
        {
            if (!IsHandleCreated) return;
            if (_windowThread != System.Threading.Thread.CurrentThread) { BeginInvoke(new Action(ShowNodes)); return; }
            List<TreeListNode> nodes;
            lock (Sync)
            {
                if (_updating > 0) return;
                nodes = Shown(Nodes).ToList();
            }
            var grid = Grid;
            _showing = true;
            try
            {
                grid.Rows.Clear();
                grid.Columns.Clear();
                grid.ColumnHeadersVisible = OptionsView.ShowColumns;
                _shownColumns = ColumnsShown();
                if (OptionsView.ShowCheckBoxes)
                    grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = CheckColumnName, HeaderText = "", Width = 24 });
                if (SelectImageList != null)
                    grid.Columns.Add(new DataGridViewImageColumn { Name = ImageColumnName, HeaderText = "", Width = 24 });
                var columns = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
                foreach (var c in columns)
                {
                    // the columns share the list's width by their widths (DevExpress's AutoWidth, on by default)
                    var shown = new DataGridViewTextBoxColumn { Name = c.Name ?? c.FieldName, HeaderText = c.Caption ?? c.FieldName, Width = c.Width, Tag = c,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, FillWeight = Math.Max(1, c.Width) };
                    shown.DefaultCellStyle.Format = c.Format.FormatString;
                    grid.Columns.Add(shown);
                }
                var hidden = new HashSet<TreeListNode>();
                foreach (var node in nodes)
                {
                    var cells = columns.Select(c => DisplayValue(node, c)).ToList();
                    if (!node.Visible || node.ParentNode != null && hidden.Contains(node.ParentNode))
                    {
                        hidden.Add(node);
                        continue;
                    }
                    if (SelectImageList != null) cells.Insert(0, NodeImage(node));
                    if (OptionsView.ShowCheckBoxes) cells.Insert(0, node.Checked);
                    var row = new DataGridViewRow { Tag = node };
                    row.CreateCells(grid, cells.ToArray());
                    var first = row.Cells.Count - columns.Count;
                    if (first < row.Cells.Count) row.Cells[first].Style.Padding = new Padding(16 * node.Level, 0, 0, 0);
                    ApplyStyle(node, row);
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
