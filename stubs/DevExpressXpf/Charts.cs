// Stands in for the DevExpress WPF charts, chart designer, pivot grid, map, scheduler, dashboard and report
// designer (DevExpress.Xpf.Charts, .PivotGrid, .Map, .Scheduler, DevExpress.DashboardCommon, DevExpress.XtraReports,
// …) as far as 016 uses them; compile only.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/charts", "DevExpress.Xpf.Charts")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/pivotgrid", "DevExpress.Xpf.PivotGrid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/map", "DevExpress.Xpf.Map")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/scheduler", "DevExpress.Xpf.Scheduler")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/reports/userdesigner", "DevExpress.Xpf.Reports.UserDesigner")]

namespace DevExpress.Xpf.Charts {
    public class Legend : Control { }
    public class Series : DependencyObject {
        public string ArgumentDataMember { get; set; }
        public string ValueDataMember { get; set; }
    }
    public class BarSideBySideSeries2D : Series { }
    public class Range {
        object minValue, maxValue;
        /// <summary>
        /// Only stores the two bounds; the real range applies them, so the chart axis redraws to
        /// show just that span.
        /// </summary>
        public void SetMinMaxValues(object minValue, object maxValue) { this.minValue = minValue; this.maxValue = maxValue; }
    }
    public class Axis2D : DependencyObject {
        public Range ActualVisualRange { get; } = new Range();
    }
    public abstract class Diagram : Control {
        public Series SeriesTemplate { get; set; }
        public string SeriesDataMember { get; set; }
    }
    public class XYDiagram2D : Diagram {
        public Axis2D ActualAxisX { get; } = new Axis2D();
    }
    public class ChartControl : Control {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(nameof(DataSource), typeof(object), typeof(ChartControl));
        public static readonly DependencyProperty DiagramProperty = DependencyProperty.Register(nameof(Diagram), typeof(Diagram), typeof(ChartControl));
        public static readonly DependencyProperty LegendProperty = DependencyProperty.Register(nameof(Legend), typeof(Legend), typeof(ChartControl));
        public object DataSource { get { return GetValue(DataSourceProperty); } set { SetValue(DataSourceProperty, value); } }
        public Diagram Diagram { get { return (Diagram)GetValue(DiagramProperty); } set { SetValue(DiagramProperty, value); } }
        public Legend Legend { get { return (Legend)GetValue(LegendProperty); } set { SetValue(LegendProperty, value); } }
    }
}

namespace DevExpress.Charts.Designer {
    public class ChartDesigner {
        public ChartDesigner(DevExpress.Xpf.Charts.ChartControl chart) { Chart = chart; }
        internal DevExpress.Xpf.Charts.ChartControl Chart { get; }
    }
    public class ChartDesignerWindow : Window {
        public ChartDesignerWindow(ChartDesigner designer, bool showModal, DevExpress.Xpf.Core.Theme theme) { Content = designer.Chart; }
        bool closingWithoutDialog;
        public void CloseWithoutDialog() { closingWithoutDialog = true; Close(); }
    }
}

namespace DevExpress.Charts.Designer.Native {
    public static class ChartDesignerHelper {
        public static void PrepareDesignerChart(DevExpress.Charts.Designer.ChartDesigner designer) { }
    }
}

namespace DevExpress.Xpf.PivotGrid {
    public class PivotGridField : FrameworkContentElement {
        public List<object> FilterValues { get; } = new List<object>();
    }
    public class PivotGridGroup : FrameworkContentElement { }
    public class PivotGridControl : Control {
        public static bool AllowInfiniteGridSize { get; set; }
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(nameof(DataSource), typeof(object), typeof(PivotGridControl));
        public object DataSource { get { return GetValue(DataSourceProperty); } set { SetValue(DataSourceProperty, value); } }
        public ObservableCollection<PivotGridField> Fields { get; } = new ObservableCollection<PivotGridField>();
        public ObservableCollection<PivotGridGroup> Groups { get; } = new ObservableCollection<PivotGridGroup>();
    }
}

