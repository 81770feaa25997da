/*
 * Draws a list of numbers as a row of vertical bars and serves as the data source for a range
 * control through IRangeControlClient. Real and comparable values are the same doubles, and after
 * construction the whole range runs from Start 0 to End Data.Count. The range control pushes the
 * whole, visible and selected ranges through the Set methods and calls Invalidate to schedule an
 * arrange. ArrangeOverride then runs Render, which reuses pooled Border children for the visible
 * indices and parks the leftovers off screen. Loaded and size changes raise LayoutChanged.
 */
using DevExpress.XtraEditors.DXErrorProvider;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using DevExpress.XtraPrinting.Native;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors.RangeControl;
using DevExpress.Xpf.Charts;

namespace DevExpress.Xpf.Previews.Modules {
    public class VisualPanel : Panel, IRangeControlClient {
        #region Dependency Properties
        public static readonly DependencyProperty BarsTemplateProperty =
            DependencyProperty.Register("BarsTemplate", typeof(ControlTemplate), typeof(VisualPanel), new PropertyMetadata(null));
        public static readonly DependencyProperty RenderModeProperty =
            DependencyProperty.Register("RenderMode", typeof(RenderMode), typeof(VisualPanel), new PropertyMetadata(RenderMode.Default));
        public static readonly DependencyProperty BottomHeadersAreaHeightProperty =
            DependencyProperty.Register("BottomHeadersAreaHeight", typeof(double), typeof(VisualPanel), new PropertyMetadata(20.0));
        public static readonly DependencyProperty TopHeadersAreaHeightProperty =
            DependencyProperty.Register("TopHeadersAreaHeight", typeof(double), typeof(VisualPanel), new PropertyMetadata(20.0));
      
        public static readonly DependencyProperty ScaleFactorProperty =
            DependencyProperty.Register("ScaleFactor", typeof(double), typeof(VisualPanel), new PropertyMetadata(1.0));
        /// <summary>
        /// Replacing Data only invalidates measure; Start and End keep their old values, so a list
        /// of another length keeps the old whole range unless SetRange changes it.
        /// </summary>
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(List<double>), typeof(VisualPanel), new PropertyMetadata(null, (d, e) => ((VisualPanel)d).OnDataChanged(e)));
        /// <summary>
        /// RenderBars overwrites this on every pass with data drawn, so a value set from outside
        /// lasts only until the next arrange.
        /// </summary>
        public static readonly DependencyProperty BarWidthProperty =
            DependencyProperty.Register("BarWidth", typeof(double), typeof(VisualPanel), new PropertyMetadata(10.0));
        public static readonly DependencyProperty BarIndentProperty =
            DependencyProperty.Register("BarIndent", typeof(double), typeof(VisualPanel), new PropertyMetadata(5.0));

        #endregion

        /// <summary>
        /// Fill given to each bar when GetFreeBar creates it; pooled bars keep the brush they were
        /// made with.
        /// </summary>
        readonly Color barBackground = Color.FromArgb(255, 239, 148, 0);
        /// <summary>
        /// Backing fields for Start and End; RaiseLayoutChanged reads them directly.
        /// </summary>
        object start;
        object end;
        /// <summary>
        /// Height reserved under the bars for labels. It stays 0 until RenderLabels measures its
        /// first label, and CalcChartBounds subtracts it from the height.
        /// </summary>
        double labelHeight;

        public VisualPanel() {
            DefaultStyleKey = typeof(VisualPanel);
            // Data must exist before SetDefaultValues reads Data.Count for End; swapping these two
            // calls throws a NullReferenceException, because Data defaults to null.
            GenerateData(1000);
            SetDefaultValues();
            Loaded += (s, e) => RaiseLayoutChanged(LayoutChangedType.Data);
            // ClientBounds is recomputed before raising, so listeners see bounds that match the
            // new size.
            this.SizeChanged += (s, e) => {
                ClientBounds = CalcChartBounds(e.NewSize);
                RaiseLayoutChanged(LayoutChangedType.Data);
            };
        }

