/*
 * Holds the data for one chart series: its name, X values, Y values and per-point descriptions,
 * plus its drawing type, priority and color. Every property starts with a usable default, and
 * arrays start empty rather than null. Each constructor sets only the name, the type and at most
 * one of priority or color.
 */
using System.Xml.Serialization;

namespace Quarovan.Standard.Series
{
    public class Series : ISeries
    {
        public string Name { get; set; } = "Series";

        public object[] XValues { get; set; } = System.Array.Empty<object>();

        public double[] YValues { get; set; } = new double[0];

        public string[] Descriptions { get; set; } = new string[0];

        public SeriesType SeriesType { get; set; } = SeriesType.Line;

        public SeriesPriority SeriesPriority { get; set; } = SeriesPriority.Normal;
        
        public System.Drawing.Color Color { get; set; } = System.Drawing.Color.Transparent;

        public Series()
        {
        }

        public Series(string name, SeriesType seriesType)
        {
            Name = name;
            SeriesType = seriesType;
        }

        public Series(string name, SeriesType seriesType, SeriesPriority seriesPriorty)
        {
            Name = name;
            SeriesType = seriesType;
            SeriesPriority = seriesPriorty;
        }

        public Series(string name, SeriesType seriesType, System.Drawing.Color color)
        {
            Name = name;
            SeriesType = seriesType;
            Color = color;
        }
    }
}
