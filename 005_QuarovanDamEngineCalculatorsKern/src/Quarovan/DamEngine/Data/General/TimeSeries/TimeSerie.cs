/*
 * Plain containers for time series: a collection holds series, each series holds its entries in
 * list order, and each entry pairs a time with a value and optional Bishop circle data.
 */
using System;
using System.Collections.Generic;

namespace Quarovan.DamEngine.Data.General.TimeSeries
{
    /// <summary>
    /// A value at a time; for stability results also the Bishop circle it belongs to.
    /// </summary>
    public class TimeSerieEntry
    {
        public DateTime DateTime { get; set; }

        public double Value { get; set; }

        /// <summary>
        /// The centre and radius are nullable so entries that do not come from a stability result
        /// leave them unset.
        /// </summary>
        public double? BishopCircleCentreX { get; set; }

        public double? BishopCircleCentreZ { get; set; }

        public double? BishopCircleRadius { get; set; }
    }

    public class TimeSerie
    {
        public string LocationId { get; set; }

        public string ParameterId { get; set; }

        public DateTime ForecastDateTime { get; set; }

        public DateTime StartDateTime { get; set; }

        public DateTime EndDateTime { get; set; }

        /// <summary>
        /// The missing-value marker is only stored here; no code in these classes compares entry
        /// values against it.
        /// </summary>
        public double MissVal { get; set; }

        public string Units { get; set; }

        public List<TimeSerieEntry> Entries { get; } = new List<TimeSerieEntry>();
    }

    public class TimeSerieCollection
    {
        public List<TimeSerie> Series { get; } = new List<TimeSerie>();
    }
}