namespace DevExpress.Xpf.Map {
    public class MapItem : DependencyObject { }
    public class ShapesLoadedEventArgs : EventArgs {
        public ShapesLoadedEventArgs(IList<MapItem> shapes) { Shapes = shapes; }
        public IList<MapItem> Shapes { get; }
    }
    public delegate void ShapesLoadedEventHandler(object sender, ShapesLoadedEventArgs e);
    public abstract class MapDataAdapterBase : DependencyObject { }
    public class ShapefileDataAdapter : MapDataAdapterBase {
        public static readonly DependencyProperty FileUriProperty = DependencyProperty.Register(nameof(FileUri), typeof(Uri), typeof(ShapefileDataAdapter));
        public Uri FileUri { get { return (Uri)GetValue(FileUriProperty); } set { SetValue(FileUriProperty, value); } }
        /// <summary>
        /// Never raised in this stub, which does not read the file at FileUri; the real adapter
        /// loads the shapefile and raises ShapesLoaded with the shapes it read.
        /// </summary>
        public event ShapesLoadedEventHandler ShapesLoaded;
    }
    public class PieDataProvider : DependencyObject {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(nameof(Source), typeof(Uri), typeof(PieDataProvider));
        public Uri Source { get { return (Uri)GetValue(SourceProperty); } set { SetValue(SourceProperty, value); } }
    }
    public class VectorLayer : Control {
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(VectorLayer));
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register(nameof(Data), typeof(MapDataAdapterBase), typeof(VectorLayer));
        public static readonly DependencyProperty PieDataProviderProperty = DependencyProperty.Register(nameof(PieDataProvider), typeof(PieDataProvider), typeof(VectorLayer));
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }
        public MapDataAdapterBase Data { get { return (MapDataAdapterBase)GetValue(DataProperty); } set { SetValue(DataProperty, value); } }
        public PieDataProvider PieDataProvider { get { return (PieDataProvider)GetValue(PieDataProviderProperty); } set { SetValue(PieDataProviderProperty, value); } }
    }
    [ContentProperty(nameof(Layers))]
    public class MapControl : Control {
        public ObservableCollection<VectorLayer> Layers { get; } = new ObservableCollection<VectorLayer>();
    }
}

