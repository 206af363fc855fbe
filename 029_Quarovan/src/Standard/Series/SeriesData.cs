/*
 * Chart series holder with the same fields as Series, plus a title and two axis labels. Every
 * value has a default from its field initializer, so an instance built with any constructor has
 * non-null arrays and strings. The constructors only override the name, the type, and either the
 * priority or the color. The properties are plain read/write with no validation, and each instance
 * gets its own default arrays.
 */
using System.Drawing;

namespace Quarovan.Standard.Series
{
    internal class SeriesData : ISeries
    {
        private Color color = Color.Transparent;
        private string[] descriptions = new string[] { };
        private string name = "Series";
        private SeriesPriority seriesPriorty = SeriesPriority.Normal;
        private SeriesType seriesType = SeriesType.Line;
        /// <summary>
        /// Title, xAxis and yAxis start as fixed labels that no constructor sets; only the setters
        /// change them.
        /// </summary>
        private string title = "Title";
        private string xAxis = "X";
        private object[] xValues = new object[] { };
        private string yAxis = "Y";
        private double[] yValues = new double[] { };

        public SeriesData()
        {
        }

        public SeriesData(string name, SeriesType seriesType)
        {
            this.name = name;
            this.seriesType = seriesType;
        }

        /// <summary>
        /// This overload leaves color Transparent and the color overload leaves priority Normal, so
        /// no constructor sets both.
        /// </summary>
        public SeriesData(string name, SeriesType seriesType, SeriesPriority seriesPriorty)
        {
            this.name = name;
            this.seriesType = seriesType;
            this.seriesPriorty = seriesPriorty;
        }

        public SeriesData(string name, SeriesType seriesType, Color color)
        {
            this.name = name;
            this.seriesType = seriesType;
            this.color = color;
        }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        public string XAxis
        {
            get
            {
                return xAxis;
            }
            set
            {
                xAxis = value;
            }
        }

        public string YAxis
        {
            get
            {
                return yAxis;
            }
            set
            {
                yAxis = value;
            }
        }

        /// <summary>
        /// Getters return the stored array reference, so element changes made by a caller show up
        /// in this instance.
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
