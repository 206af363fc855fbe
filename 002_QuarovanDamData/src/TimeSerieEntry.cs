using System;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A value of a time series at a time.
    /// </summary>
    public partial class TimeSerieEntry
    {
        public TimeSerieEntry()
        {
        }

        public TimeSerieEntry(DateTime dateTime, double value)
        {
            DateTime = dateTime;
            Value = value;
        }

        public DateTime DateTime { get; set; }

        public double Value { get; set; }

        /// <summary>
        /// The quality flag of the value (0 when not given).
        /// </summary>
        public int Flag { get; set; }

        /// <summary>
        /// An entry at the same time with the value the function gives for this entry.
        /// </summary>
        public TimeSerieEntry Map(Func<TimeSerieEntry, double> function)
        {
            return new TimeSerieEntry { DateTime = DateTime, Value = function(this), Flag = Flag };
        }
    }
}
