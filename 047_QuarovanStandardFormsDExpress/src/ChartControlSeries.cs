/*
 * Takes a snapshot of the visible series of a chart control as a list of ChartControlSeriesRecord
 * rows and exposes labels and domains for them. UpdateValues must run before the other members are
 * useful: it sets the chart, the series array and the rows, then raises a change notification for
 * SeriesValues. Line and bar charts give one row per distinct argument holding one value per
 * series; other views give one row per point, tagged with its series name. GetLabel and GetDomain
 * read the chart and the mode stored by the last update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraCharts;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;

namespace Quarovan.Standard.Forms.DExpress
{
    using Series = DevExpress.XtraCharts.Series;
    public class ChartControlSeries : ILabel, IDomain
    {
        private ChartControl chartControl;
        /// <summary>
        /// Null until UpdateValues runs; afterwards it holds the visible series in the order
        /// returned by ChartControlSupport.GetVisibleSeries.
        /// </summary>
        private Series[] series = null;
        private List<ChartControlSeriesRecord> seriesValues = new List<ChartControlSeriesRecord>();
        /// <summary>
        /// Set by UpdateValues from the view of the first series; it selects the row layout and the
        /// Values domain.
        /// </summary>
        private bool distinct = false;

        public ChartControlSeries()
        {
        }

        public ChartControl ChartControl
        {
            get { return chartControl; }
        }

        public void UpdateValues(ChartControl chartControl)
        {
            this.chartControl = chartControl;
            series = ChartControlSupport.GetVisibleSeries(chartControl);

            // A new list is created rather than the old one cleared, so a list obtained earlier
            // from SeriesValues keeps the previous snapshot.
            seriesValues = new List<ChartControlSeriesRecord>();
            if (series.Length > 0)
            {
                // The argument scale of the first series decides the layout for all series; Auto
                // is replaced by the type the chart actually resolved. Likewise, only a line or
                // bar view in the first series turns on the distinct layout.
                var argumentScaleType = series[0].ArgumentScaleType;
                if (argumentScaleType == ScaleType.Auto)
                {
                    argumentScaleType = series[0].ActualArgumentScaleType;
                }

                distinct = series[0].View is LineSeriesView || series[0].View is BarSeriesView;
                if (distinct)
                {
                    if (argumentScaleType == ScaleType.Numerical)
                    {
                        FillNumericalValuesDistinct(series);
                    }
                    else if (argumentScaleType == ScaleType.DateTime)
                    {
                        FillDateTimeValuesDistinct(series);
                    }
                    else if (argumentScaleType == ScaleType.Qualitative || argumentScaleType == ScaleType.Auto)
                    {
                        FillQualitativeValuesDistinct(series);
                    }
                }
                else
                {
                    if (argumentScaleType == ScaleType.Numerical)
                    {
                        FillNumericalValues(series);
                    }
                    else if (argumentScaleType == ScaleType.DateTime)
                    {
                        FillDateTimeValues(series);
                    }
                    else if (argumentScaleType == ScaleType.Qualitative || argumentScaleType == ScaleType.Auto)
                    {
                        FillQualitativeValues(series);
                    }
                }
            }
            // Raised on every update, including when no series is visible or no branch matched and
            // the list stayed empty.
            DataEventPublisher.AfterChange(this, "SeriesValues");
        }

        /// <summary>
        /// One row per point, series by series, carrying the point's argument object, all its
        /// values and the series name.
        /// </summary>
        private void FillQualitativeValues(Series[] series)
        {
            for (var i = 0; i < series.Length; i++)
            {
                for (var j = 0; j < series[i].Points.Count; j++)
                {
                    seriesValues.Add(new ChartControlSeriesRecord(this,
                                                                  series[i].Points[j].Argument,
                                                                  series[i].Points[j].Values,
                                                                  series[i].Name));
                }
            }
        }

        private void FillQualitativeValuesDistinct(Series[] series)
        {
            // Arguments are gathered across all series and made distinct but not sorted, unlike
            // the date and numeric variants.
            var qualitativeArguments = series.SelectMany(p => p.Points.Select(q => q.QualitativeArgument)).Distinct().ToList();
            // counter holds a cursor into the Points of each series, starting at 0, and it moves
            // only when that series' current point matches the row argument.
            var counter = series.GetStandardDictionary(0);

            for (var i = 0; i < qualitativeArguments.Count; i++)
            {
                var values = new double[series.Length];
                for (var j = 0; j < series.Length; j++)
                {
                    var index = counter[series[j]];
                    // A merge-like walk: a series gets a value only if its next unread point has
                    // this row's argument, otherwise NaN. The points of each series must therefore
                    // follow the order of the argument list, or later points are never matched.
                    if (index < series[j].Points.Count && series[j].Points[index].Argument.Equals(qualitativeArguments[i]))
                    {
                        // Only the first of a point's values is used; a point without values
                        // yields NaN.
                        values[j] = series[j].Points[index].Values.Length > 0 ? series[j].Points[index].Values[0] : double.NaN;
                        counter[series[j]]++;
                    }
                    else
                    {
                        values[j] = double.NaN;
                    }
                }
                // The series name is null because one row carries a value for every series, in the
                // order of the series array.
                seriesValues.Add(new ChartControlSeriesRecord(this,
                                                              qualitativeArguments[i],
                                                              values, null));               
            }
        }

        private void FillDateTimeValues(Series[] series)
        {
            for (var i = 0; i < series.Length; i++)
            {
                for (var j = 0; j < series[i].Points.Count; j++)
                {
                    seriesValues.Add(new ChartControlSeriesRecord(this,
                                                                  series[i].Points[j].DateTimeArgument,
                                                                  series[i].Points[j].Values,
                                                                  series[i].Name));
                }
            }
        }

        private void FillDateTimeValuesDistinct(Series[] series)
        {
            // Date arguments are sorted ascending, so the points of each series must be in
            // ascending date order to be matched.
            var dateTimeArguments = series.SelectMany(p => p.Points.Select(q => q.DateTimeArgument)).Distinct().OrderBy(r => r).ToList();
            var counter = series.GetStandardDictionary(0);

            for (var i = 0; i < dateTimeArguments.Count; i++)
            {
                var values = new double[series.Length];
                for (var j = 0; j < series.Length; j++)
                {
                    var index = counter[series[j]];
                    if (index < series[j].Points.Count && series[j].Points[index].DateTimeArgument.Equals(dateTimeArguments[i]))
                    {
                        values[j] = series[j].Points[index].Values.Length > 0 ? series[j].Points[index].Values[0] : double.NaN;
                        counter[series[j]]++;
                    }
                    else
                    {
                        values[j] = double.NaN;
                    }
                }
                seriesValues.Add(new ChartControlSeriesRecord(this,
                                                              dateTimeArguments[i],
                                                              values, null));
            }
        }

        private void FillNumericalValues(Series[] series)
        {
            for (var i = 0; i < series.Length; i++)
            {
                for (var j = 0; j < series[i].Points.Count; j++)
                {
                    seriesValues.Add(new ChartControlSeriesRecord(this,
                                                                  series[i].Points[j].NumericalArgument,
                                                                  series[i].Points[j].Values,
                                                                  series[i].Name));
                }
            }
        }

        private void FillNumericalValuesDistinct(Series[] series)
        {
            // Example: series A with arguments 1, 2, 3 and series B with 2, 3 give sorted
            // arguments 1, 2, 3 and rows 1 → (A's first value, NaN), 2 → (A's second, B's first),
            // 3 → (A's third, B's second), because B's cursor stays on its first point until
            // argument 2.
            var numericArguments = series.SelectMany(p => p.Points.Select(q => q.NumericalArgument)).Distinct().OrderBy(r => r).ToList();
            var counter = series.GetStandardDictionary(0);

            // deal with double numerical arguments within a certain tolerance
            for (var i = 0; i < numericArguments.Count; i++)
            {
                var values = new double[series.Length];
                for (var j = 0; j < series.Length; j++)
                {
                    var index = counter[series[j]];
                    // A point matches when its argument lies within 1e-09 of the row argument; the
                    // distinct argument list itself is built with exact equality.
                    if (index < series[j].Points.Count && series[j].Points[index].NumericalArgument.AlmostEquals(numericArguments[i], 1e-09))
                    {
                        values[j] = series[j].Points[index].Values.Length > 0 ? series[j].Points[index].Values[0] : double.NaN;
                        counter[series[j]]++;
                    }
                    else
                    {
                        values[j] = double.NaN;
                    }
                }
                seriesValues.Add(new ChartControlSeriesRecord(this,
                                                              numericArguments[i],
                                                              values, null));
            }
        }

        /// <summary>
        /// ReadOnly(true) marks the property read-only to property grids and designers; the getter
        /// returns the live list from the last update.
        /// </summary>
        [ReadOnly(true)] 
        public List<ChartControlSeriesRecord> SeriesValues
        {
            get { return seriesValues; }
        }

        public Series[] Series
        {
            get { return series; }
        }

        #region ILabel Members

        /// <summary>
        /// XValue, XDateTime and XText share the X-axis title; any other property has no label.
        /// </summary>
        public string GetLabel(string property)
        {
            switch (property)
            {
                case "XValue":
                case "XDateTime":
                case "XText":
                    // Only an XYDiagram has an X axis; any other diagram gives no label.
                    var xyDiagram = chartControl.Diagram as XYDiagram;
                    return xyDiagram != null ? xyDiagram.AxisX.Title.Text : null;
            }

            return null;
        }

        #endregion

        #region IDomain Members

        /// <summary>
        /// In the distinct layout the Values domain is the series names, in the same order as the
        /// values in each row. Otherwise it is a single entry: the Y-axis title, or an empty string
        /// when the diagram is not an XYDiagram. Other properties have no domain.
        /// </summary>
        public ICollection GetDomain(string property)
        {
            switch (property)
            {
                case "Values":
                    if (distinct)
                    {
                        return Series.Select(p => p.Name).ToArray();
                    }
                    else
                    {
                        var xyDiagram = chartControl.Diagram as XYDiagram;
                        return new[] {xyDiagram != null ? xyDiagram.AxisY.Title.Text : string.Empty};
                    }
            }
            return null;
        }

        #endregion
    }
}
