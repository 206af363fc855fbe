using System.Drawing;

namespace Quarovan.Standard.Series
{
    /// <summary>
    /// Definition of a series for a chart or a table.
    /// </summary>
    internal interface ISeries
    {
        /// <summary>
        /// Data for a series that can be drawn as a chart or a table.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// X values may be any object, such as a category, while Y values are numbers.
        /// </summary>
        object[] XValues { get; }

        double[] YValues { get; }

        /// <summary>
        /// Descriptions are given per point.
        /// </summary>
        string[] Descriptions { get; }

        SeriesType SeriesType { get; }

        SeriesPriority SeriesPriority { get; }

        Color Color { get; }
    }
}
