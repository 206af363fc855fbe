using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using LumenWorks.Framework.IO.Csv;
using Quarovan.Geometry;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.IO;
using Quarovan.Standard.Logging;

namespace Quarovan.DSoilModel.Data
{
    /// <summary>
    /// Reads surface lines from a surface lines CSV file (';'-separated, with a header): the first field is
    /// the name, the points follow as X;Y;Z triples from the column headed X1 on (a file without an X1
    /// column has them right after the name). A record whose coordinates cannot be read is reported and
    /// skipped.
    /// </summary>
    public class SurfaceLinesImporter : Importer
    {
        public IEnumerable<SurfaceLine2> ReadSurfacesLines(string fileName)
        {
            var surfaceLines = new List<SurfaceLine2>();
            var oldCulture = Thread.CurrentThread.CurrentCulture;
            ErrorMessages.Clear();
            FileName = fileName;
            try
            {
                Thread.CurrentThread.CurrentCulture = CsvReaderUtilities.DetermineCultureForFile(fileName);
                using (var csv = new CsvReader(new StreamReader(fileName), true, ';'))
                {
                    int first = CsvReaderUtilities.GetHeaderIndexByString(csv.GetFieldHeaders(), "X1");
                    if (first < 0)
                    {
                        first = 1;
                    }
                    int record = 0;
                    while (csv.ReadNextRecord())
                    {
                        record++;
                        try
                        {
                            var surfaceLine = new SurfaceLine2 { Name = csv[0] };
                            for (int i = first; HasField(csv, i + 2); i += 3)
                            {
                                surfaceLine.AddCharacteristicPoint(new GeometryPoint(
                                    Convert.ToDouble(csv[i]), Convert.ToDouble(csv[i + 1]), Convert.ToDouble(csv[i + 2])));
                            }
                            surfaceLines.Add(surfaceLine);
                        }
                        catch (System.Exception e)
                        {
                            ErrorMessages.Add(new LogMessage(LogMessageType.Error, fileName, $"Record {record} : {e.Message}"));
                        }
                    }
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = oldCulture;
            }
            return surfaceLines;
        }

        public override void Import()
        {
            throw new NotSupportedException();
        }

        private static bool HasField(CsvReader csv, int index)
        {
            try
            {
                return csv[index].Length > 0;
            }
            catch (ArgumentOutOfRangeException)
            {
                return false;
            }
        }
    }
}
