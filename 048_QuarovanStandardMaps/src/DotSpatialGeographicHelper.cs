/*
 * Answers planar geometry questions about polylines made of geographic points: length, the nearest
 * string to a point or to another string, intersections, distance along a line and the point at a
 * given distance, and the nearest point on a line. Length and string-to-string queries copy the X
 * and Y values into DotSpatial LineString objects. Offset queries walk the point list segment by
 * segment using plain 2D distances. GetNearestGeographicString keeps a k-d tree and the lists of
 * strings and points it has already seen across calls, so points inserted in earlier calls stay
 * searchable in later ones. GetNearestCoordinatesOnGeographicString relies on ClosestLineSegment
 * to pick a segment before projecting onto it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DotSpatial.Data;
using DotSpatial.Projections;
using DotSpatial.Topology;
using DotSpatial.Topology.KDTree;
using Quarovan.Geographic;
using Quarovan.Mathematics;
using Quarovan.Standard.Extensions;

namespace Quarovan.Standard.Maps
{
    /// <summary>
    /// Helper for DotSpatial geographic shapes
    /// </summary>
    public class DotSpatialGeographicHelper : IGeographicHelper
    {
        /// <summary>
        /// Tolerance passed to AlmostEquals for the single-point match in
        /// GetOffsetOnGeographicLineString and to DoesPointExistInLine in IsPointOnLineSegment, so
        /// a point this close to a segment counts as lying on it.
        /// </summary>
        private const double precision = 1.0;
        
        private readonly Dictionary<IGeographicString, KdTree> distanceSearchTrees = new Dictionary<IGeographicString, KdTree>();

        /// <summary>
        /// Two-dimensional k-d tree keyed by X and Y, where each entry carries a tuple of the
        /// vertex and the string that first supplied it.
        /// </summary>
        private readonly KdTree geographicStringsSearchTree = new KdTree(2);
        /// <summary>
        /// Strings and vertices already inserted into the tree; they let repeated calls skip
        /// re-insertion and only ever grow.
        /// </summary>
        private readonly List<IGeographicString> uniqueGeographicStrings = new List<IGeographicString>();
        private readonly HashSet<GeographicPoint> uniquePoints = new HashSet<GeographicPoint>();

        public double GetLineStringLength(IGeographicString line)
        {
            var lineString = CreateDotSpatialLineString(line);
            // DotSpatial computes the length as the Euclidean sum of the segment lengths, in
            // coordinate units.
            return lineString.Length;
        }

        public IGeographicString GetNearestGeographicString(IGeographicPoint geographicPoint, List<IGeographicString> geographicStrings)
        {
            foreach (var geographicString in geographicStrings)
            {
                // List.Contains is a linear scan using the strings' equality, so each incoming
                // string costs time proportional to the number already cached.
                if (!uniqueGeographicStrings.Contains(geographicString))
                {
                    uniqueGeographicStrings.Add(geographicString);

                    foreach (GeographicPoint point in geographicString.Points)
                    {
                        // A vertex shared by several strings is inserted once and attributed to
                        // whichever string brought it in first, so a query near that vertex
                        // returns that first string.
                        if (!uniquePoints.Contains(point))
                        {
                            var tuple = new Tuple<GeographicPoint, IGeographicString>(point, geographicString);
                            geographicStringsSearchTree.Insert(new[] { point.X, point.Y }, tuple);
                            uniquePoints.Add(point);
                        }
                    }
                }
            }
            
            if (uniqueGeographicStrings.Count != 0)
            {
                // The search runs against vertices only, not segments, and includes strings from
                // earlier calls; the string returned owns the nearest vertex, which need not be
                // the string whose segment passes closest.
                var nearest = geographicStringsSearchTree.Nearest(new[] { geographicPoint.X, geographicPoint.Y }) as Tuple<GeographicPoint, IGeographicString>;
                return nearest.Item2;
            }
            // Null only when no string has been cached yet, for example on a first call with an
            // empty list.
            return null;
        }

        public IGeographicPoint Intersection(IGeographicString string1, IGeographic string2)
        {
            return DotSpatialUtil.Intersection(string1, string2);
        }

        /// <summary>
        /// Returns the distance along line from its first point to point, found by summing whole
        /// segment lengths until a segment contains point within precision; -1 means a null or
        /// empty line, or a point off the line. Example: for points (0,0),(10,0),(10,10) and point
        /// (10,4), the first segment does not contain it, so offset becomes 10; the second does,
        /// adding 4 for a result of 14.
        /// </summary>
        public double GetOffsetOnGeographicLineString(IGeographicPoint point, IGeographicString line)
        {
            if (line == null || line.Points.Count == 0)
            {
                return -1;
            }
            // A single-point line has no segments, so the loop cannot match it. That case is
            // compared directly with the point: it gives 0 on a match and otherwise falls through
            // to -1.
            if (line.Points.Count == 1 && line.Points[0].X.AlmostEquals(point.X, precision) &&
                line.Points[0].Y.AlmostEquals(point.Y, precision))
            {
                return 0;
            }
            var startPoint = line.Points[0];
            var offset = 0.0;
            for (var i = 1; i < line.Points.Count; i++)
            {
                var endPoint = line.Points[i];
                if (IsPointOnLineSegment(startPoint, endPoint, point))
                {
                    // Only the partial length up to point is added. A point sitting on a shared
                    // vertex is claimed by the earlier segment, giving the cumulative length at
                    // that vertex.
                    offset += Routines2D.Compute2DDistance(startPoint.X, startPoint.Y, point.X, point.Y);
                    return offset;
                }

                offset += Routines2D.Compute2DDistance(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
                startPoint = endPoint;
            }

            return -1;
        }

        /// <summary>
        /// Inverse of GetOffsetOnGeographicLineString. It accumulates segment lengths until a
        /// segment reaches offset, then interpolates inside that segment. Example: for points
        /// (0,0),(10,0),(10,10) and offset 14, the first segment ends at 10, which is below 14. The
        /// second reaches 20, leaving a remainder of 4 and a ratio of 0.4, so the result is 0.4 of
        /// the way from (10,0) to (10,10).
        /// </summary>
        public IGeographicPoint FindGeographicPointByOffsetOnLine(double offset, IGeographicString line)
        {
            if (line == null)
            {
                throw new ArgumentNullException("line");
            }
            if (line.Points.Count == 0)
            {
                throw new ArgumentException("Line contains no points.", "line");
            }
            if (offset < 0)
            {
                throw new ArgumentException("Offset smaller than 0.", "offset");
            }
            // Near-zero offsets return a new copy of the first point. This also serves
            // single-point lines, for which the loop below never runs.
            if (offset.AlmostEquals(0, 1e-8))
            {
                var startPoint = line.Points[0];
                return new GeographicPoint(startPoint.X, startPoint.Y);
            }

            var currentOffset = 0.0;
            var startPoint1 = line.Points[0];
            for (var i = 1; i < line.Points.Count; i++)
            {
                var endPoint = line.Points[i];

                var distance = Routines2D.Compute2DDistance(startPoint1.X, startPoint1.Y, endPoint.X, endPoint.Y);
                if (currentOffset + distance >= offset)
                {
                    var remainder = offset - currentOffset;
                    // Earlier segments all ended below offset, so a zero-length segment never
                    // passes the test above and distance is never zero here.
                    var offsetRatio = remainder / distance;
                    var newX = GeneralMathRoutines.LinearInterpolate(startPoint1.X, endPoint.X, offsetRatio);
                    var newY = GeneralMathRoutines.LinearInterpolate(startPoint1.Y, endPoint.Y, offsetRatio);
                    return new GeographicPoint(newX, newY);
                }

                currentOffset += distance;
                startPoint1 = endPoint;
            }

            // Reached when offset exceeds the total length, including any positive offset on a
            // single-point line.
            throw new ArgumentException(string.Format("Offset ({0}) too big in FindGeographicPointByOffsetOnLine", offset), "offset");
        }

        /// <summary>
        /// Returns the original vertices whose cumulative distance from the start lies between the
        /// two offsets, with both ends included through AlmostEquals; no interpolated points are
        /// added at the offsets themselves. Example: for points (0,0),(10,0),(10,10) and offsets 5
        /// to 20, the cumulative distances are 0, 10 and 20, so (10,0) and (10,10) are returned.
        /// </summary>
        public IList<IGeographicPoint> GetPointsBetweenOffsets(double beginOffset, double endOffset, IGeographicString line)
        {
            if (line == null)
            {
                throw new ArgumentNullException("line");
            }
            if (line.Points.Count == 0)
            {
                throw new ArgumentException("Line contains no points.", "line");
            }
            if (beginOffset < 0)
            {
                throw new ArgumentException("BeginOffset smaller than 0.", "beginOffset");
            }
            if (endOffset < 0)
            {
                throw new ArgumentException("EndOffset smaller than 0.", "endOffset");
            }
            if (beginOffset > endOffset)
            {
                throw new ArgumentException("BeginOffset larger than EndOffset.", "beginOffset");
            }

            var result = new List<IGeographicPoint>();
            var currentOffset = 0.0;
            // Starting at 0 lets the first vertex, at cumulative offset 0, be tested as well.
            for (var i = 0; i < line.Points.Count; i++)
            {
                if (i > 0)
                {
                    var startpoint = line.Points[i - 1];
                    var endpoint = line.Points[i];
                    var dist = Routines2D.Compute2DDistance(startpoint.X, startpoint.Y, endpoint.X, endpoint.Y);
                    currentOffset += dist;
                }

                // These comparisons use AlmostEquals with its default tolerance, not precision.
                var isSamePoint = currentOffset.AlmostEquals(beginOffset) || currentOffset.AlmostEquals(endOffset);
                var isPointBetweenOffset = currentOffset > beginOffset && currentOffset < endOffset;
                if (isSamePoint || isPointBetweenOffset)
                {
                    result.Add(line.Points[i]);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the point on the string nearest to the lookup coordinates by choosing the
        /// closest segment and then the closest point on it. A one-point string returns that point
        /// instance itself.
        /// </summary>
        public IGeographicPoint GetNearestCoordinatesOnGeographicString(IGeographicString geographicString, double lookupX, double lookupY)
        {
            if (geographicString == null || geographicString.Points.Count == 0)
            {
                throw new ArgumentException("geographicString needs to contain at least one point.", "geographicString");
            }
            if (geographicString.Points.Count == 1)
            {
                return geographicString.Points[0];
            }

            var closestLineSegment = ClosestLineSegment(geographicString, lookupX, lookupY);

            double footX, footY;

            // footX and footY receive the point on the chosen segment closest to the lookup
            // coordinates.
            Routines2D.GetPointOnLineClosestTo(lookupX, lookupY, closestLineSegment[0].X,
                                               closestLineSegment[0].Y, closestLineSegment[1].X,
                                               closestLineSegment[1].Y,
                                               out footX, out footY);

            return new GeographicPoint(footX, footY);
        }

        /// <summary>
        /// Builds a DotSpatial LineString for each source string and keeps the one at the smallest
        /// DotSpatial distance to the target. Because the comparison is strict, ties keep the
        /// earlier string, and an empty source list returns null.
        /// </summary>
        public IGeographicString GetNearestString(IGeographicString targetString, List<IGeographicString> sourceStrings)
        {
            var targetDotSpatialLineString = CreateDotSpatialLineString(targetString);
            var dotSpatialGeographicCoordsRelations = new Dictionary<LineString, IGeographicString>();
            var minDistance = double.MaxValue;
            IGeographicString nearestString = null;

            foreach (var geographicString in sourceStrings)
            {
                IList<Coordinate> dotSpatialCoords = new List<Coordinate>();

                foreach (var coord in geographicString.Points)
                {
                    dotSpatialCoords.Add(new Coordinate(coord.X, coord.Y));
                }

                var sourceDotSpatialLineString = new LineString(dotSpatialCoords);
                dotSpatialGeographicCoordsRelations.Add(sourceDotSpatialLineString, geographicString);

                var distance = sourceDotSpatialLineString.Distance(targetDotSpatialLineString);

                if (distance < minDistance)
                {
                    // The lookup finds the entry added just above, so it sets nearestString to the
                    // current source string before the new minimum is stored.
                    if (dotSpatialGeographicCoordsRelations.TryGetValue(sourceDotSpatialLineString, out nearestString))
                    {
                        minDistance = distance;
                    }
                }
            }
            return nearestString;
        }

        /// <summary>
        /// Wraps both point lists as geographic strings, intersects them as DotSpatial features and
        /// converts the result back, or returns null when they do not intersect. The result's
        /// geometry type depends on the overlap, such as a point where lines cross or a line where
        /// they run together.
        /// </summary>
        public IGeographic GetIntersection(IList<IGeographicPoint> geo1, IList<IGeographicPoint> geo2)
        {
            var geom1 = new GeographicString(geo1);
            var geom2 = new GeographicString(geo2);
            var converter = new DotSpatialGeographicConverter();
            var feat1 = converter.ToFeature((IGeographicString) geom1);
            var feat2 = converter.ToFeature((IGeographicString) geom2);
            if (feat1.Intersects(feat2))
            {
                var feat = feat1.Intersection(feat2);
                return converter.ToGeographic(feat);
            }
            return null;
        }

        public double GetDistanceToNearestPointOnWkt(string wkTstring, IGeographicPoint point, double tolerance)
        {
            // Measures only to the geometry's vertices, not its edges. Min throws if the WKT
            // yields no points.
            var distance = WKTSupport.GetGeographic(wkTstring).Select(p => Routines2D.Compute2DDistance(p.X, p.Y, point.X, point.Y)).Min();
            // A NaN tolerance disables the cutoff; otherwise a distance beyond tolerance is
            // reported as NaN.
            if (!double.IsNaN(tolerance) && distance > tolerance)
            {
                distance = double.NaN;
            }
            return distance;
        }

        /// <summary>
        /// Returns the two endpoints of the segment with the smallest squared distance to the
        /// lookup point. Example: for points (0,0),(10,0),(10,10) and lookup (12,5), segment 0
        /// gives 29 and segment 1 gives 4, so (10,0) and (10,10) are returned.
        /// </summary>
        private IList<IGeographicPoint> ClosestLineSegment(IGeographicString geographicString, double lookupX, double lookupY)
        {
            if (geographicString.Points.Count < 2)
            {
                throw new ArgumentException("Need at least one segment to determine the closest segment", "geographicString");
            }

            var inputPoint = new Point2D(lookupX, lookupY);
            var points = geographicString.Points;
            var result = 0;

            // The explicit casts require each point to convert to Point2D; otherwise they throw.
            var startSegment = (Point2D) points[0];
            var endSegment = (Point2D) points[1];

            var minDist = Routines2D.CalculateSquaredDistance(inputPoint, startSegment, endSegment);
            // Segment 0 seeded minDist, so the loop starts at 1. Only a strictly smaller distance
            // replaces the current one, so ties keep the earlier segment.
            for (var i = 1; i < points.Count - 1; i++)
            {
                var startSegmentLoop = (Point2D) points[i];
                var endSegmentLoop = (Point2D) points[i + 1];

                var dist = Routines2D.CalculateSquaredDistance(inputPoint, startSegmentLoop, endSegmentLoop);
                if (minDist - dist > 0)
                {
                    result = i;
                    minDist = dist;
                }
            }

            return new List<IGeographicPoint>
                       {
                           points[result],
                           points[result + 1]
                       };
        }

        /// <summary>
        /// Converts the three points to Point2D and asks Routines2D whether point lies on the
        /// segment within precision.
        /// </summary>
        private static bool IsPointOnLineSegment(IGeographicPoint lineStartPoint,
                                                 IGeographicPoint lineEndPoint,
                                                 IGeographicPoint point)
        {
            var linePoint1 = new Point2D(lineStartPoint.X, lineStartPoint.Y);
            var linePoint2 = new Point2D(lineEndPoint.X, lineEndPoint.Y);
            var point2 = new Point2D(point.X, point.Y);

            return Routines2D.DoesPointExistInLine(linePoint1, linePoint2, point2, precision);
        }

        /// <summary>
        /// Copies only X and Y, one Coordinate per point and in order, into a new DotSpatial
        /// LineString.
        /// </summary>
        private static LineString CreateDotSpatialLineString(IGeographicString geographicString)
        {
            IList<Coordinate> coordinates = new List<Coordinate>();
            foreach (var point in geographicString.Points)
            {
                coordinates.Add(new Coordinate(point.X, point.Y));
            }
            return new LineString(coordinates);
        }
    }
}
