// Plain stand-in for SciChart's FastLineRenderableSeries (the library is not served here): a data
// series drawn as a line against the Y axis named by YAxisId.
using System.Windows.Media;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.Axes;

namespace Abt.Controls.SciChart.Visuals.RenderableSeries
{
    public class FastLineRenderableSeries
    {
        private IDataSeries _dataSeries;

        public FastLineRenderableSeries()
        {
            YAxisId = AxisBase.DefaultAxisId;
            SeriesColor = Colors.Black;
        }

        internal SciChartSurface Surface { get; set; }

        public string YAxisId { get; set; }

        public Color SeriesColor { get; set; }

        public IDataSeries DataSeries
        {
            get { return _dataSeries; }
            set
            {
                _dataSeries = value;
                if (Surface != null) Surface.InvalidateVisual();
            }
        }
    }
}
