// Plain stand-in for SciChart's SciChartSurface (the library is not served here): draws its line
// series against one X axis and any number of Y axes, and passes the mouse to its chart modifier.
// It validates no licence key and never runs as licensed: it says so in the corner of the chart.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Abt.Controls.SciChart.ChartModifiers;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.RenderableSeries;

namespace Abt.Controls.SciChart.Visuals
{
    public class SciChartSurface : FrameworkElement
    {
        private const double AxisWidth = 60, XAxisHeight = 40, Gap = 8;

        private readonly AxisCollection _xAxes = new AxisCollection();
        private readonly AxisCollection _yAxes = new AxisCollection();
        private readonly ObservableCollection<FastLineRenderableSeries> _renderableSeries = new ObservableCollection<FastLineRenderableSeries>();
        private ChartModifierBase _chartModifier;

        /// <summary>The key is not read: this stand-in has no licensed mode.</summary>
        public static void SetRuntimeLicenseKey(string keyCode)
        {
        }

        public SciChartSurface()
        {
            _xAxes.CollectionChanged += Axes_CollectionChanged;
            _yAxes.CollectionChanged += Axes_CollectionChanged;
            _renderableSeries.CollectionChanged += (s, e) =>
            {
                foreach (var series in _renderableSeries) series.Surface = this;
                InvalidateVisual();
            };
            ClipToBounds = true;
        }

        public AxisCollection XAxes { get { return _xAxes; } }

        public IAxis XAxis
        {
            get { return _xAxes.FirstOrDefault(); }
            set
            {
                _xAxes.Clear();
                if (value != null) _xAxes.Add(value);
            }
        }

        public AxisCollection YAxes { get { return _yAxes; } }

        public ObservableCollection<FastLineRenderableSeries> RenderableSeries { get { return _renderableSeries; } }

        public ChartModifierBase ChartModifier
        {
            get { return _chartModifier; }
            set
            {
                _chartModifier = value;
                InvalidateVisual();
            }
        }

        protected override IEnumerator LogicalChildren
        {
            get { return _xAxes.Concat(_yAxes).GetEnumerator(); }
        }

        private void Axes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (AxisBase axis in e.OldItems) { axis.Surface = null; RemoveLogicalChild(axis); }
            if (e.NewItems != null)
                foreach (AxisBase axis in e.NewItems) { axis.Surface = this; AddLogicalChild(axis); }
            InvalidateVisual();
        }

        private AxisBase XAxisBase { get { return (AxisBase)XAxis; } }

        private IEnumerable<AxisBase> Left { get { return _yAxes.Cast<AxisBase>().Where(a => a.AxisAlignment == AxisAlignment.Left); } }

        private IEnumerable<AxisBase> Right { get { return _yAxes.Cast<AxisBase>().Where(a => a.AxisAlignment == AxisAlignment.Right); } }

        internal Rect PlotArea
        {
            get
            {
                double left = Left.Count() * AxisWidth + Gap, right = Right.Count() * AxisWidth + Gap;
                return new Rect(left, Gap, Math.Max(1, ActualWidth - left - right), Math.Max(1, ActualHeight - XAxisHeight - Gap));
            }
        }

        private IEnumerable<FastLineRenderableSeries> WithData
        {
            get { return _renderableSeries.Where(s => s.DataSeries != null && s.DataSeries.XValues.Count > 0); }
        }

        private AxisBase YAxisOf(FastLineRenderableSeries series)
        {
            return _yAxes.Cast<AxisBase>().FirstOrDefault(a => a.Id == series.YAxisId) ?? _yAxes.Cast<AxisBase>().FirstOrDefault();
        }

        /// <summary>The axis' VisibleRange, or where it has none, the extent of the data drawn on it.</summary>
        private Tuple<double, double> RangeOf(AxisBase axis)
        {
            if (axis.VisibleRange != null)
                return Tuple.Create(AxisBase.ToDouble(axis.VisibleRange.Min), AxisBase.ToDouble(axis.VisibleRange.Max));
            bool isX = axis == XAxisBase;
            var values = WithData.Where(s => isX || YAxisOf(s) == axis)
                .SelectMany(s => (isX ? s.DataSeries.XValues : s.DataSeries.YValues).Cast<object>().Select(AxisBase.ToDouble)).ToList();
            if (values.Count == 0) return Tuple.Create(0.0, 10.0);
            double min = values.Min(), max = values.Max();
            double pad = max > min ? (isX ? 0 : (max - min) * 0.05) : (isX ? TimeSpan.TicksPerMinute : 1);
            return Tuple.Create(min - pad, max + pad);
        }

