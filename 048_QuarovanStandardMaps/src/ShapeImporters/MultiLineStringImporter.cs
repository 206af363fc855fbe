/*
 * Rebuilds a geographic multi-string from a multi-line string by clearing the old parts and then
 * appending one new geographic string per source line, in source order.
 */
using DotSpatial.Topology;
using Quarovan.Geographic;

namespace Quarovan.Standard.Maps.ShapeImporters
{
    public class MultiLineStringImporter : ShapeImporter
    {
        public MultiLineStringImporter()
            : base(AbstractShapeFileImporter.GeometryTypes.MultiLineString)
        {
        }

        public override void ImportShapeGeometry(IBasicGeometry geometry, object target)
        {
            var multiLineString = geometry as IMultiLineString;
            ThrowIfGeometryIsNotValid(multiLineString);
            var multiString = target as IGeographicMultiString;
            ThrowIfTargetIsNull(multiString);
            // Called before Clear, while MultiPoints still holds the previous parts.
            Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(multiString.MultiPoints);
            multiString.MultiPoints.Clear();
            foreach (var g in multiLineString.Geometries)
            {
                // A fresh string for each part keeps the parts separate, so source lines of 3 and
                // 4 coordinates give two strings of 3 and 4 points.
                var s = new GeographicString();
                foreach (var c in g.Coordinates)
                {
                    s.Points.Add(new GeographicPoint(c.X, c.Y));
                }
                multiString.MultiPoints.Add(s);
            }
        }
    }
}
