using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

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

    /// <summary>
    /// Time series by location and parameter (ids compared without case), read from and written
    /// to a time series XML file: a "TimeSeries" element (version attribute, "timeZone" in hours)
    /// with a "series" element per series, holding a "header" (type, locationId, parameterId,
    /// startDate, endDate and forecastDate with date and time attributes, missVal, units) and an
    /// "event" element per entry (date, time, value and flag attributes).
    /// </summary>
    public class TimeSerieCollection
    {
        private const string DateFormat = "yyyy-MM-dd";
        private const string TimeFormat = "HH:mm:ss";

        public List<TimeSerie> Series { get; } = new List<TimeSerie>();

        /// <summary>
        /// The time zone of the times, in hours from UTC.
        /// </summary>
        public double TimeZone { get; set; }

        public string Version { get; set; } = "1.2";

        public TimeSerie FindSerie(string parameterId, string locationId)
        {
            return Series.FirstOrDefault(s => SameId(s.ParameterId, parameterId) && SameId(s.LocationId, locationId));
        }

        public IEnumerable<TimeSerie> GetSeriesByLocationId(string locationId)
        {
            return Series.Where(s => SameId(s.LocationId, locationId));
        }

        public IEnumerable<TimeSerie> GetSeriesByParameterId(string parameterId)
        {
            return Series.Where(s => SameId(s.ParameterId, parameterId));
        }

        /// <summary>
        /// Adds an empty series of the location.
        /// </summary>
        public TimeSerie AddNewSeries(string locationId)
        {
            var serie = new TimeSerie { LocationId = locationId };
            Series.Add(serie);
            return serie;
        }

        /// <summary>
        /// Replaces every value of the series of the parameter by what the function makes of it.
        /// </summary>
        public void UpdateAllEntryValues(string parameterId, Func<double, double> function)
        {
            foreach (var entry in GetSeriesByParameterId(parameterId).SelectMany(s => s.Entries))
            {
                entry.Value = function(entry.Value);
            }
        }

        /// <summary>
        /// What the function makes of each series of the location and parameter.
        /// </summary>
        public IEnumerable<TimeSerie> Map(string locationId, string parameterId, Func<TimeSerie, TimeSerie> function)
        {
            return Series.Where(s => SameId(s.LocationId, locationId) && SameId(s.ParameterId, parameterId)).Select(function).ToList();
        }

        public static TimeSerieCollection LoadFromFile(string fileName)
        {
            var root = XDocument.Load(fileName).Root ?? throw new InvalidDataException(fileName + " is empty");
            var collection = new TimeSerieCollection
            {
                Version = (string) root.Attribute("version") ?? "",
                TimeZone = Number(Child(root, "timeZone")?.Value) ?? 0.0
            };
            foreach (var element in Children(root, "series"))
            {
                var header = Child(element, "header") ?? throw new InvalidDataException(fileName + ": a series has no header");
                var serie = new TimeSerie
                {
                    LocationId = Child(header, "locationId")?.Value,
                    ParameterId = Child(header, "parameterId")?.Value,
                    StartDateTime = Date(Child(header, "startDate")),
                    EndDateTime = Date(Child(header, "endDate")),
                    ForecastDateTime = Date(Child(header, "forecastDate")),
                    MissVal = Number(Child(header, "missVal")?.Value) ?? -999.0,
                    Units = Child(header, "units")?.Value
                };
                foreach (var entry in Children(element, "event"))
                {
                    serie.Entries.Add(new TimeSerieEntry
                    {
                        DateTime = Date(entry),
                        Value = Number((string) entry.Attribute("value")) ?? serie.MissVal,
                        Flag = (int) (Number((string) entry.Attribute("flag")) ?? 0)
                    });
                }
                collection.Series.Add(serie);
            }
            return collection;
        }

        public void Save(string fileName)
        {
            var root = new XElement("TimeSeries", new XAttribute("version", Version ?? ""),
                new XElement("timeZone", TimeZone.ToString(CultureInfo.InvariantCulture)));
            foreach (var serie in Series)
            {
                var element = new XElement("series", new XElement("header",
                    new XElement("type", "instantaneous"),
                    new XElement("locationId", serie.LocationId ?? ""),
                    new XElement("parameterId", serie.ParameterId ?? ""),
                    DateElement("startDate", serie.StartDateTime),
                    DateElement("endDate", serie.EndDateTime),
                    DateElement("forecastDate", serie.ForecastDateTime),
                    new XElement("missVal", serie.MissVal.ToString(CultureInfo.InvariantCulture)),
                    new XElement("units", serie.Units ?? "")));
                foreach (var entry in serie.Entries)
                {
                    var date = DateElement("event", entry.DateTime);
                    date.Add(new XAttribute("value", entry.Value.ToString(CultureInfo.InvariantCulture)), new XAttribute("flag", entry.Flag));
                    element.Add(date);
                }
                root.Add(element);
            }
            new XDocument(root).Save(fileName);
        }

        private static bool SameId(string a, string b)
        {
            return string.Equals(a, b, StringComparison.InvariantCultureIgnoreCase);
        }

        private static IEnumerable<XElement> Children(XElement element, string name)
        {
            return element.Elements().Where(e => e.Name.LocalName == name);
        }

        private static XElement Child(XElement element, string name)
        {
            return Children(element, name).FirstOrDefault();
        }

        private static double? Number(string text)
        {
            return string.IsNullOrEmpty(text) ? (double?) null : double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static DateTime Date(XElement element)
        {
            if (element?.Attribute("date") == null)
            {
                return DateTime.MinValue;
            }
            var time = (string) element.Attribute("time") ?? "00:00:00";
            return DateTime.ParseExact((string) element.Attribute("date") + " " + time, DateFormat + " " + TimeFormat, CultureInfo.InvariantCulture);
        }

        private static XElement DateElement(string name, DateTime dateTime)
        {
            return new XElement(name, new XAttribute("date", dateTime.ToString(DateFormat, CultureInfo.InvariantCulture)),
                new XAttribute("time", dateTime.ToString(TimeFormat, CultureInfo.InvariantCulture)));
        }
    }
}
