/*
 * Imports a line string into either of two kinds of target. A geographic string gets the points
 * appended, and a point-from-string target receives them as a list to build itself from.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geographic;
using DotSpatial.Topology;
using Quarovan.Standard.Extensions;

namespace Quarovan.Standard.Maps.ShapeImporters
{
    public class SmartLineStringImporter : ShapeImporter
    {
        public SmartLineStringImporter()
            : base(AbstractShapeFileImporter.GeometryTypes.LineString)
        {
        }

        public override void ImportShapeGeometry(IBasicGeometry geometry, object target)
        {
            var lineString = geometry as ILineString;
            ThrowIfGeometryIsNotValid(lineString);
            // The points are typed as IGeographicPoint so that the same list suits both kinds of
            // target.
            List<IGeographicPoint> geographicPoints = ToGeographicPointList(lineString);

            var geographicString = target as IGeographicString;
            var geographicPointFromString = target as IGeographicPointFromString;
            if (geographicString != null)
            {
                geographicString.Points.AddRange(geographicPoints);
            }
            else if (geographicPointFromString != null)
            {
                geographicPointFromString.SetPointFromString(geographicPoints);
            }
            else
            {
                // Neither interface matched, so this call always throws the default
                // ArgumentException.
                ThrowIfTargetIsNull(null);
            }
        }

        private static List<IGeographicPoint> ToGeographicPointList(ILineString lineString)
        {
            // Cast widens each GeographicPoint to IGeographicPoint, which ToList needs in order to
            // produce a List<IGeographicPoint>.
            return lineString.Coordinates.Select(
                coordinate => new GeographicPoint(coordinate.X, coordinate.Y)).Cast<IGeographicPoint>().ToList();
        }
    }
}
