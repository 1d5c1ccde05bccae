using System;
using Abt.Controls.SciChart.Visuals.Axes;

namespace Honeywell.TalriVan.HP3000SmartClient.Formatter
{
    /// <summary>    
    /// An example of creating a custom label provider for string values on the X-Axis.
    /// In this example, we display an array of strings instead of numbers on the x-axis.
    /// </summary>
    public class CustomLabelProvider : NumericLabelProvider
    {
        /// <summary>
        /// Element i labels the x value i.
        /// </summary>
        private readonly string[] _xLabels;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomLabelProvider"/> class.
        /// </summary>
        /// <param name="xLabels">The x labels.</param>
        public CustomLabelProvider(string[] xLabels)
        {
            _xLabels = xLabels;
        }

        /// <summary>
        /// This is automatically called when a LabelProvider is instantiated,
        /// giving a pointer to the Axis to which the label provider is attached.
        /// You can then cache this axis or take any other actions to use it.
        /// </summary>
        /// <param name="parentAxis">The ParentAxis to which this LabelProvider is attached.</param>
        public override void Init(IAxis parentAxis)
        {
            base.Init(parentAxis);
        }

        /// <summary>
        /// Called when the axis begins drawing.
        /// </summary>
        public override void OnBeginAxisDraw()
        {
            base.OnBeginAxisDraw();
        }

        /// <summary>
        /// Implements ILabelProvider.FormatLabel
        /// </summary>
        /// <param name="dataValue"></param>
        /// <returns></returns>
        public override string FormatLabel(IComparable dataValue)
        {
            // Convert.ChangeType rounds to the nearest integer, with halves going to the even
            // neighbour: 2.5 gives 2 and 3.5 gives 4. A value outside the array shows as its
            // number, so with 3 labels the value 5 shows "5".
            var index = (int)Convert.ChangeType(dataValue, typeof(int));
            if (index >= 0 && index < _xLabels.Length)
                return _xLabels[index];
            return index.ToString();
        }

        /// <summary>
        /// Implements ILabelProvider.FormatCursorLabel
        /// </summary>
        /// <param name="dataValue"></param>
        /// <returns></returns>
        public override string FormatCursorLabel(IComparable dataValue)
        {
            // Same mapping as FormatLabel, so cursor text matches the axis labels.
            var index = (int)Convert.ChangeType(dataValue, typeof(int));
            if (index >= 0 && index < _xLabels.Length)
                return _xLabels[index];
            return index.ToString();
        }
    }
}