        private static double Scale(double value, Tuple<double, double> range, double from, double to)
        {
            return from + (value - range.Item1) / (range.Item2 - range.Item1) * (to - from);
        }

        internal FormattedText Text(string text, Color color)
        {
            return new FormattedText(text ?? string.Empty, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface("Segoe UI"), 11, new SolidColorBrush(color), VisualTreeHelper.GetDpi(this).PixelsPerDip);
        }

        protected override void OnRender(DrawingContext dc)
        {
            var plot = PlotArea;
            dc.DrawRectangle(Brushes.White, null, new Rect(0, 0, ActualWidth, ActualHeight));
            dc.DrawRectangle(null, new Pen(Brushes.Gray, 1), plot);
            // Only the first X axis is used, for every series; SciChart lets a surface hold
            // several X axes and places each series on the one named by its XAxisId.
            var x = XAxisBase;
            if (x == null) return;
            var xRange = RangeOf(x);

            DrawXAxis(dc, x, xRange, plot);
            int i = 0;
            foreach (var axis in Left) DrawYAxis(dc, axis, plot, plot.Left - AxisWidth * i++, -1);
            i = 0;
            foreach (var axis in Right) DrawYAxis(dc, axis, plot, plot.Right + AxisWidth * i++, 1);

            dc.PushClip(new RectangleGeometry(plot));
            foreach (var series in WithData)
            {
                var yRange = RangeOf(YAxisOf(series));
                var geometry = new StreamGeometry();
                using (var ctx = geometry.Open())
                {
                    var xs = series.DataSeries.XValues;
                    var ys = series.DataSeries.YValues;
                    for (int p = 0; p < xs.Count && p < ys.Count; p++)
                    {
                        var point = new Point(Scale(AxisBase.ToDouble(xs[p]), xRange, plot.Left, plot.Right),
                            Scale(AxisBase.ToDouble(ys[p]), yRange, plot.Bottom, plot.Top));
                        if (p == 0) ctx.BeginFigure(point, false, false); else ctx.LineTo(point, true, false);
                    }
                }
                geometry.Freeze();
                dc.DrawGeometry(null, new Pen(new SolidColorBrush(series.SeriesColor), 1), geometry);
            }
            var notice = Text("Chart stand-in: no licence validated", Colors.Gray);
            dc.DrawText(notice, new Point(plot.Right - notice.Width - 4, plot.Bottom - notice.Height - 2));
            dc.Pop();

            if (_chartModifier != null) _chartModifier.OnDraw(this, dc);
        }

        private void DrawXAxis(DrawingContext dc, AxisBase axis, Tuple<double, double> range, Rect plot)
        {
            if (axis.LabelProvider != null) axis.LabelProvider.OnBeginAxisDraw();
            // The X axis always gets five labels at quarter steps of its range here, while
            // SciChart chooses the tick spacing of an X axis from its range, as it does for Y
            // axes.
            for (int t = 0; t <= 4; t++)
            {
                double value = range.Item1 + (range.Item2 - range.Item1) * t / 4;
                var text = Text(axis.FormatLabel(value), Colors.Black);
                double px = Scale(value, range, plot.Left, plot.Right);
                dc.DrawLine(new Pen(Brushes.Gray, 1), new Point(px, plot.Bottom), new Point(px, plot.Bottom + 4));
                dc.DrawText(text, new Point(Math.Min(Math.Max(0, px - text.Width / 2), ActualWidth - text.Width), plot.Bottom + 4));
            }
            var title = Text(axis.AxisTitle, Colors.Black);
            dc.DrawText(title, new Point(plot.Left + (plot.Width - title.Width) / 2, plot.Bottom + 22));
        }