        #region Properties
        public ControlTemplate BarsTemplate {
            get { return (ControlTemplate)GetValue(BarsTemplateProperty); }
            set { SetValue(BarsTemplateProperty, value); }
        }
        public RenderMode RenderMode {
            get { return (RenderMode)GetValue(RenderModeProperty); }
            set { SetValue(RenderModeProperty, value); }
        }
        public double BottomHeadersAreaHeight {
            get { return (double)GetValue(BottomHeadersAreaHeightProperty); }
            set { SetValue(BottomHeadersAreaHeightProperty, value); }
        }
        public double TopHeadersAreaHeight {
            get { return (double)GetValue(TopHeadersAreaHeightProperty); }
            set { SetValue(TopHeadersAreaHeightProperty, value); }
        }        
        public double BarIndent {
            get { return (double)GetValue(BarIndentProperty); }
            set { SetValue(BarIndentProperty, value); }
        }
        public double BarWidth {
            get { return (double)GetValue(BarWidthProperty); }
            set { SetValue(BarWidthProperty, value); }
        }
        public List<double> Data {
            get { return  (List<double>)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }
        /// <summary>
        /// GenerateData points this at the same list instance as Data; no other code in this class
        /// writes it.
        /// </summary>
        public List<double> ActualData { get; set; }
     
        public double ScaleFactor {
            get { return (double)GetValue(ScaleFactorProperty); }
            set { SetValue(ScaleFactorProperty, value); }
        }
        public object SelectionEnd { get; set; }
        public object SelectionStart { get; set; }
        public object Start { get { return start; } set { start = value; } }
        public object End { get { return end; } set { end = value; } }
        public object VisibleEnd { get; set; }
        public object VisibleStart { get; set; }
        public Rect ClientBounds { get; private set; }
        /// <summary>
        /// Smallest visible span, in data units, that ConstrainVisibleStart and ConstrainVisibleEnd
        /// allow.
        /// </summary>
        double MinVisibleRangeWidth { get { return 10; } }
        /// <summary>
        /// Pixel gap between bars: RenderBars subtracts it from each bar's width and shifts each
        /// bar right by Offset / 2, which is 1 under integer division.
        /// </summary>
        int Offset { get { return 2; } }
        /// <summary>
        /// Fraction of the whole range that is visible; with a range of 0 to 1000, showing 100 to
        /// 300 gives 0.3 - 0.1 = 0.2.
        /// </summary>
        double VisibleWidth { get { return NormalizedVisibleEnd - NormalizedVisibleStart; } }
        Size ViewPort { get; set; }
        double NormalizedVisibleStart { get { return RealToNormalized(VisibleStart); } }
        double NormalizedVisibleEnd { get { return RealToNormalized(VisibleEnd); } }
        /// <summary>
        /// Span of the whole range in data units. It is 0 when either end is unset, which makes
        /// RealToNormalized return 0.
        /// </summary>
        double Length {
            get {
                if(Start != null && End != null)
                    return GetComparableValue(End) - GetComparableValue(Start);
                return 0;
            }
        }
        protected object MinValue { get; set; }
        protected object MaxValue { get; set; }
        /// <summary>
        /// Next unused slot in Bars and Labels during a render pass; StartRender resets them, and
        /// EndRender hides every element at or past them.
        /// </summary>
        protected int FreeBarsIndex { get; set; }
        protected int FreeLineIndex { get; set; }
        protected int FreeLabelIndex { get; set; }
        protected List<Border> Bars { get; set; }
        protected List<System.Windows.Shapes.Line> Lines { get; set; }
        protected List<TextBlock> Labels { get; set; }
       

        #endregion

        #region IRangeControlClient Implementation
        bool IRangeControlClient.ConvergeThumbsOnZoomingOut { get { return true; } }
        bool IRangeControlClient.GrayOutNonSelectedRange { get { return true; } }
        bool IRangeControlClient.AllowThumbs { get { return true; } }
        bool IRangeControlClient.SnapSelectionToGrid { get { return false; } }
        string IRangeControlClient.FormatText(object value) {
            return value.ToString();
        }
        double IRangeControlClient.GetComparableValue(object realValue) {
            return GetComparableValue(realValue);
        }
        object IRangeControlClient.GetRealValue(double comparable) {
            return GetRealValue(comparable);
        }
        object IRangeControlClient.GetSnappedValue(object value, bool isLeft) {
            return GetShappedValue(value, isLeft);
        }
        /// <summary>
        /// Reports the whole-number interval under the pointer as an item interval, using
        /// CalcStartEndByPosition.
        /// </summary>
        RangeControlClientHitTestResult IRangeControlClient.HitTest(Point point) {
            double start, end;
            CalcStartEndByPosition(point.X, out start, out end);
            return new RangeControlClientHitTestResult(RangeControlClientRegionType.ItemInterval, start, end);
        }
        public event EventHandler<LayoutChangedEventArgs> LayoutChanged;
        /// <summary>
        /// Stores the whole range without checking it against Data.Count; RealToNormalized,
        /// GetNormalizedValue and CalcStartEndByPosition all read it.
        /// </summary>
        bool IRangeControlClient.SetRange(object start, object end, Size viewportSize) {
            Start = start;
            End = end;
            return true;
        }
        bool IRangeControlClient.SetSelectionRange(object selectionStart, object selectionEnd, Size viewportSize, bool isSnapped) {
            SelectionStart = selectionStart;
            SelectionEnd = selectionEnd;
            return true;
        }
        /// <summary>
        /// The viewport is stored first; the return value is whatever ConstrainVisibleRange reports
        /// after clamping.
        /// </summary>
        bool IRangeControlClient.SetVisibleRange(object visibleStart, object visibleEnd, Size viewportSize) {
            ViewPort = viewportSize;
            return ConstrainVisibleRange(visibleStart, visibleEnd);
        }
        /// <summary>
        /// Only schedules an arrange; the bars are redrawn later, when WPF calls ArrangeOverride.
        /// </summary>
        void IRangeControlClient.Invalidate(Size viewPort) {
            ViewPort = viewPort;
            InvalidateArrange();
        }
        #endregion

        #region Helper Method
        double GetComparableValue(object realValue) {
            return System.Convert.ToDouble(realValue);
        }
        object GetRealValue(double comparable) {
            return comparable;
        }
        /// <summary>
        /// The left side snaps down and the right side snaps up: 3.4 gives 3 for left and 4 for
        /// right, a whole number gives itself for both, and null gives null.
        /// </summary>
        object GetShappedValue(object value, bool isLeft) {
            object left, right;
            SnapValue(value, out left, out right);
            return isLeft ? left : right;
        }
        void SnapValue(object value, out object left, out object right) {
            left = right = null;
            if(value != null) {
                left = System.Math.Floor(GetComparableValue(value));
                right = System.Math.Ceiling(GetComparableValue(value));
            }
        }
        /// <summary>
        /// Maps a pixel x to data units by its share of ActualWidth. At width 400 and x 101, with a
        /// range of 0 to 1000, 0.2525 * 1000 = 252.5, which gives start 252 and end 253.
        /// </summary>
        void CalcStartEndByPosition(double position, out double start, out double end) {
            double normalizedPos = NormalizeByLength(position);
            start = System.Math.Floor(normalizedPos * GetWholeRangeWidth() + System.Convert.ToDouble(Start));
            end = System.Math.Ceiling(normalizedPos * GetWholeRangeWidth() + System.Convert.ToDouble(Start));
        }
        double NormalizeByLength(double position) {
            return position / ActualWidth;
        }
        /// <summary>
        /// Passes the start and end fields, so listeners receive the whole range rather than the
        /// visible or selected one.
        /// </summary>
        void RaiseLayoutChanged(LayoutChangedType changedType) {
            if(LayoutChanged != null)
                LayoutChanged(this, new LayoutChangedEventArgs(changedType, start, end));
        }
        /// <summary>
        /// Checks run in order and the first match returns. A start below Start moves only
        /// VisibleStart to Start, and an end past End moves only VisibleEnd to End. Otherwise, if
        /// the requested start differs from the current VisibleStart (a null converts to 0), the
        /// end is taken as given and the start is width-checked. If the start has not moved, the
        /// start is taken and the end is width-checked.
        /// </summary>
        bool ConstrainVisibleRange(object visibleStart, object visibleEnd) {
            if(GetComparableValue(visibleStart) < GetComparableValue(Start)) {
                VisibleStart = Start;
                return true;
            }
            if(GetComparableValue(visibleEnd) > GetComparableValue(End)) {
                VisibleEnd = End;
                return true;
            }
            double delta = GetComparableValue(visibleStart) - GetComparableValue(VisibleStart);
            if(!delta.AreClose(0)) {
                VisibleEnd = visibleEnd;
                return ConstrainVisibleStart(visibleStart);
            }
            VisibleStart = visibleStart;
            return ConstrainVisibleEnd(visibleEnd);
        }
        /// <summary>
        /// Widens a span narrower than 10 by moving the end, and shifts it left if that passes the
        /// last index. With 1000 values, start 995 and end 998 first give end 1005, then end 999
        /// and start 989; returns true only when it adjusted.
        /// </summary>
        bool ConstrainVisibleEnd(object visibleEnd) {
            var visibleRangeWidth = GetComparableValue(visibleEnd) - GetComparableValue(VisibleStart);
            if(visibleRangeWidth < MinVisibleRangeWidth) {
                VisibleEnd = GetComparableValue(VisibleStart) + MinVisibleRangeWidth;
                if(GetComparableValue(VisibleEnd) > Data.Count - 1) {
                    VisibleEnd = Data.Count - 1;
                    VisibleStart = GetComparableValue(VisibleEnd) - MinVisibleRangeWidth;
                }
                return true;
            }
            VisibleEnd = visibleEnd;
            return false;
        }
        /// <summary>
        /// Widens a span narrower than 10 by moving the start, and pins it at 0 if that goes
        /// negative. End 4 with start 2 first gives start -6, then start 0 and end 10; returns true
        /// only when it adjusted.
        /// </summary>
        bool ConstrainVisibleStart(object visibleStart) {
            double visibleRangeWidth = GetComparableValue(VisibleEnd) - GetComparableValue(visibleStart);
            if(visibleRangeWidth < MinVisibleRangeWidth) {
                VisibleStart = GetComparableValue(VisibleEnd) - MinVisibleRangeWidth;
                if(GetComparableValue(VisibleStart) < 0) {
                    VisibleStart = 0;
                    VisibleEnd = GetComparableValue(VisibleStart) + MinVisibleRangeWidth;
                }
                return true;
            }
            VisibleStart = visibleStart;
            return false;
        }

        /// <summary>
        /// Full width, with the height reduced by labelHeight; while labelHeight is 0, the bounds
        /// equal the whole size.
        /// </summary>
        Rect CalcChartBounds(Size size) {
            return new Rect(new Point(0.0, 0.0), new Size(size.Width, size.Height - labelHeight));
        }
        /// <summary>
        /// Makes the whole range cover every index, so 1000 values give Start 0 and End 1000.
        /// </summary>
        void SetDefaultValues() {
            Start = 0;
            End = Data.Count;
        }
        /// <summary>
        /// With Start 0 and End 1000, a value of 250 gives 0.25; a null value or a zero-length
        /// range gives 0.
        /// </summary>
        double RealToNormalized(object value) {
            if(Length != 0 && value != null)
                return (GetComparableValue(Start) + GetComparableValue(value)) / Length;
            return 0;
        }
   
        /// <summary>
        /// StartRender must run first so the pools are reused from slot 0, and EndRender last so
        /// every bar not claimed in this pass is moved away.
        /// </summary>
        private void Render(Size size) {
            StartRender();
            RenderBars(size);
    
            EndRender();
        }
        /// <summary>
        /// Hands out pooled bars in order and creates a Border, adding it to Children, only when
        /// the pool is used up. Bars are never removed, so Children grows to the largest count
        /// drawn in any pass.
        /// </summary>
        protected Border GetFreeBar() {
            if(Bars == null)
                Bars = new List<Border>();
            if(FreeBarsIndex >= Bars.Count) {
                var bar = new Border { Background = new SolidColorBrush(barBackground) };
                Bars.Add(bar);
                Children.Add(bar);
            }
            return Bars[FreeBarsIndex++];
        }
        /// <summary>
        /// Same pooling as GetFreeBar, for TextBlock labels.
        /// </summary>
        protected TextBlock GetFreeLabel() {
            if(Labels == null)
                Labels = new List<TextBlock>();
            if(FreeLabelIndex >= Labels.Count) {
                var label = new TextBlock();
                Labels.Add(label);
                Children.Add(label);
            }
            return Labels[FreeLabelIndex++];
        }
       
        protected virtual void EndRender() {
            HideBars(FreeBarsIndex);
            HideLabels(FreeLabelIndex);
        }
        /// <summary>
        /// Resets only the indices; pooled elements keep their last position until they are reused
        /// or hidden by EndRender.
        /// </summary>
        protected virtual void StartRender() {
            FreeBarsIndex = 0;
            FreeLabelIndex = 0;

        }
        /// <summary>
        /// Labels each visible index with its number. An index whose x position is less than 10
        /// pixels past the right edge of the last placed label is skipped, so labels do not
        /// overlap. The first label measured at a non-zero width fixes labelHeight at its height
        /// plus 5 and refreshes ClientBounds.
        /// </summary>
        protected virtual void RenderLabels(Size size) {
            int startLabelIndex = (int)Convert.ToDouble(VisibleStart).Round();
            int endLabelIndex = (int)Convert.ToDouble(VisibleEnd).Round();
            Nullable<Point> lastLabelPos = null;
            for(int i = startLabelIndex; i < endLabelIndex; i++) {
                if(i > Data.Count - 1)
                    return;
                double valueInPixels = GetValueInPixels(GetNormalizedValue(i), size);
                double y = Data == null ? 0 : Data[i];
                if(lastLabelPos != null) {
                    if(valueInPixels < lastLabelPos.Value.X + 10)
                        continue;
                }
                var label = GetFreeLabel();
                label.Text = i.ToString();
                label.Measure(size);

                if(labelHeight == 0d && size.Width != 0d) {
                    labelHeight = label.DesiredSize.Height + 5;
                    ClientBounds = CalcChartBounds(new Size(size.Width, size.Height));
                }

                // The label's bottom sits 5 pixels above the panel's bottom edge.
                label.Arrange(new Rect(valueInPixels, size.Height - 5 - label.DesiredSize.Height, label.DesiredSize.Width, label.DesiredSize.Height));
                lastLabelPos = new Point(valueInPixels + label.DesiredSize.Width, y);
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Each value is a weighted mix of three uniform draws (weights 0.3, 0.3 and 0.4), so it
        /// lies in [0, 1). Draws below 0.1 are retried, which leaves values in [0.1, 1); these fit
        /// the chart height, since NormalizeY passes them through unchanged. Setting Data
        /// invalidates measure through its change callback.
        /// </summary>
        public void GenerateData(int count) {
            List<double> values = new List<double>(count);
            Random random = new Random();
            for(int i = 0; i < count; i++) {
                double r = 0;
                while(r < 0.1) {
                    r = (300 * random.NextDouble() + 300 * random.NextDouble() + 400 * random.NextDouble()) / 1000;
                }
                values.Add(r);
            }
            Data = values;
            ActualData = values;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Claims all the space offered and measures no children. An infinite width or height, as
        /// inside a ScrollViewer or a StackPanel, collapses the request to 0 by 0, because WPF
        /// rejects an infinite desired size.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize) {
            if(double.IsInfinity(availableSize.Width) || double.IsInfinity(availableSize.Height))
                availableSize = new Size();
            return availableSize;
        }

        /// <summary>
        /// Draws one bar per whole index, from the rounded visible start up to but not including
        /// the rounded visible end, and stops at the last data index. Width splits the visible
        /// fraction of the panel among the visible bars, minus the gap, and never drops below 1
        /// pixel: at 8000 pixels with 100 of 1000 indices visible, 8000 * 0.1 / 100 - 2 = 6.
        /// </summary>
        private void RenderBars(Size size) {
            if(size.Width == 0 || size.Height == 0 || this.Data == null)
                return;
            int startRangeIndex = (int)Convert.ToDouble(VisibleStart).Round();
            int endRangeIndex = (int)Convert.ToDouble(VisibleEnd).Round();
            BarWidth = Math.Max(size.Width * VisibleWidth / (endRangeIndex - startRangeIndex) - Offset, 1);
            for(int i = startRangeIndex; i < endRangeIndex; i++) {
                if(i > Data.Count - 1)
                    return;
                // The left edge is the index's share of the whole range in pixels plus 1; index
                // 250 of 0 to 1000 at 8000 pixels lands at 2001.
                double x = GetValueInPixels(GetNormalizedValue(i), size) + Offset / 2;
                double y = Data == null ? 0 : Data[i];
                // Bars grow up from the bottom: at height 200, a value of 0.6 gets top 80 and
                // height 120.
                var bounds = new Rect(x, CalcY(size, NormalizeY(y)), BarWidth, CalcHeight(size, NormalizeY(y)));
                var bar = GetFreeBar();
                bar.Arrange(bounds);
            }
        }
        double NormalizeY(double y) {
            return y;
        }
        double GetChartAreaHeight(Size size) {
            return size.Height;
        }
        double CalcY(Size size, double normalizedY) {
            return size.Height - normalizedY * GetChartAreaHeight(size);
        }
        double CalcHeight(Size size, double normalizedY) {
            return normalizedY * Math.Max(GetChartAreaHeight(size), 0);
        }
        void OnDataChanged(DependencyPropertyChangedEventArgs e) {
            InvalidateMeasure();
        }
        /// <summary>
        /// Moves unused labels to a 1-by-1 spot left of the panel instead of removing them, so the
        /// next pass can reuse them.
        /// </summary>
        void HideLabels(int startIndex) {
            if(Labels == null) return;
            for(int i = startIndex; i < Labels.Count; i++) {
                Labels[i].Arrange(new Rect(-100, 0, 1, 1));
            }
        }
        /// <summary>
        /// Same parking as HideLabels, for pooled bars.
        /// </summary>
        void HideBars(int startIndex) {
            if(Bars == null) return;
            for(int i = startIndex; i < Bars.Count; i++) {
                Bars[i].Arrange(new Rect(-100, 0, 1, 1));
            }
        }
        /// <summary>
        /// Each arrange redraws from scratch at finalSize, so layout passes and Invalidate calls
        /// both refresh the bars.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize) {
            Render(finalSize);
            return finalSize;
        }
        /// <summary>
        /// Position of a value within the whole range, clamped to 0..1, so values outside
        /// Start..End pile up at an edge; null or empty Data gives 0.
        /// </summary>
        double GetNormalizedValue(object value) {
            if(Data == null || Data.Count == 0)
                return 0;
            return Math.Max(Math.Min((Convert.ToDouble(value) - Convert.ToDouble(Start)) / GetWholeRangeWidth(), 1), 0);
        }
        double GetWholeRangeWidth() {
            return Convert.ToDouble(End) - Convert.ToDouble(Start);
        }
        /// <summary>
        /// Counts one unit per data point, so 1000 values give 1000.
        /// </summary>
        double GetTotalWidthInPixels() {
            if(Data == null) return 0.0;
            double width = Data.Count;
            return width;
        }
        double GetValueInPixels(double normalizedValue, Size size) {
            return normalizedValue * size.Width;
        }
        /// <summary>
        /// A delta of 50 with 1000 values gives 0.05.
        /// </summary>
        internal double GetNormalizedWidthFromPixels(double delta) {
            return delta / GetTotalWidthInPixels();
        }
        #endregion
    }
}
