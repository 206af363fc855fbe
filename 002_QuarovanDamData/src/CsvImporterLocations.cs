/*
 * Reads a location file into Location objects and reports every problem as a LogMessage in the
 * caller's list. Read builds a CsvImportTable, which picks the file's decimal separator, and
 * checks for the key column. For each row it then passes every non-empty cell through
 * numberColumns, textColumns or the location's named parameters, and finally looks up the surface
 * line and segment by name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Reads locations.csv: a location per row, named by "location_id", with its surface line
    /// ("surfaceline_id") and segment ("segment_id") looked up by name, and its parameters. Columns
    /// that are not named here but carry the name of a location parameter (e.g. "PenetrationLength")
    /// set that parameter.
    /// </summary>
    public static class CsvImporterLocations
    {
        /// <summary>
        /// The detriment factor of a location when the file gives none.
        /// </summary>
        public const double DefaultDetrimentFactor = 0.95;

        /// <summary>
        /// Public, and also used as the key of its textColumns entry.
        /// </summary>
        public const string DikeRingIdColumn = "dikering_id";

        /// <summary>
        /// Header names are matched without regard to case. The text is parsed with the file's
        /// culture before the setter runs, so a bad number throws a FormatException that Read turns
        /// into a warning.
        /// </summary>
        private static readonly Dictionary<string, Action<Location, double>> numberColumns =
            new Dictionary<string, Action<Location, double>>(StringComparer.OrdinalIgnoreCase)
            {
                { "geo_x", (l, v) => l.XRd = v },
                { "geo_y", (l, v) => l.YRd = v },
                { "x_soilgeometry2D_origin", (l, v) => l.XSoilGeometry2DOrigin = v },
                { "polderlevel", (l, v) => l.PolderLevel = v },
                { "polderlevellow", (l, v) => l.PolderLevelLow = v },
                { "head_pl2", (l, v) => l.HeadPL2 = v },
                { "head_pl3", (l, v) => l.HeadPl3 = v },
                { "head_pl4", (l, v) => l.HeadPl4 = v },
                { "grass_quality", (l, v) => l.GrassQuality = v },
                { "direction", (l, v) => l.Direction = v },
                { "dempingsfactor_pl3", (l, v) => l.DampingFactorPL3 = v },
                { "dempingsfactor_pl4", (l, v) => l.DampingFactorPL4 = v },
                { "Sheetpile_x", (l, v) => l.SheetPilePointX = v },
                { "Sheetpile_y", (l, v) => l.SheetPilePointY = v },
                { "Sheetpile_z", (l, v) => l.SheetPilePointZ = v },
                { "Sheetpile_length", (l, v) => l.SheetPileLength = v },
                { "detrimentfactor", (l, v) => l.DetrimentFactor = v },
                { "penetrationlength", (l, v) => l.PenetrationLength = v },
                { "trafficload", (l, v) => l.TrafficLoad = v },
                { "dike_table_height", (l, v) => l.DikeTableHeight = v },
                { "minimal_circle_depth", (l, v) => l.MinimalCircleDepth = v },
            };

        /// <summary>
        /// These setters get the trimmed text as it stands. bool.Parse accepts only "true" or
        /// "false" in any case; other text throws a FormatException, which becomes a warning.
        /// </summary>
        private static readonly Dictionary<string, Action<Location, string>> textColumns =
            new Dictionary<string, Action<Location, string>>(StringComparer.OrdinalIgnoreCase)
            {
                { "ophoogmateriaaldijk", (l, v) => l.DikeEmbankmentMaterial = v },
                { "ophoogmateriaalberm", (l, v) => l.ShoulderEmbankmentMaterial = v },
                { "use_original_plline_assignments", (l, v) => l.IsUseOriginalPLLineAssignments = bool.Parse(v) },
                { DikeRingIdColumn, (l, v) => l.DikeRingId = v },
            };

        /// <summary>
        /// Columns that must not reach SetParameterFromNameValuePair; the surface line and segment
        /// columns are read after the cell loop.
        /// </summary>
        private static readonly string[] otherColumns = { "location_id", "surfaceline_id", "segment_id", "Pl1_id" };

        /// <summary>
        /// The locations of the file. A row without a name is skipped, an unknown surface line or
        /// segment and a value that is not a number are warned about (the location is kept).
        /// </summary>
        public static List<Location> Read(string fileName, IList<SurfaceLine2> surfaceLines, IList<Segment> segments, List<LogMessage> messages)
        {
            // Opening and reading the file is not guarded here, so a missing or unreadable file
            // throws to the caller instead of becoming a message.
            var table = new CsvImportTable(fileName);
            var locations = new List<Location>();
            if (!table.HasColumn("location_id"))
            {
                messages.Add(new LogMessage(LogMessageType.Error, fileName, fileName + ": the column location_id is missing"));
                return locations;
            }
            foreach (var row in table.Rows)
            {
                var name = table.Text(row, "location_id");
                // Text gives null when the row is too short for the column and "" when the cell is
                // empty; both skip the row.
                if (string.IsNullOrEmpty(name))
                {
                    messages.Add(new LogMessage(LogMessageType.Warning, fileName, fileName + ": a location without location_id is skipped"));
                    continue;
                }
                // The default is set before the cells are applied, so a detrimentfactor column
                // overrides it.
                var location = new Location(name) { DetrimentFactor = DefaultDetrimentFactor };
                // Headers left empty, e.g. by a trailing separator, are skipped. A repeated header
                // resolves to its first column, so that column's value is applied twice.
                foreach (var header in table.Headers.Where(h => h.Length > 0))
                {
                    var text = table.Text(row, header);
                    if (string.IsNullOrEmpty(text))
                    {
                        continue;
                    }
                    try
                    {
                        if (numberColumns.ContainsKey(header))
                        {
                            numberColumns[header](location, table.ParseNumber(text));
                        }
                        else if (textColumns.ContainsKey(header))
                        {
                            textColumns[header](location, text);
                        }
                        else if (!otherColumns.Contains(header, StringComparer.OrdinalIgnoreCase))
                        {
                            double number;
                            // A cell that parses as a number in the file's culture is passed on in
                            // invariant form (e.g. "1,5" in a comma file becomes "1.5"); other
                            // text is passed unchanged.
                            location.SetParameterFromNameValuePair(header,
                                double.TryParse(text, NumberStyles.Float, table.Culture, out number) ? number.ToString(CultureInfo.InvariantCulture) : text);
                        }
                    }
                    catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException)
                    {
                        // Only these exception types are caught; the location keeps the values set
                        // before and after the failing cell.
                        messages.Add(new LogMessage(LogMessageType.Warning, fileName,
                            string.Format("{0}: location '{1}', {2} = '{3}' is not valid: {4}", fileName, name, header, text, e.Message)));
                    }
                }

                var surfaceLineId = table.Text(row, "surfaceline_id");
                // The match is exact and case-sensitive and the first surface line with the name
                // wins; without a surfaceline_id column the id is null.
                location.SurfaceLine2 = surfaceLines.FirstOrDefault(s => s.Name == surfaceLineId);
                if (location.SurfaceLine2 == null)
                {
                    messages.Add(new LogMessage(LogMessageType.Warning, fileName,
                        string.Format(LocalizationManager.GetTranslatedText(typeof(CsvImporterLocations), "LocationWithoutSurfaceLine"), fileName, name, surfaceLineId)));
                }
                var segmentId = table.Text(row, "segment_id");
                // The id is kept even when no segment of that name exists.
                location.SegmentId = segmentId;
                location.Segment = segments.FirstOrDefault(s => s.Name == segmentId);
                if (location.Segment == null)
                {
                    messages.Add(new LogMessage(LogMessageType.Warning, fileName,
                        string.Format("{0}: location '{1}' has no known segment ('{2}')", fileName, name, segmentId)));
                }
                // The location is added despite any warnings about it.
                locations.Add(location);
            }
            return locations;
        }
    }
}