        /// <summary>Draws a Y axis along the line at lineX; side is -1 for a left axis, 1 for a right one.</summary>
        private void DrawYAxis(DrawingContext dc, AxisBase axis, Rect plot, double lineX, int side)
        {
            var range = RangeOf(axis);
            if (axis.LabelProvider != null) axis.LabelProvider.OnBeginAxisDraw();
            dc.DrawLine(new Pen(Brushes.Gray, 1), new Point(lineX, plot.Top), new Point(lineX, plot.Bottom));
            double step = NiceStep((range.Item2 - range.Item1) / Math.Max(2, plot.Height / 40));
            string previous = null;
            for (double value = Math.Ceiling(range.Item1 / step) * step; value <= range.Item2; value += step)
            {
                string label = axis.FormatLabel(value);
                if (label == previous) continue;
                previous = label;
                var text = Text(label, Colors.Black);
                double py = Scale(value, range, plot.Bottom, plot.Top);
                dc.DrawLine(new Pen(Brushes.Gray, 1), new Point(lineX, py), new Point(lineX + 4 * side, py));
                dc.DrawText(text, new Point(side < 0 ? lineX - 6 - text.Width : lineX + 6, py - text.Height / 2));
            }
            var title = Text(axis.AxisTitle, Colors.Black);
            double titleX = lineX + side * (AxisWidth - title.Height);
            double titleY = plot.Top + (plot.Height + title.Width) / 2;
            dc.PushTransform(new RotateTransform(-90, titleX, titleY));
            dc.DrawText(title, new Point(titleX, titleY));
            dc.Pop();
        }

        private static double NiceStep(double raw)
        {
            double power = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double f = raw / power;
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * power;
        }

        /// <summary>Shows the data between the rectangle's edges on the X axis and on every Y axis.</summary>
        internal void ZoomTo(Rect rect)
        {
            var plot = PlotArea;
            var x = XAxisBase;
            var xRange = RangeOf(x);
            var ranges = _yAxes.Cast<AxisBase>().ToDictionary(a => a, RangeOf);
            x.VisibleRange = x.MakeRange(Scale(rect.Left, Tuple.Create(plot.Left, plot.Right), xRange.Item1, xRange.Item2),
                Scale(rect.Right, Tuple.Create(plot.Left, plot.Right), xRange.Item1, xRange.Item2));
            foreach (var pair in ranges)
                pair.Key.VisibleRange = pair.Key.MakeRange(Scale(rect.Bottom, Tuple.Create(plot.Bottom, plot.Top), pair.Value.Item1, pair.Value.Item2),
                    Scale(rect.Top, Tuple.Create(plot.Bottom, plot.Top), pair.Value.Item1, pair.Value.Item2));
        }

        /// <summary>Scales the X range by factor, keeping the value under pixel px in place.</summary>
        internal void ZoomX(double px, double factor)
        {
            var plot = PlotArea;
            var x = XAxisBase;
            var range = RangeOf(x);
            double at = Scale(px, Tuple.Create(plot.Left, plot.Right), range.Item1, range.Item2);
            x.VisibleRange = x.MakeRange(at - (at - range.Item1) * factor, at + (range.Item2 - at) * factor);
        }

        internal void ZoomExtents()
        {
            foreach (AxisBase axis in _xAxes.Concat(_yAxes)) axis.VisibleRange = null;
        }

        /// <summary>For each series with data, its name and the value of its point nearest to pixel px.</summary>
        internal IEnumerable<Tuple<string, Color>> ValuesAt(double px)
        {
            var plot = PlotArea;
            var x = XAxisBase;
            if (x == null) yield break;
            var xRange = RangeOf(x);
            double at = Scale(px, Tuple.Create(plot.Left, plot.Right), xRange.Item1, xRange.Item2);
            yield return Tuple.Create(x.FormatCursorLabel(at), Colors.Black);
            foreach (var series in WithData)
            {
                var xs = series.DataSeries.XValues;
                int nearest = Enumerable.Range(0, Math.Min(xs.Count, series.DataSeries.YValues.Count))
                    .OrderBy(p => Math.Abs(AxisBase.ToDouble(xs[p]) - at)).FirstOrDefault();
                var axis = YAxisOf(series);
                double value = AxisBase.ToDouble(series.DataSeries.YValues[nearest]);
                yield return Tuple.Create(series.DataSeries.SeriesName + ": " + (axis != null ? axis.FormatCursorLabel(value) : value.ToString("0.##")), series.SeriesColor);
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (_chartModifier == null) return;
            CaptureMouse();
            _chartModifier.OnMouseDown(this, e.GetPosition(this), e.ClickCount);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_chartModifier != null) _chartModifier.OnMouseMove(this, e.GetPosition(this));
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            ReleaseMouseCapture();
            if (_chartModifier != null) _chartModifier.OnMouseUp(this, e.GetPosition(this));
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            if (_chartModifier != null) _chartModifier.OnMouseWheel(this, e.GetPosition(this), e.Delta);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            if (_chartModifier != null) _chartModifier.OnMouseLeave(this);
        }
    }
}
