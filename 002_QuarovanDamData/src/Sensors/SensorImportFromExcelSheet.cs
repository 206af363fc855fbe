/*
 * Imports a sensor configuration from a workbook into the locations of a dike. All three sheets
 * are first read into rows of header-keyed texts, so a missing sheet or an unreadable file stops
 * the import before anything is changed. Sensors are then built and kept by id. Groups look their
 * sensors up by those ids, and sensor locations look their groups up by id, so this order of the
 * three passes is required. Rows that fail are logged and skipped without stopping the other rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Data.Sensors
{
    /// <summary>
    /// Reads the sensor configuration of a dike from a workbook (.xls or .xlsx) of three sheets,
    /// each with a header row naming its columns (in any order, without case):
    /// <list type="bullet">
    /// <item>"Sensors": SensorID, SensorName, XRD, YRD, RelativeLocation, Depth, SensorType
    /// (PlLine, WaterLevel or PolderLevel) and PLLines (e.g. "PL1;PL3");</item>
    /// <item>"SensorGroups": GroupID and SensorIDs (e.g. "10;11;12");</item>
    /// <item>"SensorLocations": LocationID, GroupID and the source (Ignore, Location or Sensor) of
    /// each input: PL1WaterLevelAtRiver, PL1WaterLevelAtPolder, PL1PLLineOffsetBelowDikeTopAtRiver,
    /// PL1PLLineOffsetBelowDikeTopAtPolder, PL1PLLineOffsetBelowShoulderBaseInside,
    /// PL1PLLineOffsetBelowDikeToeAtPolder, PL3, PL4 (Location when empty).</item>
    /// </list>
    /// What is wrong in it is reported in the log (and in the given messages, such as the project's
    /// calculation messages) and skipped; a workbook that cannot be read is reported and leaves the
    /// dike as it is.
    /// </summary>
    public static class SensorImportFromExcelSheet
    {
        public const string SensorsSheet = "Sensors";
        public const string GroupsSheet = "SensorGroups";
        public const string LocationsSheet = "SensorLocations";

        /// <summary>
        /// The SensorLocation property names that a locations row may set by reflection, each from
        /// the column of the same name.
        /// </summary>
        private static readonly string[] inputs =
        {
            nameof(SensorLocation.PL1WaterLevelAtRiver), nameof(SensorLocation.PL1WaterLevelAtPolder),
            nameof(SensorLocation.PL1PLLineOffsetBelowDikeTopAtRiver), nameof(SensorLocation.PL1PLLineOffsetBelowDikeTopAtPolder),
            nameof(SensorLocation.PL1PLLineOffsetBelowShoulderBaseInside), nameof(SensorLocation.PL1PLLineOffsetBelowDikeToeAtPolder),
            nameof(SensorLocation.PL3), nameof(SensorLocation.PL4)
        };

        public static void ReadSensorDataFromExcel(string fileName, Dike dike)
        {
            // The messages gathered here are thrown away, so problems only reach the LogManager.
            ReadSensorDataFromExcel(fileName, dike, new List<LogMessage>());
        }

        public static void ReadSensorDataFromExcel(string fileName, Dike dike, List<LogMessage> messages)
        {
            List<Dictionary<string, string>> sensorRows, groupRows, locationRows;
            try
            {
                // All three sheets are read inside this block, so a missing sheet's
                // FormatException is caught below and leaves the dike untouched.
                using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    var workbook = WorkbookFactory.Create(stream);
                    sensorRows = ReadSheet(workbook, SensorsSheet);
                    groupRows = ReadSheet(workbook, GroupsSheet);
                    locationRows = ReadSheet(workbook, LocationsSheet);
                }
            }
            catch (Exception e)
            {
                Log(messages, LogMessageType.Error, fileName, "cannot be read: " + e.Message);
                return;
            }

            // Keyed by sensor id, so the group pass can resolve the ids in SensorIDs.
            var sensors = new Dictionary<int, Sensor>();
            foreach (var row in sensorRows)
            {
                try
                {
                    // An empty SensorID fails int.Parse and an empty or unknown SensorType fails
                    // Enum.Parse, so the row is skipped. Empty coordinates become 0.0, and an
                    // empty PLLines gives no mappings.
                    var sensor = new Sensor
                    {
                        ID = int.Parse(Get(row, "SensorID"), CultureInfo.InvariantCulture),
                        Name = Get(row, "SensorName"),
                        XRd = Number(row, "XRD"),
                        YRd = Number(row, "YRD"),
                        RelativeLocation = Number(row, "RelativeLocation"),
                        Depth = Number(row, "Depth"),
                        Type = (SensorType) Enum.Parse(typeof(SensorType), Get(row, "SensorType"), true),
                        PLLineMappings = Split(Get(row, "PLLines")).Select(p => (PLLineType) Enum.Parse(typeof(PLLineType), p, true)).ToArray()
                    };
                    // IsValid rejects the id -1 (TransientId) and a blank name. With a duplicate
                    // id or name, the first row wins and later rows are skipped.
                    if (!sensor.IsValid() || sensors.ContainsKey(sensor.ID) || sensors.Values.Any(s => s.Name == sensor.Name))
                    {
                        throw new FormatException("a sensor needs a name and an id of its own");
                    }
                    sensors.Add(sensor.ID, sensor);
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
                {
                    // Only format, argument and overflow errors are skipped here; any other
                    // exception ends the import with the dike partly updated.
                    Log(messages, LogMessageType.Warning, fileName, string.Format("sensor '{0}' is skipped: {1}", Get(row, "SensorName"), e.Message));
                }
            }

            var groups = new Dictionary<int, Group>();
            foreach (var row in groupRows)
            {
                int id;
                // A duplicate GroupID keeps the first group; later rows with that id are skipped
                // whole.
                if (!int.TryParse(Get(row, "GroupID"), NumberStyles.Integer, CultureInfo.InvariantCulture, out id) || groups.ContainsKey(id))
                {
                    Log(messages, LogMessageType.Warning, fileName, string.Format("group '{0}' is skipped: it needs an id of its own", Get(row, "GroupID")));
                    continue;
                }
                var group = new Group { ID = id };
                foreach (var sensorId in Split(Get(row, "SensorIDs")))
                {
                    int number;
                    // An unknown id is logged but does not drop the group. For "10;11;12" with 11
                    // unknown, the group holds sensors 10 and 12.
                    if (int.TryParse(sensorId, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) && sensors.ContainsKey(number))
                    {
                        // Group.Add ignores a sensor already in the group, so "10;10" adds it
                        // once.
                        group.Add(sensors[number]);
                    }
                    else
                    {
                        Log(messages, LogMessageType.Warning, fileName, string.Format("group {0} names unknown sensor '{1}'", id, sensorId));
                    }
                }
                // One Group object may later be shared by several sensor locations that name this
                // id.
                groups.Add(id, group);
            }

            foreach (var row in locationRows)
            {
                var locationId = Get(row, "LocationID");
                // Locations are matched by name without case, and the first match is used.
                var location = dike.Locations.FirstOrDefault(l => string.Equals(l.Name, locationId, StringComparison.OrdinalIgnoreCase));
                int groupId;
                if (location == null || !int.TryParse(Get(row, "GroupID"), NumberStyles.Integer, CultureInfo.InvariantCulture, out groupId) ||
                    !groups.ContainsKey(groupId))
                {
                    Log(messages, LogMessageType.Warning, fileName, string.Format("sensor location '{0}' is skipped: unknown location or group ('{1}')", locationId, Get(row, "GroupID")));
                    continue;
                }
                try
                {
                    // The factory sets every input to Location, so only the columns filled in
                    // below change a source.
                    var sensorLocation = new SensorFactory().CreateSensorLocation(location);
                    sensorLocation.Group = groups[groupId];
                    foreach (var input in inputs.Where(i => !string.IsNullOrEmpty(Get(row, i))))
                    {
                        // An unknown source text makes Enum.Parse throw ArgumentException, which
                        // skips the whole row.
                        typeof(SensorLocation).GetProperty(input).SetValue(sensorLocation, Enum.Parse(typeof(DataSourceTypeSensors), Get(row, input), true), null);
                    }
                    if (!sensorLocation.IsValid())
                    {
                        throw new ArgumentException("the water levels and PL3 and PL4 need a value, the PL1 offsets cannot come from a sensor");
                    }
                    // SensorData is assigned only after validation, so a failing row keeps the
                    // location's earlier data. A later valid row for the same location replaces an
                    // earlier one.
                    location.SensorData = sensorLocation;
                }
                catch (ArgumentException e)
                {
                    Log(messages, LogMessageType.Warning, fileName, string.Format("sensor location '{0}' is skipped: {1}", locationId, e.Message));
                }
            }
        }

        /// <summary>
        /// The rows of the sheet as texts by the names of the header row; an error when the
        /// workbook has no such sheet.
        /// </summary>
        private static List<Dictionary<string, string>> ReadSheet(IWorkbook workbook, string name)
        {
            // Throwing here aborts the import, because the caller reads all sheets inside one try.
            var sheet = workbook.GetSheet(name) ?? throw new FormatException(string.Format("the workbook has no sheet '{0}'", name));
            var rows = new List<Dictionary<string, string>>();
            // The first defined row is taken as the header; a sheet without rows yields an empty
            // list.
            var header = sheet.GetRow(sheet.FirstRowNum);
            if (header == null)
            {
                return rows;
            }
            // LastRowNum is inclusive. Rows that were never written come back as null and are
            // skipped.
            for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
            {
                var row = sheet.GetRow(r);
                if (row == null)
                {
                    continue;
                }
                // Keys ignore case, so a "sensorid" header matches Get(row, "SensorID"). With
                // repeated titles, the first column wins.
                var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var cell in header.Cells)
                {
                    var title = Text(cell);
                    if (!string.IsNullOrEmpty(title) && !values.ContainsKey(title))
                    {
                        // A missing cell in a data row gives null, which Text turns into "".
                        values.Add(title, Text(row.GetCell(cell.ColumnIndex)));
                    }
                }
                // Rows whose cells are all empty are dropped, so blank lines inside a sheet are
                // not reported as errors.
                if (values.Values.Any(v => !string.IsNullOrEmpty(v)))
                {
                    rows.Add(values);
                }
            }
            return rows;
        }

        private static string Text(ICell cell)
        {
            if (cell == null)
            {
                return "";
            }
            // For a formula, the value last stored by the spreadsheet is used; the formula is not
            // evaluated.
            var type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                // Invariant formatting keeps whole numbers parseable as ids, for example 12.0
                // gives "12" and 12.5 gives "12.5".
                case CellType.Numeric: return cell.NumericCellValue.ToString(CultureInfo.InvariantCulture);
                case CellType.Boolean: return cell.BooleanCellValue.ToString();
                // Only texts are trimmed; numbers and booleans are converted as they are.
                case CellType.String: return cell.StringCellValue.Trim();
                default: return "";
            }
        }

        private static string Get(Dictionary<string, string> row, string column)
        {
            string value;
            return row.TryGetValue(column, out value) ? value : "";
        }

        private static double Number(Dictionary<string, string> row, string column)
        {
            var text = Get(row, column);
            // An empty cell counts as 0.0; text that is not a number throws FormatException.
            return text.Length == 0 ? 0.0 : double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static IEnumerable<string> Split(string list)
        {
            // Semicolons, commas and spaces all separate entries, and empty entries are removed,
            // so "PL1; PL3" gives "PL1" and "PL3".
            return list.Split(new[] { ';', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static void Log(List<LogMessage> messages, LogMessageType type, string fileName, string text)
        {
            // The file name goes both in the source and at the front of the text. Each message is
            // added to the caller's list and to the LogManager.
            var message = new LogMessage(type, fileName, fileName + ": " + text);
            messages.Add(message);
            LogManager.Add(message);
        }
    }
}
