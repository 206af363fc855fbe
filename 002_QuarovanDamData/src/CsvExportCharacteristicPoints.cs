using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// One line of the characteristic points CSV: the identifiers, then for every characteristic
    /// point type (in the order of the enumeration) its X, Y and Z (columns X_type;Y_type;Z_type),
    /// or -1 for all three when the surface line lacks that point.
    /// </summary>
    public class CsvExportCharacteristicPoints : CsvExportSurfaceLineBase
    {
        public const double MissingValue = -1;

        public CsvExportCharacteristicPoints(CsvExportSurfaceLineIdentifiers identifiers, SurfaceLine2 surfaceLine)
            : base(identifiers, surfaceLine)
        {
        }

        /// <summary>
        /// The types written, in column order: all but None and Unknown.
        /// </summary>
        public static IEnumerable<CharacteristicPointType> ExportedTypes =>
            Enum.GetValues(typeof(CharacteristicPointType)).Cast<CharacteristicPointType>()
                .Where(t => t != CharacteristicPointType.None && t != CharacteristicPointType.Unknown);

        [CsvExportColumn("CharacteristicPoints", 6)]
        public IEnumerable<KeyValuePair<string, string>> Points
        {
            get
            {
                foreach (var type in ExportedTypes)
                {
                    var point = SurfaceLine.CharacteristicPoints.GetGeometryPoint(type);
                    yield return new KeyValuePair<string, string>("X_" + type, Format(point?.X ?? MissingValue));
                    yield return new KeyValuePair<string, string>("Y_" + type, Format(point?.Y ?? MissingValue));
                    yield return new KeyValuePair<string, string>("Z_" + type, Format(point?.Z ?? MissingValue));
                }
            }
        }
    }
}
