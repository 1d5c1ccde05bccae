// Plain stand-in for SciChart's data series (the library is not served here): X and Y values in order.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Abt.Controls.SciChart.Model.DataSeries
{
    public interface IDataSeries
    {
        string SeriesName { get; set; }
        IList XValues { get; }
        IList YValues { get; }
        void Clear();
    }

    public class XyDataSeries<TX, TY> : IDataSeries
        where TX : IComparable
        where TY : IComparable
    {
        private readonly List<TX> _xValues = new List<TX>();
        private readonly List<TY> _yValues = new List<TY>();

        public string SeriesName { get; set; }

        public IList XValues { get { return _xValues; } }

        public IList YValues { get { return _yValues; } }

        /// <summary>
        /// Appending raises no change notice here, so a chart already drawn keeps its old lines;
        /// SciChart redraws after Append.
        /// </summary>
        public void Append(IEnumerable<TX> x, IEnumerable<TY> y)
        {
            _xValues.AddRange(x);
            _yValues.AddRange(y);
        }

        public void Clear()
        {
            _xValues.Clear();
            _yValues.Clear();
        }
    }
}
