/*
 * Copies the X and Y of a point geometry's first coordinate onto a target geographic point.
 */
using Quarovan.Geographic;
using DotSpatial.Topology;

namespace Quarovan.Standard.Maps.ShapeImporters
{
    public class PointImporter : ShapeImporter
    {
        public PointImporter()
            : base(AbstractShapeFileImporter.GeometryTypes.Point)
        {
        }

        public override void ImportShapeGeometry(IBasicGeometry geometry, object target)
        {
            // The geometry is validated without a cast, because only its coordinates are read.
            ThrowIfGeometryIsNotValid(geometry);
            var geographicPoint = target as IGeographicPoint;
            ThrowIfTargetIsNull(geographicPoint);
            geographicPoint.X = geometry.Coordinates[0].X;
            geographicPoint.Y = geometry.Coordinates[0].Y;
        }
    }
}
