/*
 * Appends one geographic polygon per source polygon to a target multi-polygon, copying each shell
 * into the outer loop and each hole into a loop of its own.
 */
using DotSpatial.Topology;
using Quarovan.Geographic;
using Quarovan.Standard.Extensions;

namespace Quarovan.Standard.Maps.ShapeImporters
{
    public class MultiPolygonImporter : ShapeImporter
    {
        public MultiPolygonImporter()
            : base(AbstractShapeFileImporter.GeometryTypes.MultiPolygon)
        {
        }

        public override void ImportShapeGeometry(IBasicGeometry geometry, object target)
        {
            var geom = geometry as IMultiPolygon;
            ThrowIfGeometryIsNotValid(geom);
            var multiPolygon = target as IGeographicMultiPolygon;
            ThrowIfTargetIsNull(multiPolygon);

            // Polygons already in the target are not cleared, so repeated imports accumulate.
            foreach (var g in geom.Geometries)
            {
                // The cast expects every part of the multi-polygon to be a polygon; any other part
                // throws InvalidCastException.
                var polygon = (IPolygon)g;

                var geographicPolygon = new GeographicPolygon();
                multiPolygon.MultiPolygon.Add(geographicPolygon);
                geographicPolygon.Outer.Polygon.AddRange(GetPoints(polygon.Shell));

                foreach (var loop in polygon.Holes)
                {
                    geographicPolygon.Holes.Add(GetLoop(loop));
                }
            }
        }
    }
}
