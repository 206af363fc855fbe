/*
 * Mutable holder for one chart series: a name, a type, a priority, a color and parallel arrays of
 * X values, Y values and descriptions. Each constructor sets only a few fields, and the rest keep
 * the defaults from the field initializers, so a new series starts with empty arrays rather than
 * null ones. The setters store whatever they are given, including null or arrays of different
 * lengths, without any check.
 */
using System.Drawing;

namespace Quarovan.Standard.Series
{
    internal class Series : ISeries
    {
        /// <summary>
        /// Color stays Transparent unless the color constructor or the setter is used.
        /// </summary>
        private Color color = Color.Transparent;
        private string[] descriptions = new string[] { };
        private string name = "Series";
        private SeriesPriority seriesPriorty = SeriesPriority.Normal;
        private SeriesType seriesType = SeriesType.Line;
        /// <summary>
        /// X values are typed as object while Y values are double. Nothing here keeps the lengths
        /// of xValues, yValues and descriptions equal.
        /// </summary>
        private object[] xValues = new object[] { };
        private double[] yValues = new double[] { };

        public Series()
        {
        }

        public Series(string name, SeriesType seriesType)
        {
            this.name = name;
            this.seriesType = seriesType;
        }

        public Series(string name, SeriesType seriesType, SeriesPriority seriesPriorty)
        {
            this.name = name;
            this.seriesType = seriesType;
            this.seriesPriorty = seriesPriorty;
        }

        public Series(string name, SeriesType seriesType, Color color)
        {
            this.name = name;
            this.seriesType = seriesType;
            this.color = color;
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Returns and stores the array itself, so a caller that changes elements changes this
        /// series.
        /// </summary>
        public object[] XValues
        {
            get
            {
                return xValues;
            }
            set
            {
                xValues = value;
            }
        }

        public double[] YValues
        {
            get
            {
                return yValues;
            }
            set
            {
                yValues = value;
            }
        }

        public string[] Descriptions
        {
            get
            {
                return descriptions;
            }
            set
            {
                descriptions = value;
            }
        }

        public SeriesType SeriesType
        {
            get
            {
                return seriesType;
            }
            set
            {
                seriesType = value;
            }
        }

        public SeriesPriority SeriesPriority
        {
            get
            {
                return seriesPriorty;
            }
            set
            {
                seriesPriorty = value;
            }
        }

        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }
    }
}
