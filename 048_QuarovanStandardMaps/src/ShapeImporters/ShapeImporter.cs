/*
 * Base class for importers that map one kind of DotSpatial geometry onto geographic objects. Each
 * subclass fixes its geometry type in the constructor. In ImportShapeGeometry it validates the
 * source with ThrowIfGeometryIsNotValid, casts the target and checks it with ThrowIfTargetIsNull,
 * then builds points and loops with the GetPoints and GetLoop helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geographic;
using DotSpatial.Topology;
using Quarovan.Standard.Extensions;

namespace Quarovan.Standard.Maps.ShapeImporters
{
    public abstract class ShapeImporter : IShapeImporter
    {
        public abstract void ImportShapeGeometry(IBasicGeometry geometry, object target);

        protected ShapeImporter(AbstractShapeFileImporter.GeometryTypes type)
        {
            GeometryType = type;
        }

        public AbstractShapeFileImporter.GeometryTypes GeometryType
        {
            get;
            protected set;
        }

        protected void ThrowIfGeometryIsNotValid(IBasicGeometry geometry)
        {
            if (geometry == null)
            {
                throw new ArgumentNullException("geometry");
            }
            // The geometry's type name must equal the enum name, so GeometryTypes.Polygon requires
            // a GeometryType of "Polygon".
            if (geometry.GeometryType != GeometryType.ToString())
            {
                throw new ArgumentException("The source geometry is not of type '" + GeometryType.ToString() + "'");
            }
        }

        /// <summary>
        /// Throws ArgumentException, not ArgumentNullException, with the parameter named "target".
        /// </summary>
        protected void ThrowIfTargetIsNull(object target, string message)
        {
            if (target == null)
            {
                throw new ArgumentException(message, "target");
            }
        }

        protected void ThrowIfTargetIsNull(object target)
        {
            ThrowIfTargetIsNull(target, "Target is null, maybe because a safe cast evaluated to null (ie. The object doesn't implement the correct interface)");
        }

        protected IGeographicLoop GetLoop(ILinearRing ring)
        {
            var geographicLoop = new GeographicLoop();
            geographicLoop.Polygon.AddRange(GetPoints(ring));
            return geographicLoop;
        }

        /// <summary>
        /// Returns a lazy sequence, so new points are created each time the result is enumerated,
        /// here by AddRange.
        /// </summary>
        protected IEnumerable<GeographicPoint> GetPoints(ILinearRing ring)
        {
            return ring.Coordinates.Select(coord => new GeographicPoint(coord.X, coord.Y));
        }

        protected IEnumerable<GeographicPoint> GetPoints(IEnumerable<Coordinate> coordinates)
        {
            return coordinates.Select(coord => new GeographicPoint(coord.X, coord.Y));
        }
    }
}
