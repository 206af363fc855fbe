using System;
using System.Collections.Generic;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Parameters of the operational output series besides the calculated value itself.
    /// </summary>
    public enum TimeSerieParameters
    {
        StabilityInsideFactor,
        BishopCircleCentreX,
        BishopCircleCentreZ,
        BishopCircleRadius
    }

    public class TimeSerieEntry
    {
        public DateTime DateTime { get; set; }
        public double Value { get; set; }
    }

    /// <summary>
    /// A series of values in time of one parameter at one location.
    /// </summary>
    public class TimeSerie
    {
        public string LocationId { get; set; }
        public string ParameterId { get; set; }
        public DateTime ForecastDateTime { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public double MissVal { get; set; }
        public string Units { get; set; }
        public List<TimeSerieEntry> Entries { get; } = new List<TimeSerieEntry>();
    }

    /// <summary>
    /// The time series of an operational calculation.
    /// </summary>
    public class TimeSerieCollection
    {
        public List<TimeSerie> Series { get; } = new List<TimeSerie>();

        /// <summary>
        /// Adds an empty series for the location and gives it.
        /// </summary>
        public TimeSerie AddNewSeries(string locationId)
        {
            var timeSerie = new TimeSerie { LocationId = locationId };
            Series.Add(timeSerie);
            return timeSerie;
        }
    }
}
