// Stands in for DevExpress XtraCharts on plain Windows Forms: a chart holds series of points (given, or
// read from its DataSource through the series' data members and filters) and draws them: pie series as
// a pie, the others as bars per argument, with the titles and a legend. Diagram, axis and legend options
// are kept as given.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    public enum ViewType { Bar, StackedBar, Point, Line, Area, Pie, Doughnut }
    public enum ScaleType { Auto, Qualitative, Numerical, DateTime }
    public enum ScaleMode { Automatic, Manual, Continuous }
    public enum DateTimeMeasureUnit { Millisecond, Second, Minute, Hour, Day, Week, Month, Quarter, Year }
    public enum DateTimeGridAlignment { Millisecond, Second, Minute, Hour, Day, Week, Month, Quarter, Year }
    public enum AggregateFunction { None, Average, Sum, Minimum, Maximum, Count }
    public enum ScaleBreakStyle { Straight, Ragged, Waved }
    public enum FillMode { Empty, Solid, Gradient, Hatch }
    public enum CrosshairLabelMode { ShowCommonForAllSeries, ShowForEachSeries, ShowForNearestSeries }
    public enum CrosshairSnapMode { NearestArgument, NearestValue }
    public enum LegendAlignmentHorizontal { Left, LeftOutside, Center, Right, RightOutside }
    public enum LegendAlignmentVertical { Top, TopOutside, Center, Bottom, BottomOutside }
    public enum LegendDirection { TopToBottom, BottomToTop, LeftToRight, RightToLeft }
    public enum ResolveOverlappingMode { None, Default, HideOverlapped, JustifyAroundPoint, JustifyAllAroundPoint }
    public enum PaletteScaleMode { Repeat, Extrapolate }
    public enum DataFilterCondition { Equal, NotEqual, GreaterThan, GreaterThanOrEqual, LessThan, LessThanOrEqual }
    public enum PieSeriesLabelPosition { Inside, Outside, TwoColumns, Radial, Tangent }

    public class RectangleIndents
    {
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
    }

    public class BorderOptions
    {
        public DefaultBoolean Visibility { get; set; }
        public Color Color { get; set; }
    }

    public class Legend
    {
        public Font Font { get; set; }
        public Color TextColor { get; set; }
        public bool MarkerVisible { get; set; } = true;
        public string Name { get; set; }
        public LegendAlignmentHorizontal AlignmentHorizontal { get; set; }
        public LegendAlignmentVertical AlignmentVertical { get; set; }
        public LegendDirection Direction { get; set; }
        public DefaultBoolean Visibility { get; set; }
        public BorderOptions Border { get; } = new BorderOptions();
        public RectangleIndents Margins { get; } = new RectangleIndents();
        public RectangleIndents Padding { get; } = new RectangleIndents();
    }

    public class CrosshairOptions
    {
        public CrosshairLabelMode CrosshairLabelMode { get; set; }
        public CrosshairSnapMode SnapMode { get; set; }
        public bool ShowArgumentLine { get; set; }
    }

    public class EmptyChartText
    {
        public string Text { get; set; } = "";
    }

    public class Title
    {
        public string Text { get; set; }
        public Font Font { get; set; } = new Font("Tahoma", 10F, FontStyle.Bold);
        public Color TextColor { get; set; } = Color.Black;
        public DefaultBoolean Visibility { get; set; }
    }

    public class ChartTitle : Title, ISupportInitialize
    {

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class PaletteEntry
    {
        public PaletteEntry(Color color, Color color2)
        {
            Color = color;
            Color2 = color2;
        }

        public Color Color { get; }
        public Color Color2 { get; }
    }

    public class Palette
    {
        public Palette(string name, PaletteScaleMode scaleMode, PaletteEntry[] entries)
        {
            Name = name;
            ScaleMode = scaleMode;
            Entries = entries;
        }

        public string Name { get; }
        public PaletteScaleMode ScaleMode { get; }
        public PaletteEntry[] Entries { get; }
    }

    public class PaletteRepository : Dictionary<string, Palette>
    {
    }

    public class DataFilter
    {
        public DataFilter(string columnName, string dataType, DataFilterCondition condition, object value)
        {
            ColumnName = columnName;
            DataType = dataType;
            Condition = condition;
            Value = value;
        }

        public string ColumnName { get; }
        public string DataType { get; }
        public DataFilterCondition Condition { get; }
        public object Value { get; }

        internal bool Accepts(object row)
        {
            var value = TypeDescriptor.GetProperties(row)[ColumnName]?.GetValue(row);
            int comparison = value is IComparable comparable && Value != null && value.GetType() == Value.GetType() ? comparable.CompareTo(Value) : (Equals(value, Value) ? 0 : 1);
            switch (Condition)
            {
                case DataFilterCondition.Equal: return comparison == 0;
                case DataFilterCondition.NotEqual: return comparison != 0;
                case DataFilterCondition.GreaterThan: return comparison > 0;
                case DataFilterCondition.GreaterThanOrEqual: return comparison >= 0;
                case DataFilterCondition.LessThan: return comparison < 0;
                default: return comparison <= 0;
            }
        }
    }

    public class SeriesPoint
    {
        public SeriesPoint(object argument, params object[] values)
        {
            Argument = argument?.ToString();
            ArgumentValue = argument;
            Values = values.Select(ToDouble).ToArray();
        }

        public SeriesPoint(object argument, double value) : this(argument, new object[] { value })
        {
        }

        public string Argument { get; }
        public object ArgumentValue { get; }
        public double[] Values { get; }

        internal static double ToDouble(object value)
        {
            switch (value)
            {
                case null: return 0;
                case DateTime date: return date.ToOADate();
                case TimeSpan span: return span.TotalSeconds;
                default:
                    try
                    {
                        return Convert.ToDouble(value);
                    }
                    catch (Exception)
                    {
                        return 0;
                    }
            }
        }
    }

    public class SeriesPointCollection : List<SeriesPoint>
    {
    }

    public class FillStyle
    {
        public FillMode FillMode { get; set; }
    }

    public class SeriesViewBase : ISupportInitialize
    {
        public Color Color { get; set; }
        public FillStyle FillStyle { get; } = new FillStyle();
        public BorderOptions Border { get; } = new BorderOptions();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class BarSeriesView : SeriesViewBase { }
    public class StackedBarSeriesView : BarSeriesView { }
    public class PointSeriesView : SeriesViewBase { }
    public class PieSeriesView : SeriesViewBase { }

    public class SeriesLabelBase : ISupportInitialize
    {
        public Color TextColor { get; set; }
        public BorderOptions Border { get; } = new BorderOptions();
        public string TextPattern { get; set; }
        public ResolveOverlappingMode ResolveOverlappingMode { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class StackedBarSeriesLabel : SeriesLabelBase { }

    public class PieSeriesLabel : SeriesLabelBase
    {
        public PieSeriesLabelPosition Position { get; set; }
    }

    public class Series : ISupportInitialize
    {
        private SeriesViewBase m_view;

        public Series()
            : this("", ViewType.Bar)
        {
        }

        public Series(string name, ViewType viewType)
        {
            Name = name;
            m_view = CreateView(viewType);
            Label = m_view is PieSeriesView ? new PieSeriesLabel() : (SeriesLabelBase)new StackedBarSeriesLabel();
        }

        public string Name { get; set; }
        public string ArgumentDataMember { get; set; }
        public ScaleType ArgumentScaleType { get; set; }
        public ScaleType ValueScaleType { get; set; }
        public string CrosshairLabelPattern { get; set; }
        public string LegendTextPattern { get; set; }
        public object DataSource { get; set; }
        public NumericSummaryOptions NumericSummaryOptions { get; } = new NumericSummaryOptions();
        public DefaultBoolean CrosshairLabelVisibility { get; set; }
        public bool ShowInLegend { get; set; } = true;
        public SeriesLabelBase Label { get; set; }
        public SeriesPointCollection Points { get; } = new SeriesPointCollection();
        public List<string> ValueDataMembers { get; } = new List<string>();
        public List<DataFilter> DataFilters { get; } = new List<DataFilter>();

        public SeriesViewBase View
        {
            get => m_view;
            set => m_view = value ?? new BarSeriesView();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        private static SeriesViewBase CreateView(ViewType viewType)
        {
            switch (viewType)
            {
                case ViewType.Pie:
                // A doughnut series is drawn as a full pie here, without the hole that XtraCharts
                // leaves in the middle of a doughnut.
                case ViewType.Doughnut: return new PieSeriesView();
                case ViewType.Point:
                // Line series get the same point view as point series, and OnPaint draws every
                // view except pie as bars, whereas XtraCharts joins the points of a line series
                // with lines.
                case ViewType.Line: return new PointSeriesView();
                case ViewType.StackedBar: return new StackedBarSeriesView();
                default: return new BarSeriesView();
            }
        }

        /// <summary>The points from the chart's data source, when the series names its data members.</summary>
        internal IEnumerable<SeriesPoint> PointsFrom(object dataSource)
        {
            if (ArgumentDataMember == null || ValueDataMembers.Count == 0 || !(dataSource is IEnumerable rows))
                return Points;
            return rows.Cast<object>().Where(row => DataFilters.All(f => f.Accepts(row))).Select(row =>
            {
                var properties = TypeDescriptor.GetProperties(row);
                return new SeriesPoint(properties[ArgumentDataMember]?.GetValue(row), ValueDataMembers.Select(m => properties[m]?.GetValue(row)).ToArray());
            });
        }
    }

    public class NumericSummaryOptions
    {
        public string SummaryFunction { get; set; }
    }

    public class SeriesCollection : List<Series>
    {
        public Series this[string name] => this.FirstOrDefault(s => s.Name == name);
    }

    public class RangeOptions
    {
        public bool Auto { get; set; } = true;
        public bool AlwaysShowZeroLevel { get; set; }
        public object MinValue { get; private set; }
        public object MaxValue { get; private set; }

        public void SetMinMaxValues(object min, object max)
        {
            MinValue = min;
            MaxValue = max;
        }
    }

    public class DateTimeScaleOptions
    {
        public AggregateFunction AggregateFunction { get; set; }
        public DateTimeMeasureUnit MeasureUnit { get; set; }
        public ScaleMode ScaleMode { get; set; }
        public bool AutoGrid { get; set; } = true;
        public DateTimeGridAlignment GridAlignment { get; set; }
        public double GridSpacing { get; set; } = 1;
    }

    public class GridLines
    {
        public bool Visible { get; set; }
        public bool MinorVisible { get; set; }
    }

    public class ScaleBreakOptions
    {
        public ScaleBreakStyle Style { get; set; }
    }

    public class Tickmarks
    {
        public bool MinorVisible { get; set; }
    }

    public class AutoScaleBreaks
    {
        public int MaxCount { get; set; }
    }

    public class AxisLabel
    {
        public string TextPattern { get; set; }
    }

    public class Axis
    {
        public DateTimeScaleOptions DateTimeScaleOptions { get; } = new DateTimeScaleOptions();
        public GridLines GridLines { get; } = new GridLines();
        public ScaleBreakOptions ScaleBreakOptions { get; } = new ScaleBreakOptions();
        public Tickmarks Tickmarks { get; } = new Tickmarks();
        public AutoScaleBreaks AutoScaleBreaks { get; } = new AutoScaleBreaks();
        public AxisLabel Label { get; } = new AxisLabel();
        public RangeOptions VisualRange { get; } = new RangeOptions();
        public RangeOptions WholeRange { get; } = new RangeOptions();
        public string VisibleInPanesSerializable { get; set; }
    }

    public class ScrollBarOptions
    {
        public int BarThickness { get; set; }
    }

    public class XYDiagramPane
    {
        public DefaultBoolean EnableAxisXScrolling { get; set; }
        public DefaultBoolean EnableAxisYScrolling { get; set; }
        public ScrollBarOptions ScrollBarOptions { get; } = new ScrollBarOptions();
    }

    public class ScrollingOptions
    {
        public bool UseKeyboard { get; set; }
        public bool UseMouse { get; set; }
        public bool UseScrollBars { get; set; }
    }

    public class ZoomingOptions
    {
        public bool UseKeyboard { get; set; }
        public bool UseKeyboardWithMouse { get; set; }
        public bool UseMouseWheel { get; set; }
    }

    public class Diagram : ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class XYDiagram : Diagram
    {
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public XYDiagramPane DefaultPane { get; } = new XYDiagramPane();
        public RectangleIndents Margins { get; } = new RectangleIndents();
        public ScrollingOptions ScrollingOptions { get; } = new ScrollingOptions();
        public ZoomingOptions ZoomingOptions { get; } = new ZoomingOptions();
        public bool EnableAxisXScrolling { get; set; }
        public bool EnableAxisYScrolling { get; set; }
        public bool EnableAxisYZooming { get; set; }
        public bool Rotated { get; set; }
    }

    public class DrawOptions
    {
        public Color Color { get; set; }
        public FillStyle FillStyle { get; } = new FillStyle();
        public BorderOptions Border { get; } = new BorderOptions();
    }

    public class PieDrawOptions : DrawOptions { }
    public class BarDrawOptions : DrawOptions { }

    public class CustomDrawSeriesPointEventArgs : EventArgs
    {
        internal CustomDrawSeriesPointEventArgs(Series series, SeriesPoint point, DrawOptions drawOptions, string labelText)
        {
            Series = series;
            SeriesPoint = point;
            SeriesDrawOptions = drawOptions;
            LegendDrawOptions = drawOptions;
            LabelText = labelText;
            LegendText = point.Argument;
        }

        public Series Series { get; }
        public SeriesPoint SeriesPoint { get; }
        public DrawOptions SeriesDrawOptions { get; }
        public DrawOptions LegendDrawOptions { get; }
        public string LabelText { get; set; }
        public string LegendText { get; set; }
        public Color LegendTextColor { get; set; }
    }

    public delegate void CustomDrawSeriesPointEventHandler(object sender, CustomDrawSeriesPointEventArgs e);

    /// <summary>Draws its series: a pie for a pie series, else bars per argument, each series beside the others.</summary>
    public class ChartControl : Control, ISupportInitialize
    {
        private object m_dataSource;

        public ChartControl()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        public event CustomDrawSeriesPointEventHandler CustomDrawSeriesPoint;

        public SeriesCollection Series { get; } = new SeriesCollection();
        public List<ChartTitle> Titles { get; } = new List<ChartTitle>();
        public Legend Legend { get; } = new Legend();
        public BorderOptions BorderOptions { get; } = new BorderOptions();
        public CrosshairOptions CrosshairOptions { get; } = new CrosshairOptions();
        public EmptyChartText EmptyChartText { get; } = new EmptyChartText();
        public PaletteRepository PaletteRepository { get; } = new PaletteRepository();
        public new RectangleIndents Padding { get; } = new RectangleIndents();
        public string PaletteName { get; set; }
        public Diagram Diagram { get; set; } = new XYDiagram();

        public Series[] SeriesSerializable
        {
            get => Series.ToArray();
            set
            {
                Series.Clear();
                Series.AddRange(value);
            }
        }

        public object DataSource
        {
            get => m_dataSource;
            set
            {
                m_dataSource = value;
                Invalidate();
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void RefreshData()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            int top = 4;
            foreach (var title in Titles.Where(t => t.Visibility != DefaultBoolean.False && !string.IsNullOrEmpty(t.Text)))
            {
                var size = g.MeasureString(title.Text, title.Font);
                using (var brush = new SolidBrush(title.TextColor))
                    g.DrawString(title.Text, title.Font, brush, (Width - size.Width) / 2, top);
                top += (int)size.Height + 4;
            }
            var series = Series.Select(s => new { Series = s, Points = s.PointsFrom(s.DataSource ?? m_dataSource).ToList() }).Where(s => s.Points.Count > 0).ToList();
            var area = new Rectangle(8, top, Width - 16, Height - top - 8);
            if (series.Count == 0 || area.Width <= 0 || area.Height <= 0)
            {
                TextRenderer.DrawText(g, EmptyChartText.Text, Font, area, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                return;
            }
            // Only the first series' view is checked. When it is a pie, the other series are not
            // drawn at all, whereas XtraCharts draws each pie series as a pie of its own.
            if (series[0].Series.View is PieSeriesView)
                DrawPie(g, series[0].Series, series[0].Points, area);
            else
                DrawBars(g, series.Select(s => Tuple.Create(s.Series, s.Points)).ToList(), area);
        }

        private DrawOptions Draw(Series series, SeriesPoint point, int index, out string label)
        {
            var options = series.View is PieSeriesView ? (DrawOptions)new PieDrawOptions() : new BarDrawOptions();
            options.Color = !series.View.Color.IsEmpty && !(series.View is PieSeriesView) ? series.View.Color : PaletteColor(index);
            // The handler's LabelText is read back but no label, legend item or crosshair is ever
            // drawn here. A LabelText or LegendText set in CustomDrawSeriesPoint therefore shows
            // nothing, unlike XtraCharts, where it changes the visible label or legend text.
            var args = new CustomDrawSeriesPointEventArgs(series, point, options, point.Values.FirstOrDefault().ToString("0.##"));
            CustomDrawSeriesPoint?.Invoke(this, args);
            label = args.LabelText;
            return options;
        }

        private Color PaletteColor(int index)
        {
            if (PaletteName != null && PaletteRepository.TryGetValue(PaletteName, out var palette) && palette.Entries.Length > 0)
                return palette.Entries[index % palette.Entries.Length].Color;
            Color[] colors = { Color.SteelBlue, Color.OliveDrab, Color.DarkOrange, Color.IndianRed, Color.CadetBlue };
            return colors[index % colors.Length];
        }

        private void DrawPie(Graphics g, Series series, List<SeriesPoint> points, Rectangle area)
        {
            double total = points.Sum(p => Math.Abs(p.Values.FirstOrDefault()));
            int side = Math.Min(area.Width, area.Height);
            var pie = new Rectangle(area.X + (area.Width - side) / 2, area.Y, side, side);
            float start = 0;
            for (int i = 0; i < points.Count; i++)
            {
                var options = Draw(series, points[i], i, out _);
                float sweep = total == 0 ? 0 : (float)(360 * Math.Abs(points[i].Values.FirstOrDefault()) / total);
                using (var brush = new SolidBrush(options.Color))
                    g.FillPie(brush, pie, start, sweep);
                start += sweep;
            }
        }

        private void DrawBars(Graphics g, List<Tuple<Series, List<SeriesPoint>>> series, Rectangle area)
        {
            var arguments = series.SelectMany(s => s.Item2.Select(p => p.Argument)).Distinct().ToList();
            double max = series.SelectMany(s => s.Item2.Select(p => p.Values.FirstOrDefault())).DefaultIfEmpty(0).Max();
            if (max <= 0)
                max = 1;
            float slot = (float)area.Width / Math.Max(1, arguments.Count);
            float bar = slot / (series.Count + 1);
            for (int s = 0; s < series.Count; s++)
            {
                for (int i = 0; i < series[s].Item2.Count; i++)
                {
                    var point = series[s].Item2[i];
                    var options = Draw(series[s].Item1, point, s, out _);
                    // Negative values are clamped to zero height here. XtraCharts draws them as
                    // bars going below the zero line.
                    float height = (float)(area.Height * 0.9 * Math.Max(0, point.Values.FirstOrDefault()) / max);
                    float x = area.X + arguments.IndexOf(point.Argument) * slot + s * bar + bar / 2;
                    using (var brush = new SolidBrush(options.Color))
                        g.FillRectangle(brush, x, area.Bottom - height, Math.Max(1, bar - 1), height);
                }
            }
        }
    }
}
