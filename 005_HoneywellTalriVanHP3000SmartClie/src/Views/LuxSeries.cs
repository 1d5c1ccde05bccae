/*
 * Simple data holders: LuxSeries groups a timestamp list and several value lists as public fields,
 * left null until assigned, while DoubleSeries is a list of XYPoint pairs that can be split into
 * separate X and Y arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    public class LuxSeries 
    {
        public List<DateTime> DateTime;
        public List<Double> LuxValue;
        public List<Double> D0Value;
        public List<Double> D1Value;
        public List<Double> S1Value;
        public List<Double> IRValue;
        public List<Double> SwitchInputValue;
        public List<Double> PresenseValue;


    }

    public class DoubleSeries : List<XYPoint>
    {
        public DoubleSeries() { }
        public DoubleSeries(int capacity) : base(capacity) { }

        public IList<Double> XData
        {
            get
            {
                // Builds a new array on every read, so changing it leaves the series untouched;
                // YData works the same way.
                return this.Select(x => x.X).ToArray();
            }
        }

        public IList<Double> YData
        {
            get
            {
                return this.Select(x => x.Y).ToArray();
            }
        }
    }

    public class XYPoint
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}
