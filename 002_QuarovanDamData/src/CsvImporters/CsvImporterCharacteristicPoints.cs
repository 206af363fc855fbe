using System;
using System.Collections.Generic;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Data.CsvImporters
{
    /// <summary>
    /// Reads a characteristic points CSV as CsvExportCharacteristicPoints writes it: per row the
    /// name (first column), then for each point type the columns X_type;Y_type;Z_type, where -1
    /// for all three means the surface line has no such point.
    /// </summary>
    public class CsvImporterCharacteristicPoints
    {
        /// <exception cref="FormatException">A coordinate is not a number.</exception>
        public CsvImporterCharacteristicPoints(string fileName)
        {
            var table = new CsvImportTable(fileName);
            foreach (var row in table.Rows)
            {
                var record = new CharacteristicPointsRecord { SurfaceLineId = row[0] };
                foreach (var header in table.Headers)
                {
                    CharacteristicPointType type;
                    if (!header.StartsWith("X_", StringComparison.OrdinalIgnoreCase) ||
                        !Enum.TryParse(header.Substring(2), true, out type))
                    {
                        continue;
                    }
                    var name = header.Substring(2);
                    var x = table.Number(row, "X_" + name);
                    var y = table.Number(row, "Y_" + name);
                    var z = table.Number(row, "Z_" + name);
                    if (x.HasValue && z.HasValue &&
                        !(x == CsvExportCharacteristicPoints.MissingValue && (y ?? CsvExportCharacteristicPoints.MissingValue) == CsvExportCharacteristicPoints.MissingValue &&
                          z == CsvExportCharacteristicPoints.MissingValue))
                    {
                        record.Points.Add(new CharPoint { Type = type, X = x.Value, Y = y ?? 0, Z = z.Value });
                    }
                }
                ImportedItems.Add(record);
            }
        }

        public List<CharacteristicPointsRecord> ImportedItems { get; } = new List<CharacteristicPointsRecord>();

        /// <summary>One row: the name of the surface line and its characteristic points.</summary>
        public class CharacteristicPointsRecord
        {
            public string SurfaceLineId { get; set; }
            public List<CharPoint> Points { get; } = new List<CharPoint>();
        }

        public class CharPoint
        {
            public CharacteristicPointType Type { get; set; }
            public double X { get; set; }
            public double Y { get; set; }
            public double Z { get; set; }
        }
    }
}
