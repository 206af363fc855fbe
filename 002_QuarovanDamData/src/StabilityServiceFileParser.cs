using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Reads the results file (.std) of the stability program. Its results are dumps: each
    /// "[Dump]" has a header with a "[Column Indication]" (one column name a line, up to "[End of
    /// Column Indication]") and a "[Data]" line with the values in that order. With the zone plot
    /// on (the "Zone plot on" flag of the "[MODEL]" section), the dumps have a zone number: 1 and 2
    /// are zone 1a and 1b, 3 and 4 zone 2a and 2b.
    /// </summary>
    public static class StabilityServiceFileParser
    {
        private const string StabilityFactorColumn = "Stability factor";
        private const string LeftXColumn = "X coordinate left surface";
        private const string RightXColumn = "X coordinate right surface";
        private const string ZoneNumberColumn = "Zone number";
        private const string BetaColumn = "Beta";

        public static string GetFileContents(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentException("No results file name given", "fileName");
            }
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("The results file does not exist", fileName);
            }
            return File.ReadAllText(fileName);
        }

        /// <summary>
        /// The first zone (with the zone plot on: zone 1a, else 1b) and the second (2a, else 2b; none
        /// when neither is there); without the zone plot the first dump.
        /// </summary>
        public static MStabResults GetMStabResults(string contents)
        {
            var dumps = GetDumps(contents);
            var results = new MStabResults();
            if (ParseHasZonePlotEnabled(contents))
            {
                var zone1 = GetZone(dumps, 1) ?? GetZone(dumps, 2);
                if (zone1 == null)
                {
                    throw new StabilityFileParseException("The results file has no result of zone 1");
                }
                results.zone1 = zone1.Value;
                results.zone2 = GetZone(dumps, 3) ?? GetZone(dumps, 4);
            }
            else
            {
                results.zone1 = GetZoneResults(dumps[0]);
            }
            return results;
        }

        /// <summary>
        /// The reliability index (Beta column) of the first dump.
        /// </summary>
        public static double GetBeta(string contents)
        {
            var dump = GetDumps(contents)[0];
            return GetValue(dump, BetaColumn);
        }

        /// <summary>
        /// The results file of SlopeW holds no dumps: the program that writes it can not be had,
        /// so its results can not be read.
        /// </summary>
        public static MStabResults GetSlopeWResults(string contents)
        {
            throw new StabilityFileParseException("Results of SlopeW can not be read");
        }

        /// <summary>
        /// Whether the flag of the "Zone plot on" line of the model section is 1.
        /// </summary>
        public static bool ParseHasZonePlotEnabled(string contents)
        {
            var line = SplitLines(contents).FirstOrDefault(l => l.Trim().EndsWith(": Zone plot on"));
            return line != null && line.Split(':')[0].Trim() == "1";
        }

        public static MStabResultsSingleZone? GetZoneStability1a(string contents)
        {
            return GetZoneOrNone(contents, 1);
        }

        public static MStabResultsSingleZone? GetZoneStability1b(string contents)
        {
            return GetZoneOrNone(contents, 2);
        }

        public static MStabResultsSingleZone? GetZoneStability2a(string contents)
        {
            return GetZoneOrNone(contents, 3);
        }

        public static MStabResultsSingleZone? GetZoneStability2b(string contents)
        {
            return GetZoneOrNone(contents, 4);
        }

        private static MStabResultsSingleZone? GetZoneOrNone(string contents, int zoneNumber)
        {
            var lines = SplitLines(contents);
            return lines.Any(l => l.Trim() == "[Dump]") ? GetZone(GetDumps(contents), zoneNumber) : null;
        }

        private static MStabResultsSingleZone? GetZone(List<Dump> dumps, int zoneNumber)
        {
            var dump = dumps.FirstOrDefault(d => d.Columns.Contains(ZoneNumberColumn) && (int)GetValue(d, ZoneNumberColumn) == zoneNumber);
            return dump == null ? (MStabResultsSingleZone?)null : GetZoneResults(dump);
        }

        private static MStabResultsSingleZone GetZoneResults(Dump dump)
        {
            return new MStabResultsSingleZone
            {
                safetyFactor = GetValue(dump, StabilityFactorColumn),
                circleSurfacePointLeftXCoordinate = dump.Columns.Contains(LeftXColumn) ? GetValue(dump, LeftXColumn) : double.NaN,
                circleSurfacePointRightXCoordinate = GetValue(dump, RightXColumn)
            };
        }

        private class Dump
        {
            public readonly List<string> Columns = new List<string>();
            public string[] Values;
        }

        private static string[] SplitLines(string contents)
        {
            return contents.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
        }

        /// <summary>
        /// The dumps of the file; a file without any, or a dump without data, is not a results file.
        /// </summary>
        private static List<Dump> GetDumps(string contents)
        {
            if (string.IsNullOrWhiteSpace(contents))
            {
                throw new ArgumentException("The results file has no contents", "contents");
            }
            var lines = SplitLines(contents);
            var dumps = new List<Dump>();
            for (var i = 0; i < lines.Length; i++)
            {
                if (lines[i].Trim() != "[Dump]")
                {
                    continue;
                }
                var dump = new Dump();
                for (i++; i < lines.Length && lines[i].Trim() != "[End Of Dump Header]" && lines[i].Trim() != "[Dump]"; i++)
                {
                    if (lines[i].Trim() == "[Column Indication]")
                    {
                        for (i++; i < lines.Length && lines[i].Trim() != "[End of Column Indication]" && lines[i].Trim() != "[Data]"; i++)
                        {
                            dump.Columns.Add(lines[i].Trim());
                        }
                    }
                    if (i < lines.Length && lines[i].Trim() == "[Data]" && i + 1 < lines.Length)
                    {
                        dump.Values = lines[++i].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    }
                }
                if (dump.Values == null)
                {
                    throw new StabilityFileParseException("A dump of the results file has no data");
                }
                dumps.Add(dump);
                i--;
            }
            if (dumps.Count == 0)
            {
                throw new StabilityFileParseException("The results file has no dump");
            }
            return dumps;
        }

        private static double GetValue(Dump dump, string column)
        {
            var index = dump.Columns.IndexOf(column);
            double value;
            if (index < 0 || index >= dump.Values.Length ||
                !double.TryParse(dump.Values[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                throw new StabilityFileParseException(string.Format("The results file has no column '{0}'", column));
            }
            return value;
        }
    }
}
