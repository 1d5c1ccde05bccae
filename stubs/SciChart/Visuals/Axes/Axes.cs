// Plain stand-in for SciChart's axes and label provider (the library is not served here).
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;

namespace Abt.Controls.SciChart.Visuals.Axes
{
    public interface IAxis
    {
        IRange VisibleRange { get; set; }
    }

    public enum AxisAlignment
    {
        Right,
        Left
    }

    public class AxisCollection : ObservableCollection<IAxis>
    {
    }

    /// <summary>
    /// An axis: not drawn by itself but by its SciChartSurface, whose logical child it is, so
    /// bindings on it see the surface's DataContext.
    /// </summary>
    public abstract class AxisBase : FrameworkElement, IAxis
    {
        internal const string DefaultAxisId = "DefaultAxisId";

        public static readonly DependencyProperty LabelProviderProperty = DependencyProperty.Register(
            "LabelProvider", typeof(NumericLabelProvider), typeof(AxisBase),
            new PropertyMetadata(null, (d, e) =>
            {
                if (e.NewValue != null) ((NumericLabelProvider)e.NewValue).Init((IAxis)d);
                ((AxisBase)d).Redraw();
            }));

        private IRange _visibleRange;

        protected AxisBase()
        {
            Id = DefaultAxisId;
            AxisAlignment = AxisAlignment.Right;
        }

        internal SciChartSurface Surface { get; set; }

        /// <summary>
        /// Id, AxisTitle and AxisAlignment are plain properties here, so they can't be bound; in
        /// SciChart they are dependency properties.
        /// </summary>
        public string Id { get; set; }

        public string AxisTitle { get; set; }

        public AxisAlignment AxisAlignment { get; set; }

        public NumericLabelProvider LabelProvider
        {
            get { return (NumericLabelProvider)GetValue(LabelProviderProperty); }
            set { SetValue(LabelProviderProperty, value); }
        }

        /// <summary>The range shown; null shows the whole data.</summary>
        public IRange VisibleRange
        {
            get { return _visibleRange; }
            // A plain property here, so it can't be a binding target and raises no change notice;
            // SciChart's VisibleRange is a dependency property that can be bound.
            set
            {
                _visibleRange = value;
                Redraw();
            }
        }

        private void Redraw()
        {
            if (Surface != null) Surface.InvalidateVisual();
        }

        internal static double ToDouble(object value)
        {
            return value is DateTime ? ((DateTime)value).Ticks : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        internal abstract IRange MakeRange(double min, double max);

        internal abstract IComparable FromDouble(double value);

        internal string FormatLabel(double value)
        {
            return LabelProvider != null ? LabelProvider.FormatLabel(FromDouble(value)) : DefaultFormat(value);
        }

        internal string FormatCursorLabel(double value)
        {
            return LabelProvider != null ? LabelProvider.FormatCursorLabel(FromDouble(value)) : DefaultFormat(value);
        }

        protected abstract string DefaultFormat(double value);
    }

    public class NumericAxis : AxisBase
    {
        internal override IRange MakeRange(double min, double max)
        {
            return new DoubleRange(min, max);
        }

        internal override IComparable FromDouble(double value)
        {
            return value;
        }

        protected override string DefaultFormat(double value)
        {
            return value.ToString("0.##");
        }
    }

    public class DateTimeAxis : AxisBase
    {
        internal override IRange MakeRange(double min, double max)
        {
            return new DateRange(new DateTime((long)min), new DateTime((long)max));
        }

        internal override IComparable FromDouble(double value)
        {
            return new DateTime((long)value);
        }

        protected override string DefaultFormat(double value)
        {
            return new DateTime((long)value).ToString("dd MMM HH:mm");
        }
    }

    /// <summary>Turns axis values into label text; override to label them otherwise.</summary>
    public class NumericLabelProvider
    {
        public virtual void Init(IAxis parentAxis)
        {
        }

        /// <summary>Called each time the axis is drawn, before its labels are formatted.</summary>
        public virtual void OnBeginAxisDraw()
        {
        }

        public virtual string FormatLabel(IComparable dataValue)
        {
            // Always formats with 0.## here; SciChart's NumericLabelProvider formats with the
            // parent axis' TextFormatting.
            return AxisBase.ToDouble(dataValue).ToString("0.##");
        }

        public virtual string FormatCursorLabel(IComparable dataValue)
        {
            return FormatLabel(dataValue);
        }
    }
}
