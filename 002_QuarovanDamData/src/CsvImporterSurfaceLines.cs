using System.Collections.Generic;
using System.Linq;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Reads surfacelines.csv: per row the name of a surface line (first column) and its points as
    /// X;Y;Z triples from the column "X1" on (the sixth column when the header has no "X1").
    /// </summary>
    public static class CsvImporterSurfaceLines
    {
        public static List<SurfaceLine2> Read(string fileName, List<LogMessage> messages)
        {
            var table = new CsvImportTable(fileName);
            var start = table.IndexOf("X1");
            if (start < 0)
            {
                start = 5;
            }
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
