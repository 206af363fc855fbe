using Quarovan.Geographic;
using DotSpatial.Data;
using DotSpatial.Topology;

namespace Quarovan.Standard.Maps
{
    /// <summary>
    /// This class implements the intersection algorithm for any type of geographic object using DotSpatial library
    /// </summary>
    public static class DotSpatialGeographicAlgorithms
    {
        /// <summary>
        /// Computes the intersection between two geographic objects
        /// </summary>
        /// <param name="geographic1">The first geograpic object</param>
        /// <param name="geographic2">The second geographic object</param>
        /// <returns>The intersection of the two geographic objects. Null if the objects don't intersect/share any points</returns>
        public static IGeographic Intersection(IGeographic geographic1, IGeographic geographic2)
        {
            // A new converter is made on each call, so its cache lasts only for this calculation.
            DotSpatialGeographicConverter converter = new DotSpatialGeographicConverter();
            IFeature feature1 = converter.ToFeature(geographic1);
            IFeature feature2 = converter.ToFeature(geographic2);
            // Intersects is checked first so that disjoint inputs return null instead of an empty
            // geometry.
            if (feature1.Intersects(feature2))
            {
                IFeature intersectionResult = feature1.Intersection(feature2);
                return converter.ToGeographic(intersectionResult);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Computes the distance between two geographic objects
        /// </summary>
        /// <param name="geographic1">The first geograpic object</param>
        /// <param name="geographic2">The second geographic object</param>
        /// <returns>The distance between the two geographic objects.</returns>
        public static double Distance(IGeographic geographic1, IGeographic geographic2)
        {
            DotSpatialGeographicConverter converter = new DotSpatialGeographicConverter();
            IFeature feature1 = converter.ToFeature(geographic1);
            IFeature feature2 = converter.ToFeature(geographic2);
            return feature1.Distance(feature2);
        }
        /// <summary>
        /// Computes the distance between two geographic objects
        /// </summary>
        /// <param name="wktObject">The first geograpic object as WKT</param>
        /// <param name="geographic2">The second geographic object</param>
        /// <returns>The distance between the two geographic objects.</returns>
        public static double Distance(IWKT wktObject, IGeographic geographic2)
        {
            DotSpatialGeographicConverter converter = new DotSpatialGeographicConverter();
            // The WKT text must not be empty or whitespace, otherwise ToFeature throws
            // ArgumentNullException.
            IFeature feature1 = converter.ToFeature(wktObject.WKT);
            IFeature feature2 = converter.ToFeature(geographic2);
            return feature1.Distance(feature2);
        }

        /// <summary>
        /// Gets the nearest point on the geographic string to a specific point.
        /// </summary>
        /// <param name="line">The geographic string.</param>
        /// <param name="point">The point.</param>
        /// <returns>The nearest point on the geographic string to the given point.</returns>
        public static IGeographicPoint NearestPointOnGeographicString(this IGeographicString line, IGeographicPoint point)
        {
            DotSpatialGeographicConverter converter = new DotSpatialGeographicConverter();
            // Only plain line strings are handled. If the cast gives null, null is returned
            // instead of an exception being thrown.
            LineString lineString = converter.ToFeature(line).BasicGeometry as LineString;
            Coordinate coord = new Coordinate(point.X, point.Y);
            // The coord check never fails, because coord was created on the line above.
            if ((lineString != null) && (coord != null))
            {
                Coordinate nearestCoord = lineString.ClosestPoint(coord);
                if (nearestCoord != null)
                {
                    return new GeographicPoint(nearestCoord.X, nearestCoord.Y);
                }
            }
            return null;
        }

        /// <summary>
        /// Checks whether the given point intersects with the given geographic polygon.
        /// </summary>
        /// <param name="point">The point in space.</param>
        /// <param name="polygon">The polygon.</param>
        /// <returns>True if the given point lies on the border of the polygon, or it lies inside the polygon. Otherwise false.</returns>
        public static bool Intersects( this IGeographicPoint point, IGeographicPolygon polygon)
        {
            DotSpatialGeographicConverter converter = new DotSpatialGeographicConverter();
            IFeature geographicPolygon = converter.ToFeature(polygon);
            IFeature pointObject = converter.ToFeature(point);
            // The polygon is tested against the point, so a point on the boundary also counts as
            // intersecting.
            return geographicPolygon.Intersects(pointObject);
        }
        /// <summary>
        /// Computes the length of the geographic string
        /// </summary>
        /// <param name="lineString">The geographic string</param>
        /// <returns>The length of the geographic string</returns>
        public static double LineStringLength(IGeographicString lineString)
        {
            DotSpatialGeographicConverter converter = new DotSpatialGeographicConverter();
            return LineStringLength(converter.ToFeature(lineString));
        }
        /// <summary>
        /// Calculates the length of a line string from a feature.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <returns>The length of the line.</returns>
        public static double LineStringLength(IFeature feature)
        {
            // The cast throws InvalidCastException for any geometry that is not a line string,
            // such as a point or polygon.
            return ((ILineString)feature.BasicGeometry).Length;
        }
    }
}
