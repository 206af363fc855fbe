/*
 * Replaces a geographic string's points with the coordinates of a single line string, one point
 * per coordinate, in source order.
 */
using DotSpatial.Topology;
using Quarovan.Geographic;

namespace Quarovan.Standard.Maps.ShapeImporters
{
    public class LineStringImporter : ShapeImporter
    {
        public LineStringImporter()
            : base(AbstractShapeFileImporter.GeometryTypes.LineString)
        {
        }

        public override void ImportShapeGeometry(IBasicGeometry geometry, object target)
        {
            var lineString = geometry as ILineString;
            ThrowIfGeometryIsNotValid(lineString);
            var geographicString = target as IGeographicString;
            ThrowIfTargetIsNull(geographicString);
            // BeforeChange receives the collection while it still holds the old points, ahead of
            // the Clear.
            Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(geographicString.Points);
            geographicString.Points.Clear();
            // Only X and Y are copied, so a three-coordinate line yields three points.
            foreach (var c in lineString.Coordinates)
            {
                geographicString.Points.Add(new GeographicPoint(c.X, c.Y));
            }
        }
    }
}
