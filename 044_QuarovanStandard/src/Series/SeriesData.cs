/*
 * Carries one chart series as Series does, with the same defaults and constructors. It adds a
 * title and X and Y axis labels, which default to "Title", "X" and "Y".
 */
namespace Quarovan.Standard.Series
{
    public class SeriesData : ISeries
    {
        /// <summary>
        /// No constructor sets the three label properties, so they change only through their
        /// setters.
        /// </summary>
        public string Title { get; set; } = "Title";

        public string XAxis { get; set; } = "X";

        public string YAxis { get; set; } = "Y";

        /// <summary>
        /// The arrays start empty rather than null, so readers can take Length without a null
        /// check.
        /// </summary>
        public object[] XValues { get; set; } = System.Array.Empty<object>();

        public double[] YValues { get; set; } = new double[0];

        public string[] Descriptions { get; set; } = new string[0];

        public string Name { get; set; } = "Series";

        public SeriesType SeriesType { get; set; } = SeriesType.Line;

        public SeriesPriority SeriesPriority { get; set; } = SeriesPriority.Normal;

        public System.Drawing.Color Color { get; set; } = System.Drawing.Color.Transparent;

        public SeriesData()
        {
        }

        public SeriesData(string name, SeriesType seriesType)
        {
            Name = name;
            SeriesType = seriesType;
        }

        public SeriesData(string name, SeriesType seriesType, SeriesPriority seriesPriorty)
        {
            Name = name;
            SeriesType = seriesType;
            SeriesPriority = seriesPriorty;
        }

        public SeriesData(string name, SeriesType seriesType, System.Drawing.Color color)
        {
            Name = name;
            SeriesType = seriesType;
            Color = color;
        }
    }
}
