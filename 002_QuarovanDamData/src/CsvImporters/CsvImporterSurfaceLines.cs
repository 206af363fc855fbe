using System.Collections.Generic;
using System.Linq;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Data.CsvImporters
{
    /// <summary>
    /// Reads surfacelines.csv: per row the name of a surface line (first column) and its points as
    /// X;Y;Z triples from the column "X1" on (the sixth column when the header has no "X1").
    /// An instance holds the rows as read (<see cref="ImportedItems"/>).
    /// </summary>
    public class CsvImporterSurfaceLines
    {
        /// <summary>
        /// Reads the rows of the file: the name and the coordinates of every point.
        /// </summary>
        /// <exception cref="System.FormatException">A coordinate is not a number.</exception>
        public CsvImporterSurfaceLines(string fileName)
        {
            var table = new CsvImportTable(fileName);
            var start = FirstPointColumn(table);
            foreach (var row in table.Rows)
            {
                var record = new SurfaceLineRecord { SurfaceLineId = row[0] };
                var values = row.Skip(start).Where(v => v.Length > 0).Select(table.ParseNumber).ToList();
                for (int i = 0; i + 2 < values.Count; i += 3)
                {
                    record.Xcoors.Add(values[i]);
                    record.Ycoors.Add(values[i + 1]);
                    record.Zcoors.Add(values[i + 2]);
                }
                ImportedItems.Add(record);
            }
        }

        public List<SurfaceLineRecord> ImportedItems { get; } = new List<SurfaceLineRecord>();

        /// <summary>
        /// One row: the name of the surface line and the X, Y and Z of its points in file order.
        /// </summary>
        public class SurfaceLineRecord
        {
            public string SurfaceLineId { get; set; }
            public List<double> Xcoors { get; } = new List<double>();
            public List<double> Ycoors { get; } = new List<double>();
            public List<double> Zcoors { get; } = new List<double>();
        }

        private static int FirstPointColumn(CsvImportTable table)
        {
            var start = table.IndexOf("X1");
            return start < 0 ? 5 : start;
        }

        public static List<SurfaceLine2> Read(string fileName, List<LogMessage> messages)
        {
            var table = new CsvImportTable(fileName);
            var start = FirstPointColumn(table);
            var surfaceLines = new List<SurfaceLine2>();
            foreach (var row in table.Rows)
            {
                var name = row[0];
                if (string.IsNullOrEmpty(name) || surfaceLines.Any(s => s.Name == name))
                {
                    messages.Add(new LogMessage(LogMessageType.Warning, fileName,
                        string.Format("{0}: surface line without a name or given twice ('{1}') is skipped", fileName, name)));
                    continue;
                }
                var values = row.Skip(start).Where(v => v.Length > 0).ToList();
                if (values.Count < 6 || values.Count % 3 != 0)
                {
                    messages.Add(new LogMessage(LogMessageType.Warning, fileName,
                        string.Format("{0}: surface line '{1}' needs at least two points of X, Y and Z; it is skipped", fileName, name)));
                    continue;
                }
                var surfaceLine = new SurfaceLine2 { Name = name };
                try
                {
                    for (int i = 0; i < values.Count; i += 3)
                    {
                        surfaceLine.EnsurePointOfType(table.ParseNumber(values[i]), table.ParseNumber(values[i + 1]),
                            table.ParseNumber(values[i + 2]), null);
                    }
                }
                catch (System.FormatException e)
                {
                    messages.Add(new LogMessage(LogMessageType.Warning, fileName,
                        string.Format("{0}: surface line '{1}' is skipped: {2}", fileName, name, e.Message)));
                    surfaceLine.Dispose();
                    continue;
                }
                surfaceLine.SortPoints();
                surfaceLines.Add(surfaceLine);
            }
            return surfaceLines;
        }
    }
}
