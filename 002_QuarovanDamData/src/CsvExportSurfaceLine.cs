using System.Collections.Generic;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// One line of the surface line CSV: the identifiers, then X, Y and Z of every point of the
    /// surface line in order (columns X1;Y1;Z1;X2;...).
    /// </summary>
    public class CsvExportSurfaceLine : CsvExportSurfaceLineBase
    {
        public CsvExportSurfaceLine(CsvExportSurfaceLineIdentifiers identifiers, SurfaceLine2 surfaceLine)
            : base(identifiers, surfaceLine)
        {
        }

        [CsvExportColumn("Points", 6)]
        public IEnumerable<KeyValuePair<string, string>> Points
        {
            get
            {
                var points = SurfaceLine.Geometry.Points;
                for (int i = 0; i < points.Count; i++)
                {
                    var number = (i + 1).ToString();
                    yield return new KeyValuePair<string, string>("X" + number, Format(points[i].X));
                    yield return new KeyValuePair<string, string>("Y" + number, Format(points[i].Y));
                    yield return new KeyValuePair<string, string>("Z" + number, Format(points[i].Z));
                }
            }
        }
    }
}
