using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The values of one parameter at one location in time (e.g. the water level at a location).
    /// </summary>
    public partial class TimeSerie
    {
        public string LocationId { get; set; }

        public string ParameterId { get; set; }

        public DateTime ForecastDateTime { get; set; }

        public DateTime StartDateTime { get; set; }

        public DateTime EndDateTime { get; set; }

        /// <summary>
        /// The value that stands for a missing value.
        /// </summary>
        public double MissVal { get; set; } = -999.0;

        public string Units { get; set; }

        public List<TimeSerieEntry> Entries { get; } = new List<TimeSerieEntry>();

        /// <summary>
        /// A series of the same location and parameter whose entries are those the function makes
        /// of the entries of this one.
        /// </summary>
        public TimeSerie Map(Func<TimeSerieEntry, TimeSerieEntry> function)
        {
            var result = CopyHeader();
            result.Entries.AddRange(Entries.Select(function));
            return result;
        }

        /// <summary>
        /// A series with the header of this one (ids, dates, missing value, units), without entries.
        /// </summary>
        public TimeSerie CopyHeader()
        {
            return new TimeSerie
            {
                LocationId = LocationId,
                ParameterId = ParameterId,
                ForecastDateTime = ForecastDateTime,
                StartDateTime = StartDateTime,
                EndDateTime = EndDateTime,
                MissVal = MissVal,
                Units = Units
            };
        }

        public override string ToString()
        {
            return LocationId + " " + ParameterId;
        }
    }
}
