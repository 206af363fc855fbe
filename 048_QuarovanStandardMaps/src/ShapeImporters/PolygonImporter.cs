/*
 * Fills a geographic polygon from a source polygon: the shell's coordinates go into the outer
 * loop, and each hole becomes a new loop.
 */
using DotSpatial.Topology;
using Quarovan.Geographic;
using System.Collections.Generic;
using Quarovan.Standard.Extensions;

namespace Quarovan.Standard.Maps.ShapeImporters
{
    public class PolygonImporter : ShapeImporter
    {
        public PolygonImporter()
            : base(AbstractShapeFileImporter.GeometryTypes.Polygon)
        {
        }

        public override void ImportShapeGeometry(IBasicGeometry geometry, object target)
        {
            var geom = geometry as IPolygon;
            ThrowIfGeometryIsNotValid(geom);
            var polygon = target as IGeographicPolygon;
            ThrowIfTargetIsNull(polygon);

            // A missing outer loop or hole list is created first so the appends below have a
            // target, while existing contents are kept and added to.
            if (polygon.Outer == null)
            {
                polygon.Outer = new GeographicLoop();
            }
            if (polygon.Holes == null)
            {
                polygon.Holes = new List<IGeographicLoop>();
            }
            polygon.Outer.Polygon.AddRange(GetPoints(geom.Shell.Coordinates));

            foreach (var loop in geom.Holes)
            {
                polygon.Holes.Add(GetLoop(loop));
            }
        }
    }
}
