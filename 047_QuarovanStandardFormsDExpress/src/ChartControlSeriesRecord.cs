/*
 * Holds one point of a chart series as a read-only record: its X value in one of three forms
 * (number, date or text), its array of Y values and an optional series name. The constructor that
 * is called fixes the scale type. IsUsed reads that scale type to tell which of the three X
 * properties applies to this record. GetDomain passes the Values domain on to the owning series,
 * and GetLabel takes the X axis title from the series' chart diagram.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraCharts;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Forms.DExpress
{
    public class ChartControlSeriesRecord : IUsed, IDomain
    {
        /// <summary>
        /// Each public constructor sets only one of these three X fields, so the other two keep
        /// their default values.
        /// </summary>
        private readonly double xValue;
        private readonly DateTime xDateTime;
        private readonly string xText;
        private readonly double[] values;

        private readonly ChartControlSeries series;
        private readonly ScaleType scaleType = ScaleType.Numerical;

        private readonly string seriesName = string.Empty;

        /// <summary>
        /// Shared by the three public constructors, which then set their own X field and scale
        /// type.
        /// </summary>
        private ChartControlSeriesRecord(ChartControlSeries series, double[] values, string seriesName)
        {
            this.series = series;
            this.values = values;
            this.seriesName = seriesName;
        }

        public ChartControlSeriesRecord(ChartControlSeries series, double xValue, double[] values, string seriesName = null) 
            : this(series, values, seriesName)
        {
            this.xValue = xValue;
            scaleType = ScaleType.Numerical;
        }

        public ChartControlSeriesRecord(ChartControlSeries series, DateTime xDateTime, double[] values, string seriesName = null)
            : this(series, values, seriesName)
        {
            this.xDateTime = xDateTime;
            scaleType = ScaleType.DateTime;
        }

        public ChartControlSeriesRecord(ChartControlSeries series, string xText, double[] values, string seriesName = null) 
            : this(series, values, seriesName)
        {
            this.xText = xText;
            scaleType = ScaleType.Qualitative;
        }
        
        #region Public properties

        [PropertyOrder(0, 1)]
        public double XValue { get { return xValue; } }

        [PropertyOrder(0, 2)]
        public DateTime XDateTime { get { return xDateTime; } }

        [PropertyOrder(0, 3)]
        public string XText { get { return xText; } }

        [PropertyOrder(2, 1)]
        [DynamicProperties]
        [ReadOnly(true)]
        public double[] Values { get { return values; } }

        [PropertyOrder(0, 0)]
        [Group(0)]
        [Translation("Series")]
        public string SeriesName { get { return seriesName; } }

        #endregion

        #region IUsed

        /// <summary>
        /// Only the X property that matches the constructor's scale type is reported as used. For
        /// example, a record built from a DateTime reports XDateTime as true and XValue and XText
        /// as false. SeriesName counts as used only when it is non-empty, and any other property
        /// name is always used.
        /// </summary>
        public bool IsUsed(string property)
        {
            switch (property)
            {
                case "XValue": return scaleType == ScaleType.Numerical;
                case "XDateTime": return scaleType == ScaleType.DateTime;
                case "XText": return scaleType == ScaleType.Qualitative;
                case "SeriesName": return !string.IsNullOrEmpty(seriesName);
                default: return true;
            }
        }

        #endregion

        #region IDomain

        /// <summary>
        /// Only "Values" has a domain, which the owning series supplies for the same property name;
        /// every other property returns null.
        /// </summary>
        public ICollection GetDomain(string property)
        {
            switch (property)
            {
                case "Values": return series.GetDomain(property);
                default: return null;
            }
        }

        /// <summary>
        /// All three X properties share the X axis title as their label. The cast throws
        /// InvalidCastException when the chart's diagram is not an XYDiagram.
        /// </summary>
        public string GetLabel(string property)
        {
            switch (property)
            {
                case "XValue":
                case "XDateTime":
                case "XText":
                    {
                        return ((XYDiagram)series.ChartControl.Diagram).AxisX.Title.Text;
                    }
                default: return null;
            }
        }

        #endregion
    }
}
