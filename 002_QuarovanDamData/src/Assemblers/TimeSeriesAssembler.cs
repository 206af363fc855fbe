/*
 * Converts a TimeSerieCollection to the TimeSeries XML document and back. Writing builds a root
 * with version and time zone, then one series element per serie holding its header, one event per
 * entry and an optional comment. Text, DateElement and Optional format the values so that Number
 * and Date can parse them back. Reading walks the same elements in the same namespace and fills
 * defaults for what is absent: time zone 0, missing value -999, event value equal to the serie's
 * missing value, flag 0, time step multiplier and divider 1, and DateTime.MinValue for a missing
 * date element.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Quarovan.Dam.Data.Assemblers
{
    /// <summary>
    /// Turns a <see cref="TimeSerieCollection"/> into the time series exchange document and back,
    /// and validates a document against its schema (Xsd/TimeSeries.xsd). Dates and times are
    /// written as separate "yyyy-MM-dd" and "HH:mm:ss" texts, numbers in invariant form; optional
    /// header fields that are not set are left out.
    /// </summary>
    public class TimeSeriesAssembler
    {
        private const string XmlElementName = "TimeSeries";
        private const string XsdEmbeddedResourcePath = "Quarovan.Dam.Data.Xsd.TimeSeries.xsd";
        private const string DateFormat = "yyyy-MM-dd";
        private const string TimeFormat = "HH:mm:ss";

        /// <summary>
        /// Every element is created and looked up in this namespace, so when reading, elements in
        /// another namespace are not found.
        /// </summary>
        public string ElementNamespace => "http://quarovan.nl/2009/TimeSeries";

        public XDocument CreateDataTransferDocument(TimeSerieCollection collection)
        {
            XNamespace ns = ElementNamespace;
            // A null version is written as an empty attribute and so reads back as an empty
            // string, not null.
            var root = new XElement(ns + XmlElementName, new XAttribute("version", collection.Version ?? ""),
                                    new XElement(ns + "timeZone", Text(collection.TimeZone)));
            foreach (var serie in collection.Series)
            {
                // A serie without a time step still gets a timeStep element from a new TimeStep's
                // defaults, and reading then sets a TimeStep on it.
                var timeStep = serie.TimeStep ?? new TimeStep();
                var header = new XElement(ns + "header",
                    new XElement(ns + "type", serie.Type ?? ""),
                    new XElement(ns + "locationId", serie.LocationId ?? ""),
                    new XElement(ns + "parameterId", serie.ParameterId ?? ""),
                    new XElement(ns + "timeStep", new XAttribute("unit", timeStep.Unit.ToString().ToLowerInvariant()),
                                 new XAttribute("multiplier", timeStep.Multiplier), new XAttribute("divider", timeStep.Divider)),
                    DateElement(ns + "startDate", serie.StartDateTime),
                    DateElement(ns + "endDate", serie.EndDateTime),
                    new XElement(ns + "missVal", Text(serie.MissVal)),
                    Optional(ns + "longName", serie.LongName),
                    Optional(ns + "stationName", serie.StationName),
                    Optional(ns + "units", serie.Units),
                    Optional(ns + "sourceOrganisation", serie.SourceOrganisation),
                    Optional(ns + "sourceSystem", serie.SourceSystem),
                    Optional(ns + "fileDescription", serie.FileDescription),
                    Optional(ns + "creationDate", serie.CreationDateTime?.ToString(DateFormat, CultureInfo.InvariantCulture)),
                    Optional(ns + "creationTime", serie.CreationDateTime?.ToString(TimeFormat, CultureInfo.InvariantCulture)),
                    Optional(ns + "region", serie.Region));
                var element = new XElement(ns + "series", header);
                foreach (var entry in serie.Entries)
                {
                    // Each event carries the entry's date and time as attributes, in the same form
                    // as the start and end dates, plus its value and flag.
                    var entryElement = DateElement(ns + "event", entry.DateTime);
                    entryElement.Add(new XAttribute("value", Text(entry.Value)), new XAttribute("flag", entry.Flag));
                    element.Add(entryElement);
                }
                element.Add(Optional(ns + "comment", serie.Comment));
                root.Add(element);
            }
            return new XDocument(new XDeclaration("1.0", "utf-8", null), root);
        }

        public TimeSerieCollection CreateDomainObject(XDocument document)
        {
            XNamespace ns = ElementNamespace;
            var root = document.Root ?? throw new ArgumentException("The document is empty");
            var collection = new TimeSerieCollection
            {
                Version = (string) root.Attribute("version"),
                TimeZone = Number(root.Element(ns + "timeZone")?.Value) ?? 0.0
            };
            foreach (var element in root.Elements(ns + "series"))
            {
                // The header element must be present: it is dereferenced without a check, so a
                // series without one throws NullReferenceException.
                var header = element.Element(ns + "header");
                var timeStep = header.Element(ns + "timeStep");
                // The creation time is read only when a creation date exists; a date with no time
                // becomes midnight through Date.
                var creationDate = header.Element(ns + "creationDate")?.Value;
                // Absent header elements give null text fields, and a missing or empty missVal
                // gives -999.
                var serie = new TimeSerie
                {
                    Type = header.Element(ns + "type")?.Value,
                    LocationId = header.Element(ns + "locationId")?.Value,
                    ParameterId = header.Element(ns + "parameterId")?.Value,
                    StartDateTime = Date(header.Element(ns + "startDate")),
                    EndDateTime = Date(header.Element(ns + "endDate")),
                    MissVal = Number(header.Element(ns + "missVal")?.Value) ?? -999.0,
                    LongName = header.Element(ns + "longName")?.Value,
                    StationName = header.Element(ns + "stationName")?.Value,
                    Units = header.Element(ns + "units")?.Value,
                    SourceOrganisation = header.Element(ns + "sourceOrganisation")?.Value,
                    SourceSystem = header.Element(ns + "sourceSystem")?.Value,
                    FileDescription = header.Element(ns + "fileDescription")?.Value,
                    CreationDateTime = creationDate == null ? (DateTime?) null :
                        Date(creationDate, header.Element(ns + "creationTime")?.Value),
                    Region = header.Element(ns + "region")?.Value,
                    Comment = element.Element(ns + "comment")?.Value
                };
                // Without a timeStep element the serie keeps the time step its constructor gave
                // it.
                if (timeStep != null)
                {
                    // The unit attribute must be present, as Enum.Parse throws on null and on a
                    // name that is no TimeStepUnit member; a missing multiplier or divider gives
                    // 1.
                    serie.TimeStep = new TimeStep
                    {
                        Unit = (TimeStepUnit) Enum.Parse(typeof(TimeStepUnit), (string) timeStep.Attribute("unit"), true),
                        Multiplier = (uint?) timeStep.Attribute("multiplier") ?? 1,
                        Divider = (uint?) timeStep.Attribute("divider") ?? 1
                    };
                }
                foreach (var entry in element.Elements(ns + "event"))
                {
                    // An event without a value takes the serie's missing value, set from the
                    // header before this loop; one without a flag gets 0.
                    serie.Entries.Add(new TimeSerieEntry
                    {
                        DateTime = Date(entry),
                        Value = Number((string) entry.Attribute("value")) ?? serie.MissVal,
                        Flag = (int?) entry.Attribute("flag") ?? 0
                    });
                }
                collection.Series.Add(serie);
            }
            return collection;
        }

        /// <summary>
        /// Whether the document is valid against the schema; else <paramref name="message"/> tells
        /// why not.
        /// </summary>
        public bool ValidateSchema(XDocument document, out string message)
        {
            return SchemaValidation.Validate(document, ElementNamespace, XsdEmbeddedResourcePath, out message);
        }

        private static string Text(double value)
        {
            // The round-trip format in invariant culture writes a double so it parses back to the
            // same value, with a dot as decimal separator: 0.1 gives "0.1" and -999 gives "-999".
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static XElement Optional(XName name, string value)
        {
            // A null element is dropped by the XElement that receives it, so an unset field leaves
            // no tag.
            return value == null ? null : new XElement(name, value);
        }

        private static XElement DateElement(XName name, DateTime dateTime)
        {
            // Only whole seconds are kept: a time of 12:30:15.750 is written as 12:30:15, so the
            // sub-second part is lost on the way back.
            return new XElement(name, new XAttribute("date", dateTime.ToString(DateFormat, CultureInfo.InvariantCulture)),
                                new XAttribute("time", dateTime.ToString(TimeFormat, CultureInfo.InvariantCulture)));
        }

        private static double? Number(string text)
        {
            // Empty or missing text gives null so the caller's default applies. NumberStyles.Float
            // accepts a sign, a decimal point and an exponent, so "1.5E3" reads as 1500, but it
            // rejects thousands separators.
            return string.IsNullOrEmpty(text) ? (double?) null : double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static DateTime Date(XElement element)
        {
            // A missing date element reads as DateTime.MinValue instead of failing.
            return element == null ? DateTime.MinValue : Date((string) element.Attribute("date"), (string) element.Attribute("time"));
        }

        private static DateTime Date(string date, string time)
        {
            // A missing time reads as midnight. The date must be in yyyy-MM-dd form, and a missing
            // or malformed date or time makes ParseExact throw FormatException.
            return DateTime.ParseExact(date + " " + (time ?? "00:00:00"), DateFormat + " " + TimeFormat, CultureInfo.InvariantCulture);
        }
    }
}
