// Plain stand-in for SciChart's chart modifiers (the library is not served here): mouse zoom,
// zoom to all data and a rollover readout, driven by the SciChartSurface they are set on.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using Abt.Controls.SciChart.Visuals;

namespace Abt.Controls.SciChart.ChartModifiers
{
    public abstract class ChartModifierBase
    {
        internal virtual void OnMouseDown(SciChartSurface surface, Point point, int clickCount) { }
        internal virtual void OnMouseMove(SciChartSurface surface, Point point) { }
        internal virtual void OnMouseUp(SciChartSurface surface, Point point) { }
        internal virtual void OnMouseWheel(SciChartSurface surface, Point point, int delta) { }
        internal virtual void OnMouseLeave(SciChartSurface surface) { }
        internal virtual void OnDraw(SciChartSurface surface, DrawingContext dc) { }
    }

    [ContentProperty("ChildModifiers")]
    public class ModifierGroup : ChartModifierBase
    {
        private readonly ObservableCollection<ChartModifierBase> _childModifiers = new ObservableCollection<ChartModifierBase>();

        public ObservableCollection<ChartModifierBase> ChildModifiers { get { return _childModifiers; } }

        internal override void OnMouseDown(SciChartSurface surface, Point point, int clickCount) { foreach (var m in _childModifiers) m.OnMouseDown(surface, point, clickCount); }
        internal override void OnMouseMove(SciChartSurface surface, Point point) { foreach (var m in _childModifiers) m.OnMouseMove(surface, point); }
        internal override void OnMouseUp(SciChartSurface surface, Point point) { foreach (var m in _childModifiers) m.OnMouseUp(surface, point); }
        internal override void OnMouseWheel(SciChartSurface surface, Point point, int delta) { foreach (var m in _childModifiers) m.OnMouseWheel(surface, point, delta); }
        internal override void OnMouseLeave(SciChartSurface surface) { foreach (var m in _childModifiers) m.OnMouseLeave(surface); }
        internal override void OnDraw(SciChartSurface surface, DrawingContext dc) { foreach (var m in _childModifiers) m.OnDraw(surface, dc); }
    }

    /// <summary>Dragging with the left button zooms X and Y to the dragged rectangle.</summary>
    public class RubberBandXyZoomModifier : ChartModifierBase
    {
        private Point? _start;
        private Point _end;

        internal override void OnMouseDown(SciChartSurface surface, Point point, int clickCount)
        {
            if (clickCount == 1 && surface.PlotArea.Contains(point)) _start = _end = point;
        }

        internal override void OnMouseMove(SciChartSurface surface, Point point)
        {
            if (_start == null) return;
            _end = point;
            surface.InvalidateVisual();
        }

        internal override void OnMouseUp(SciChartSurface surface, Point point)
        {
            if (_start == null) return;
            var rect = Rect.Intersect(new Rect(_start.Value, point), surface.PlotArea);
            _start = null;
            if (!rect.IsEmpty && rect.Width > 4 && rect.Height > 4) surface.ZoomTo(rect);
            surface.InvalidateVisual();
        }

        internal override void OnDraw(SciChartSurface surface, DrawingContext dc)
        {
            if (_start == null) return;
            dc.DrawRectangle(new SolidColorBrush(Color.FromArgb(0x33, 0x41, 0x69, 0xE1)), new Pen(Brushes.RoyalBlue, 1), new Rect(_start.Value, _end));
        }
    }

    /// <summary>The mouse wheel zooms X in or out around the mouse.</summary>
    public class MouseWheelZoomModifier : ChartModifierBase
    {
        internal override void OnMouseWheel(SciChartSurface surface, Point point, int delta)
        {
            if (surface.PlotArea.Contains(point)) surface.ZoomX(point.X, delta > 0 ? 0.9 : 1.1);
        }
    }

    /// <summary>A double click shows all the data again.</summary>
    public class ZoomExtentsModifier : ChartModifierBase
    {
        internal override void OnMouseDown(SciChartSurface surface, Point point, int clickCount)
        {
            if (clickCount == 2) surface.ZoomExtents();
        }
    }

    /// <summary>Under the mouse, a vertical line and each series' value at that X.</summary>
    public class RolloverModifier : ChartModifierBase
    {
        private Point? _point;

        internal override void OnMouseMove(SciChartSurface surface, Point point)
        {
            _point = surface.PlotArea.Contains(point) ? point : (Point?)null;
            surface.InvalidateVisual();
        }

        internal override void OnMouseLeave(SciChartSurface surface)
        {
            _point = null;
            surface.InvalidateVisual();
        }

        internal override void OnDraw(SciChartSurface surface, DrawingContext dc)
        {
            if (_point == null) return;
            var plot = surface.PlotArea;
            double x = _point.Value.X;
            dc.DrawLine(new Pen(Brushes.Gray, 1), new Point(x, plot.Top), new Point(x, plot.Bottom));
            var lines = surface.ValuesAt(x).ToList();
            double y = plot.Top + 4;
            foreach (var line in lines)
            {
                var text = surface.Text(line.Item1, line.Item2);
                double left = x + 6 + text.Width > plot.Right ? x - 6 - text.Width : x + 6;
                dc.DrawRectangle(Brushes.White, null, new Rect(left, y, text.Width, text.Height));
                dc.DrawText(text, new Point(left, y));
                y += text.Height + 2;
            }
        }
    }
}