namespace DevExpress.XtraScheduler {
    public enum AppointmentType { Normal, Pattern, Occurrence, ChangedOccurrence, DeletedOccurrence }
    public class Resource {
        public Resource(object id) { Id = id; }
        internal object Id { get; }
        public string Caption { get; set; }
    }
    public class Appointment {
        public string Subject { get; set; }
        public string Location { get; set; }
        public string Description { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public bool AllDay { get; set; }
        public object ResourceId { get; set; }
        public object LabelKey { get; set; }
        public object StatusKey { get; set; }
    }
}

namespace DevExpress.Xpf.Scheduler {
    using DevExpress.XtraScheduler;
    public class ResourceStorage : List<Resource> {
        public Resource GetResourceById(object id) { return this.FirstOrDefault(r => Equals(r.Id, id)); }
    }
    public class AppointmentStorage : List<Appointment> { }
    public class SchedulerStorage {
        public ResourceStorage ResourceStorage { get; } = new ResourceStorage();
        public AppointmentStorage AppointmentStorage { get; } = new AppointmentStorage();
        /// <summary>
        /// BeginUpdate and EndUpdate do nothing here; the real storage holds back change
        /// notifications from BeginUpdate until the matching EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public Resource CreateResource(object id) { return new Resource(id); }
        /// <summary>
        /// The type argument is ignored and a plain appointment is returned; the real storage
        /// creates an appointment of the requested type, such as a recurrence pattern.
        /// </summary>
        public Appointment CreateAppointment(AppointmentType type) { return new Appointment(); }
    }
    public class SchedulerControl : Control {
        public static readonly DependencyProperty StartProperty = DependencyProperty.Register(nameof(Start), typeof(DateTime), typeof(SchedulerControl));
        public DateTime Start { get { return (DateTime)GetValue(StartProperty); } set { SetValue(StartProperty, value); } }
        public SchedulerStorage Storage { get; } = new SchedulerStorage();
    }
}

namespace DevExpress.DashboardCommon {
    public interface IDashboardDataSource { }
    public abstract class DataItem : Component, ISupportInitialize {
        public string DataMember { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
    public class Dimension : DataItem { }
    public class Measure : DataItem { }
    public class DataItemRepository : Dictionary<string, DataItem> {
        public void Add(DataItem dataItem, string id) { base.Add(id, dataItem); }
    }
    public class DashboardObjectDataSource : Component, IDashboardDataSource, ISupportInitialize {
        public string ComponentName { get; set; }
        public string DataMember { get; set; }
        public object DataSource { get; set; }
        public string Name { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
    public abstract class DashboardItem : Component, ISupportInitialize {
        public string ComponentName { get; set; }
        public string Name { get; set; }
        public bool ShowCaption { get; set; }
        public IDashboardDataSource DataSource { get; set; }
        public DataItemRepository DataItemRepository { get; } = new DataItemRepository();
        public void BeginInit() { }
        public void EndInit() { }
    }
    public class InteractivityOptions {
        public bool IgnoreMasterFilters { get; set; }
    }
    public class MapViewport {
        public double BottomLatitude { get; set; }
        public double CenterPointLatitude { get; set; }
        public double CenterPointLongitude { get; set; }
        public double LeftLongitude { get; set; }
        public double TopLatitude { get; set; }
    }
    public class GeoPointMapDashboardItem : DashboardItem {
        public bool EnableClustering { get; set; }
        public InteractivityOptions InteractivityOptions { get; } = new InteractivityOptions();
        public Dimension Latitude { get; set; }
        public Dimension Longitude { get; set; }
        public Measure Value { get; set; }
        public MapViewport Viewport { get; } = new MapViewport();
    }
    public abstract class DashboardLayoutNode {
        public DashboardItem DashboardItem { get; set; }
    }
    public class DashboardLayoutItem : DashboardLayoutNode { }
    public class DashboardLayoutGroup : DashboardLayoutNode {
        public List<DashboardLayoutNode> ChildNodes { get; } = new List<DashboardLayoutNode>();
    }
    public class DashboardTitle {
        public string Text { get; set; }
    }
    public class Dashboard : Component, ISupportInitialize {
        public List<IDashboardDataSource> DataSources { get; } = new List<IDashboardDataSource>();
        public List<DashboardItem> Items { get; } = new List<DashboardItem>();
        public DashboardLayoutGroup LayoutRoot { get; set; }
        public DashboardTitle Title { get; } = new DashboardTitle();
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraCharts {
    public class Series {
        public string Name { get; set; }
    }
}

namespace DevExpress.XtraReports.UI {
    public class XRControl {
        public string Name { get; set; }
    }
    public class XRControlCollection : List<XRControl> { }
    public class XRChart : XRControl {
        public List<DevExpress.XtraCharts.Series> Series { get; } = new List<DevExpress.XtraCharts.Series>();
    }
    public class XRPivotGrid : XRControl { }
    public class Band {
        public XRControlCollection Controls { get; } = new XRControlCollection();
    }
    public class TopMarginBand : Band { }
    public class XRControlStyle { }
    public class XtraReport {
        public List<Band> Bands { get; } = new List<Band>();
        public List<XRControlStyle> StyleSheet { get; } = new List<XRControlStyle>();
        /// <summary>
        /// Looks only at controls placed directly in a band; the real report also searches controls
        /// nested inside containers such as panels and tables, so a nested name gives null here.
        /// </summary>
        public XRControl FindControl(string name, bool ignoreCase) {
            var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return Bands.SelectMany(b => b.Controls).FirstOrDefault(c => string.Equals(c.Name, name, comparison));
        }
    }
}

namespace DevExpress.Diagram.Core {
    public enum ModifySelectionMode { ReplaceSelection, AddToSelection, RemoveFromSelection }
}

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
    public class XRControlDiagramItem {
        public XRControlDiagramItem(object xrObject) { }
    }
    public class XRPivotGridDiagramItem : XRControlDiagramItem {
        public XRPivotGridDiagramItem(object xrObject) : base(xrObject) { }
    }
    public class DiagramItemFactory {
        public XRControlDiagramItem GetModel(object xrObject) {
            if(xrObject is DevExpress.XtraReports.UI.XRChart) return new DevExpress.Xpf.Reports.UserDesigner.ChartDesigner.XRChartDiagramItem(xrObject);
            if(xrObject is DevExpress.XtraReports.UI.XRPivotGrid) return new XRPivotGridDiagramItem(xrObject);
            return new XRControlDiagramItem(xrObject);
        }
    }
    public class ReportDiagram {
        readonly List<XRControlDiagramItem> selectedItems = new List<XRControlDiagramItem>();
        public void SelectItem(XRControlDiagramItem item, DevExpress.Diagram.Core.ModifySelectionMode modifySelectionMode = DevExpress.Diagram.Core.ModifySelectionMode.ReplaceSelection) {
            if(modifySelectionMode == DevExpress.Diagram.Core.ModifySelectionMode.ReplaceSelection) selectedItems.Clear();
            if(modifySelectionMode == DevExpress.Diagram.Core.ModifySelectionMode.RemoveFromSelection) selectedItems.Remove(item); else selectedItems.Add(item);
        }
    }
    public class XtraReportDiagramItem {
        public XtraReportDiagramItem(DevExpress.XtraReports.UI.XtraReport report) { XRObject = report; }
        public DevExpress.XtraReports.UI.XtraReport XRObject { get; }
        public DiagramItemFactory Factory { get; } = new DiagramItemFactory();
        public ReportDiagram Diagram { get; } = new ReportDiagram();
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.ChartDesigner {
    public class XRChartDiagramItem : DevExpress.Xpf.Reports.UserDesigner.XRDiagram.XRControlDiagramItem {
        public XRChartDiagramItem(object xrObject) : base(xrObject) { }
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner {
    public class ReportDesignerDocument {
        public ReportDesignerDocument(DevExpress.XtraReports.UI.XtraReport report) { ReportModel = new DevExpress.Xpf.Reports.UserDesigner.XRDiagram.XtraReportDiagramItem(report); }
        public DevExpress.Xpf.Reports.UserDesigner.XRDiagram.XtraReportDiagramItem ReportModel { get; }
    }
    public class ReportDesigner : Control {
        public ReportDesignerDocument OpenDocument(DevExpress.XtraReports.UI.XtraReport report) { return new ReportDesignerDocument(report); }
    }
}
