// Stands in for DevExpress.XtraPivotGrid (DevExpress.XtraPivotGrid.dll): a pivot grid's fields and their layout stream.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraPivotGrid
{
    public class PivotGridControl : Control, ISupportInitialize
    {
        public PivotGridFieldCollection Fields { get; } = new PivotGridFieldCollection();

        public void SaveLayoutToStream(Stream stream) => ColumnLayout.Save(stream, Fields);
        public void RestoreLayoutFromStream(Stream stream) => ColumnLayout.Restore(stream, Fields);

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class PivotGridField : ILayoutColumn
    {
        public string Name { get; set; }
        public string FieldName { get; set; }
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get => AreaIndex; set { AreaIndex = value; Visible = value >= 0; } }
        public int AreaIndex { get; set; }
        public int Width { get; set; } = 100;
    }

    public class PivotGridFieldCollection : Collection<PivotGridField>
    {
        public void AddRange(PivotGridField[] fields) { foreach (var f in fields) Add(f); }
    }
}

namespace DevExpress.XtraPivotGrid.Data
{
    // the namespace of the pivot grid's data engine, which the stand-in does not hold
    internal static class PivotData { }
}
