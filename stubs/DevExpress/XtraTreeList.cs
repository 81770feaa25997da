// Stands in for DevExpress.XtraTreeList (DevExpress.XtraTreeList.dll): a tree list's columns and their layout stream.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList
{
    public partial class TreeList : Control, ISupportInitialize
    {
        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();

        public void SaveLayoutToStream(Stream stream) => ColumnLayout.Save(stream, Columns);
        public void RestoreLayoutFromStream(Stream stream) => ColumnLayout.Restore(stream, Columns);

        /// <summary>
        /// Empty in this stub; the real TreeList holds back layout and data updates from BeginInit
        /// until the matching EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public partial class TreeListColumn : ILayoutColumn
    {
        private int _visibleIndex = -1;
        public string Name { get; set; }
        public string FieldName { get; set; }
        public int Width { get; set; } = 50;
        public bool Visible { get => _visibleIndex >= 0; set => _visibleIndex = value ? System.Math.Max(_visibleIndex, 0) : -1; }
        public int VisibleIndex { get => _visibleIndex; set => _visibleIndex = value; }
    }

    public partial class TreeListColumnCollection : Collection<TreeListColumn>
    {
        public void AddRange(TreeListColumn[] columns) { foreach (var c in columns) Add(c); }
    }
}
