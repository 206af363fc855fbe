using System;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The unit of the time step of a time series.
    /// </summary>
    public enum TimeStepUnit
    {
        Second,
        Minute,
        Hour,
        Day,
        Week,
        NonEquidistant
    }

    /// <summary>
    /// The time step of a time series: <see cref="Multiplier"/> / <see cref="Divider"/> times the unit.
    /// </summary>
    public class TimeStep
    {
        public TimeStepUnit Unit { get; set; } = TimeStepUnit.Second;

        public uint Multiplier { get; set; } = 1;

        public uint Divider { get; set; } = 1;
    }

    /// <summary>
    /// The descriptive header fields of a time series (null when not given), as the time series
    /// exchange document holds them.
    /// </summary>
    public partial class TimeSerie
    {
        /// <summary>
        /// The kind of the values, e.g. "instantaneous" or "accumulative".
        /// </summary>
        public string Type { get; set; } = "instantaneous";

        public TimeStep TimeStep { get; set; } = new TimeStep();

        public string LongName { get; set; }

        public string StationName { get; set; }

        public string SourceOrganisation { get; set; }

        public string SourceSystem { get; set; }

        public string FileDescription { get; set; }

        public DateTime? CreationDateTime { get; set; }

        public string Region { get; set; }

        public string Comment { get; set; }
    }
}
