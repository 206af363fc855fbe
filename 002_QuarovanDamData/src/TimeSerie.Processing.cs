using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Deriving series from series, for the time series processors.
    /// </summary>
    public partial class TimeSerie
    {
        /// <summary>As <see cref="Map(Func{TimeSerieEntry, TimeSerieEntry})"/>, as a series of another parameter.</summary>
        public TimeSerie Map(string parameterId, Func<TimeSerieEntry, TimeSerieEntry> function)
        {
            var result = Map(function);
            result.ParameterId = parameterId;
            return result;
        }

        /// <summary>As <see cref="Map(Func{TimeSerieEntry, TimeSerieEntry})"/>, as a series of another parameter and location.</summary>
        public TimeSerie Map(string parameterId, string locationId, Func<TimeSerieEntry, TimeSerieEntry> function)
        {
            var result = Map(parameterId, function);
            result.LocationId = locationId;
            return result;
        }
    }

    public partial class TimeSerieEntry
    {
        /// <summary>
        /// As <see cref="Map(Func{TimeSerieEntry, double})"/>; a value the function can't give (NaN,
        /// infinite) becomes the missing value.
        /// </summary>
        public TimeSerieEntry Map(double missingValue, Func<TimeSerieEntry, double> function)
        {
            return Map(entry =>
            {
                var value = function(entry);
                return double.IsNaN(value) || double.IsInfinity(value) ? missingValue : value;
            });
        }
    }

    public partial class TimeSerieCollection
    {
        /// <summary>A collection with the version and time zone of this one, without series.</summary>
        public TimeSerieCollection GetShallowCopy()
        {
            return new TimeSerieCollection { Version = Version, TimeZone = TimeZone };
        }

        /// <summary>
        /// Per location (in order) the series that each function makes of the series of the location
        /// and parameter.
        /// </summary>
        public IEnumerable<TimeSerie> Map(IEnumerable<string> locationIds, string parameterId, IEnumerable<Func<TimeSerie, TimeSerie>> functions)
        {
            return locationIds.SelectMany(locationId => functions.SelectMany(function => Map(locationId, parameterId, function))).ToList();
        }

        /// <summary>
        /// As <see cref="LoadFromFile(string)"/>; with validate, a file whose root is not a
        /// "TimeSeries" element is refused.
        /// </summary>
        public static TimeSerieCollection LoadFromFile(string fileName, bool validate)
        {
            if (validate && XDocument.Load(fileName).Root?.Name.LocalName != "TimeSeries")
            {
                throw new InvalidDataException(fileName + " is no time series file");
            }
            return LoadFromFile(fileName);
        }
    }
}
