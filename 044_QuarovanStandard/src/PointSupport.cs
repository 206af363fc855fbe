using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Quarovan.Standard
{
    /// <summary>
    /// Support for calculations on points and vectors
    /// </summary>
    public static class PointSupport
    {
        #region Const fields

        /// <summary>
        /// Points are the same if the 2 fall within this range.
        /// </summary>
        private const float CoincideTolerance = 0.0001f;

        #endregion

        #region Const fields - Epsilon, a small number

        /// <summary>
        /// Epsilon, a very small number above zero.
        /// </summary>
        private const double Epsilon = 0.0001;

        #endregion

        public static double GetDistance(this IPoint2D point1, IPoint2D point2) {
            return Math.Sqrt(GetDistance2(point1, point2));
        }

        public static double GetDistance2(IPoint2D point1, IPoint2D point2) {
            var dx = point1.X - point2.X;
            var dy = point1.Y - point2.Y;

            return dx * dx + dy * dy;
        }

        public static bool Coincide(IPoint2D point1, IPoint2D point2, double tolerance)
        {
            return AreEqual(point1.X, point2.X, tolerance) && AreEqual(point1.Y, point2.Y, tolerance);
        }

        /// <summary>
        /// <b>ExistsInLine</b> determines whether <i>point</i> exists in the
        /// line segment through <i>point1</i> and <i>point2</i>.
        /// It is assumed that <i>point</i> lies in the range: 
        /// [<i>point1.X</i>, <i>point2.X</i>]x[<i>point1.Y</i>, <i>point2.Y</i>].
        /// </summary>
        /// <param name = "linePoint1">One side of the line.</param>
        /// <param name = "linePoint2">The other side of the line.</param>
        /// <param name = "point">The point of which to find out whether it is part of the line.</param>
        /// <param name = "tolerance">The tolerance to be used.</param>
        /// <returns>
        /// 		<c>true</c> if <i>direction</i> exists in the <i></i> through <i>point1</i> and <i>point2</i>; otherwise, <c>false</c>.
        /// </returns>
        public static bool ExistsInLine(IPoint2D linePoint1, IPoint2D linePoint2, IPoint2D point,
            double tolerance) {
            var x1 = linePoint1.X;
            var y1 = linePoint1.Y;
            var x2 = linePoint2.X;
            var y2 = linePoint2.Y;

            // With a degenerate segment there is no line direction, so this falls back to a plain
            // point distance.
            if (linePoint1.X == linePoint2.X && linePoint1.Y == linePoint2.Y)
                return GetDistance(point, linePoint1) < tolerance;

            var xCutoffMax = Math.Max(x1, x2);
            var xCutoffMin = Math.Min(x1, x2);
            var yCutoffMax = Math.Max(y1, y2);
            var yCutoffMin = Math.Min(y1, y2);

            // The bounding box is widened by the tolerance so that points just past an end, or on
            // an axis-aligned segment, are not rejected.
            xCutoffMin -= tolerance;
            yCutoffMin -= tolerance;
            xCutoffMax += tolerance;
            yCutoffMax += tolerance;

            var pointX = point.X;
            var pointY = point.Y;

            if (!(pointX > xCutoffMin && pointX < xCutoffMax && pointY > yCutoffMin && pointY < yCutoffMax))
                return false;

            // Line in the form ax+by+c=0. Dividing by the segment length turns the value into a
            // signed perpendicular distance.
            var a = (y1 - y2);
            var b = (x2 - x1);
            var c = -(a * x1 + b * y1);

            var distance = (a * pointX + b * pointY + c) / GetDistance(linePoint1, linePoint2);

            return Math.Abs(distance) < tolerance;
        }


        /// <summary>
        /// Squared distance from a point to the segment, with the projection clamped to the segment
        /// ends. A zero-length segment gives dotProduct 0, so it falls into the first branch and
        /// never divides by zero.
        /// </summary>
        private static double GetSquaredDistance(IPoint2D point, IPoint2D segmentPoint1, IPoint2D segmentPoint2)
        {
            Func<IPoint2D, IPoint2D, double
            > DotProduct = (first, second) => first.X * second.X + first.Y*second.Y;
            Func<IPoint2D, IPoint2D, IPoint2D
            > Subtract = (first, second) => new XY(first.X - second.X, first.Y - second.Y);
            var toSegment = Subtract(segmentPoint2, segmentPoint1); // b-a: vector pointing from segment.start to segment.end

            var toPoint = Subtract(point, segmentPoint1);     // p-a: vector pointing from segment.start to point

            var dotProduct = DotProduct(toPoint, toSegment); // (p-a).(b-a): dot product of toPoint vector with the vector pointing towards the end of the segment

            var squaredLength = DotProduct(toSegment, toSegment);  // the length of the vector pointing towards the end of the segment squared
            IPoint2D closestPoint;
            // The projection falls before the start, so the start point is the nearest point.
            if (dotProduct <= 0)
            {
                //	<=0, means the point is on the opposite direction from the segment end, that's the closest case.
                closestPoint = Subtract(point, segmentPoint1);
            }
            else if (squaredLength <= dotProduct)
            {
                //	point projects in the toward direction of the end of the segment, but lengths are the same, so it actually projects beyond the segment.
                closestPoint = Subtract(point, segmentPoint2);
            }
            else
            {
                //	project in the "sensible" way, inside of the segment.
                var scale = dotProduct / squaredLength;
                var intermediate = new XY(segmentPoint1.X + scale * toSegment.X, segmentPoint1.Y + scale * toSegment.Y);
                closestPoint = Subtract(point, intermediate);
            }

            // square the result to keep it similar to Math.Abs() for doubles.
            return DotProduct(closestPoint, closestPoint);
        }

        private static double GetSquaredDistanceExtrapolated(IPoint2D point, IPoint2D linePoint1, IPoint2D linePoint2)
        {
            Func<IPoint2D, IPoint2D, double
            > DotProduct = (first, second) => first.X*second.X + first.Y*second.Y;
            Func<IPoint2D, IPoint2D, IPoint2D
            > Subtract = (first, second) => new XY(first.X - second.X, first.Y - second.Y);

            var toLine = Subtract(linePoint2, linePoint1); // b-a: vector pointing from segment.start to segment.end
            var toPoint = Subtract(point, linePoint1);     // p-a: vector pointing from segment.start to point
            var dotProduct = DotProduct(toPoint, toLine); // (p-a).(b-a): dot product of toPoint vector with the vector pointing towards the end of the segment

            var squaredLength = DotProduct(toLine, toLine);  // the length of the vector pointing towards the end of the segment squared

            // Same as GetSquaredDistance but without clamping. When both line points coincide,
            // squaredLength is 0 and the result is NaN.
            var scale = dotProduct / squaredLength;
            var intermediate = new XY(linePoint1.X + scale * toLine.X, linePoint1.Y + scale * toLine.Y);
            var closestPoint = Subtract(point, intermediate);

            // square the result to keep it similar to Math.Abs() for doubles.
            return DotProduct(closestPoint, closestPoint);
        }

        /// <summary>
        /// Gets the distance between <paramref name="point"/> and the segment
        /// boundered by <paramref name="segmentStart"/> and <paramref name="segmentEnd"/>.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="segmentStart">The first point of the segment</param>
        /// <param name="segmentEnd">The second point of the segment</param>
        /// <returns>The distance between the point and the segment</returns>
        /// <seealso cref="GetDistanceToLine"/>
        public static double GetDistanceToSegment(IPoint2D point, IPoint2D segmentStart, IPoint2D segmentEnd)
        {
            return Math.Sqrt(GetSquaredDistance(point, segmentStart, segmentEnd));
        }

        /// <summary>
        /// Gets the distance between point and the extrapolated line through
        /// linePoint1 and linepoint2
        /// </summary>
        /// <param name="point">The point to get the distancee to</param>
        /// <param name="lineStart">One point on the line</param>
        /// <param name="lineEnd">The other point on the line</param>
        /// <returns>The shortest distance between point and the line</returns>
        /// <seealso cref="GetDistanceToSegment"/>
        public static double GetDistanceToLine(IPoint2D point, IPoint2D lineStart, IPoint2D lineEnd)
        {
            return Math.Sqrt(GetSquaredDistanceExtrapolated(point, lineStart, lineEnd));
        }

        /// <summary>
        /// <b>IsConvex</b> determines whether the given polygon defined by <paramref name="points"/> is convexing or not.
        /// See also:
        /// http://www.softsurfer.com/Archive/algorithm_0201/algorithm_0201.htm#Simple%20Polygons
        /// </summary>
        /// <param name="points">the points defining a polygon</param>
        /// <returns><c>true</c> if the shape is convexing, otherwise <c>false</c>.</returns>
        public static bool IsConvex(IPoint2D[] points)
        {
            return GetNonConvexingPoint(points) == null;
        }

        /// <summary>
        /// Gets the pointing at which the given polygon defined by <paramref name="points"/> is convexing.
        /// See also:
        /// http://www.softsurfer.com/Archive/algorithm_0201/algorithm_0201.htm#Simple%20Polygons
        /// </summary>
        /// <param name="points">the points defining a polygon</param>
        /// <returns>the nonconvexing point, <c>null</c> if the given polygon defined by <paramref name="points"/> isn't convexing.</returns>
        public static IPoint2D GetNonConvexingPoint(IPoint2D[] points)
        {
            //		* 2D assumption *
            var totalArea = GetArea(new List<IPoint2D>(points));
            // A vertex is reported as non-convex if removing it increases the area by more than
            // 0.001. GetArea may append the first point to each copy; totalArea is computed on a
            // separate copy.
            for (var pi = 0; pi < points.Length; pi++)
            {
                var reducedPolygon = new List<IPoint2D>(points);
                // Remove deletes the first element equal to points[pi], so with duplicate
                // references an earlier copy may be removed instead.
                reducedPolygon.Remove(points[pi]);

                var reducedArea = GetArea(reducedPolygon);
                if (reducedArea > totalArea + 0.001)
                {
                    return points[pi];
                }
            }
            return null;
        }

        /// <summary>
        /// Checks whether a point is within a closed polygon.
        /// </summary>
        /// <param name="polygon">List of polygon points</param>
        /// <param name="point">Point to be checked</param>
        /// <returns>Returns whether the specified point is inside / on the polygon or outside of it.</returns>
        /// <remarks>The winding number method is used.</remarks>
        public static PointInPolygon IsPointInPolygon(List<IPoint2D> polygon, IPoint2D point)
        {
            var pointCount = 0.0;
            var comparison = PointInPolygon.OutsidePolygon;

            // Closes the ring by appending the first point to a copy of the caller's list.
            polygon = new List<IPoint2D>(polygon);
            if (polygon.Count > 0)
                polygon.Add(polygon[0]);

            pointCount = polygon.Count;

            if (pointCount > 2)
            {
                var x = polygon[0].X - point.X;
                var y = polygon[0].Y - point.Y;

                var Xt0 = Math.Abs(x);
                var Yt0 = Math.Abs(y);

                // A point that coincides with a vertex counts as being on the edge.
                if (Xt0 < 1.0E-10 && Yt0 < 1.0E-10)
                {    // tolerance for floating point errors
                    return PointInPolygon.OnPolygonEdge;
                }

                var theta0 = Math.Atan2(y, x);
                var delTheta = 0.0;

                for (var i = 1; i < pointCount; i++)
                {
                    x = polygon[i].X - (point.X);
                    y = polygon[i].Y - (point.Y);

                    Xt0 = Math.Abs(x);
                    Yt0 = Math.Abs(y);

                    if (Xt0 < 1.0E-10 && Yt0 < 1.0E-10)
                    {   // tolerance for floating point errors
                        return PointInPolygon.OnPolygonEdge;
                    }

                    var theta1 = Math.Atan2(y, x);
                    var dTheta = theta1 - theta0;

                    // Wraps each angle step into [-pi, pi] so that crossing the atan2 branch cut
                    // does not add a full turn.
                    if (dTheta < -Math.PI)
                        dTheta += 2.0 * Math.PI;
                    if (dTheta > Math.PI)
                        dTheta -= 2.0 * Math.PI;

                    // A step of about ±pi means the point lies on the segment between the two
                    // vertices.
                    if (Math.PI - dTheta < 1.0E-10 || Math.PI + dTheta < 1.0E-10)
                    {   // tolerance for floating point errors
                        return PointInPolygon.OnPolygonEdge;
                    }

                    delTheta += dTheta;
                    theta0 = theta1;
                }

                // The total winding is about ±2pi inside and about 0 outside. The threshold is 2pi
                // minus a tolerance, as the inline comment says.
                if (delTheta > 5.969026041820607 || delTheta < -5.969026041820607)
                {   // 2*pi - tolerance
                    comparison = PointInPolygon.InsidePolygon;
                }
                else
                {
                    comparison = PointInPolygon.OutsidePolygon;
                }
            }

            return comparison;
        }

        /// <summary>
        /// Calculates the point on a line segment closest to a (searched) point.
        /// </summary>
        /// <param name="p">The (searched) point (which is not necessarily on the line).</param>
        /// <param name="a">First curvePoint of the line.</param>
        /// <param name="b">Second curvePoint of the line.</param>
        /// <returns>
        /// The point on line (a,b) closest to the (searched) point p.
        /// </returns>
        public static IPoint2D GetPointOnLineClosestTo(IPoint2D p, IPoint2D a, IPoint2D b)
        {
            var distanceAB = GetDistance(a, b);
            var distanceAP = GetDistance(a, p);
            var distanceBP = GetDistance(b, p);

            // the projection P' onto AB can be written as P' = (AP cos
            // roken)(AB). We can't use a dot product because we don't have
            // vectors, we have points. First find AP cos roken using pythag

            // AP cos roken = (AP^2 + AB^2 - BP^2)/(2 * AB)
            var projectionDistance = ((distanceAP*distanceAP) - (distanceBP*distanceBP) + (distanceAB*distanceAB))/
                                     (2*distanceAB);

            // Clamps the result to the segment ends. When a and b coincide, distanceAB is 0 and
            // the division gives NaN or infinity, so no branch is guaranteed.
            if (projectionDistance <= 0)
            {
                return new XY(a.X, a.Y);
            }
            if (projectionDistance >= distanceAB)
            {
                return new XY(b.X, b.Y);
            }
            return new XY(a.X + (projectionDistance/distanceAB)*(b.X - a.X),
                          a.Y + (projectionDistance/distanceAB)*(b.Y - a.Y));
        }

        /// <summary>
        /// Calculates a <see cref="IPoint2D"/> on a line segment, which is
        /// <paramref name="distance"/> in the direction a-->b.
        /// </summary>
        /// <remarks>
        /// The calculation method used is <see cref="GetPointOnLineClosestTo"/>.
        /// </remarks>
        public static IPoint2D GetPointOnLineAtDistance(IPoint2D a, IPoint2D b, double distance)
        {
            var distancetoAB = GetDistance(a, b);
            // The distance is not clamped: a fraction below 0 or above 1 gives a point outside the
            // segment. When a equals b, this divides by zero.
            var fraction = distance/distancetoAB;

            return new XY(a.X + fraction*(b.X - a.X), a.Y + fraction*(b.Y - a.Y));
        }

        /// <summary>
        /// Calculates and returns the intersection points between a circle and a line.
        /// The intersection points are returned in a list of points. So in the worst case 
        /// nothing is returned, in the best case the size of the list is two.
        /// </summary>
        /// <param name="center">The center of the circle</param>
        /// <param name="radius">The radius of the circle</param>
        /// <param name="point1">The first point of the line</param>
        /// <param name="point2">The seconf point of the line</param>
        /// <returns>A list of points</returns>
        public static List<IPoint2D> GetCircleIntersectionPoints(IPoint2D center, double radius, IPoint2D point1, IPoint2D point2)
        {
            var dx = point2.X - point1.X;
            var dx0 = point1.X - center.X;

            var dy = point2.Y - point1.Y;
            var dy0 = point1.Y - center.Y;

            var intersectionPoints = new List<IPoint2D>();

            // Solves |point1 + t·(dx,dy) − center|² = r² for t. Roots with t in [0,1] (with a 1e-8
            // margin) lie on the segment.
            if (Math.Abs(dx) > 1e-8 || Math.Abs(dy) > 1e-8)
            {
                var a = dx * dx + dy * dy;
                var b = 2 * (dx * dx0 + dy * dy0);
                var c = dx0 * dx0 + dy0 * dy0 - radius * radius;

                var d = b * b - 4 * a * c;

                // A discriminant within 1e-8 of zero is treated as tangent, giving a single point.
                // A clearly negative one gives no points.
                if (d > 1e-8)
                {
                    // Two solutions
                    var t = (-b + Math.Sqrt(d)) / (2.0 * a);
                    if (t >= -1e-8 && t <= 1.0 + 1e-8)
                        intersectionPoints.Add(new XY(point1.X + t * dx, point1.Y + t * dy));

                    t = (-b - Math.Sqrt(d)) / (2.0 * a);
                    if (t >= -1e-8 && t <= 1.0 + 1e-8)
                        intersectionPoints.Add(new XY(point1.X + t * dx, point1.Y + t * dy));
                }
                else if (Math.Abs(d) <= 1e-8)
                {
                    // one solution
                    var t = -b / (2.0 * a);
                    if (t >= -1e-8 && t <= 1.0 + 1e-8)
                        intersectionPoints.Add(new XY(point1.X + t * dx, point1.Y + t * dy));
                }
            }
            else
            {
                // more/less eenvoudig dan:' If a > 0 = ab_2 - 4a*c > 0 = b^2 - 4*c > 0 = 4r^2 - 4*c > 0 = |r| - c > 0

                // One solutions
                if (Math.Abs(Math.Pow(dx0, 2) + Math.Pow(dy0, 2) - Math.Pow(radius, 2)) < 1e-8)
                    intersectionPoints.Add(new XY(point1.X, point1.Y));
            }
            return intersectionPoints;
        }

        #region Method AreEqual

        /// <summary>
        /// Checks whether 2 <see cref="IPoint2D" />-instances are equal, using an acceptable tolerance level
        /// </summary>
        public static bool AreEqual(IPoint2D point1, IPoint2D point2)
        {
            if ((point2 == null) && (point1 == null))
            {
                return true;
            }
            if ((point1 == null) || (point2 == null))
            {
                return false;
            }

            // Fixed tolerance of 0.001 per coordinate.
            return (AreEqual(point1.X, point2.X, 0.001) && AreEqual(point1.Y, point2.Y, 0.001));
        }

        #endregion

        /// <summary>
        /// O(n²). A point is kept only if it does not equal any earlier point in the input, tested
        /// with the 0.001 tolerance.
        /// </summary>
        private static List<IPoint2D> GetDistinctPoints(IList<IPoint2D> points)
        {
            var unique = new List<IPoint2D>();
            for (var i = 0; i < points.Count; i++)
            {
                var isUnique = true;
                for (var j = 0; j < i; j++)
                {
                    if (AreEqual(points[i], points[j]))
                    {
                        isUnique = false;
                        break;
                    }
                }
                if (isUnique)
                {
                    unique.Add(points[i]);
                }
            }
            return unique;
        }

        /// <summary>
        /// Evaluates whether the points in <paramref name="points"/> are clockwise or counterclockwise,
        /// or that all points are on one line.
        /// </summary>
        public static Clockwise IsClockWise(IList<IPoint2D> points)
        {
            var distinctPoints = GetDistinctPoints(points);
            if (distinctPoints.Count < 3)
            {
                return Clockwise.NotEnoughUniquePoints;
            }
            double sum = 0.0;
            double partialSum = 0.0;
            // Shoelace-style sum of (x2−x1)(y2+y1); with y pointing up, a positive sum means
            // clockwise.
            for (var i = 0; i < distinctPoints.Count - 1; i++)
            {
                partialSum = ((distinctPoints[i + 1].X) - (distinctPoints[i].X))
                             *
                             ((distinctPoints[i + 1].Y) + (distinctPoints[i].Y));
                sum += partialSum;
            }
            partialSum = ((distinctPoints[0].X) - (distinctPoints[distinctPoints.Count - 1].X))
                         *
                         ((distinctPoints[0].Y) + (distinctPoints[distinctPoints.Count - 1].Y));

            sum += partialSum;
            var returnValue = Math.Sign(sum);
            if (returnValue == 0)
            {
                return Clockwise.PointsOnLine;
            }
            return returnValue > 0 ? Clockwise.IsClockwise : Clockwise.AntiClockwise;
        }

        /// <summary>
        /// Computes the 2D area of a polygon by making use of Green's plane curve integral.
        /// </summary>
        /// <param name="closedPolygon">List of points defining a closed polygon</param>
        /// <returns>The surface of the polygon</returns>
        public static double GetArea(List<IPoint2D> closedPolygon)
        {
            var count = closedPolygon.Count;
            var area = 0.0;
            // Appends the first point to the caller's list when it is not closed, so the list is
            // mutated. An empty list throws.
            if (!PointSupport.Coincide(closedPolygon[0], closedPolygon[count - 1], CoincideTolerance))
            { // when the last point is not equal to the first point add the first point again to close the polygon
                closedPolygon.Add(closedPolygon[0]);
                count = closedPolygon.Count;
            }
            for (var i = 0; i < count - 1; i++)
            {
                area += PointSupport.CrossProduct(closedPolygon[i], closedPolygon[i + 1]);
            }
            // The absolute value makes the result independent of orientation.
            return Math.Abs(area)/2;
        }

        /// <summary>
        /// Computes the center of a closed polygon by making use of Green's plane curve integral.
        /// </summary>
        /// <param name="closedPolygon">The closed polygon to calculate the center for.</param>
        /// <returns>The center of the polygon</returns>
        public static IPoint2D GetCenter(List<IPoint2D> closedPolygon)
        {
            var count = closedPolygon.Count;
            // After this, count is the number of edges: the original count when the point was
            // appended, or one less when the list was already closed.
            if (!PointSupport.Coincide(closedPolygon[0], closedPolygon[count - 1], CoincideTolerance))
            {
                closedPolygon.Add(closedPolygon[0]);
            }
            else
            {
                count--;
            }
            var area = GetArea(closedPolygon);
            if (area > 0)
            {
                var crossSum = 0.0;
                var sumX = 0.0;
                var sumY = 0.0;
                for (var i = 0; i < count; i++)
                {
                    var c = PointSupport.CrossProduct(closedPolygon[i], closedPolygon[i + 1]);
                    crossSum += c;
                    sumX += (closedPolygon[i].X + closedPolygon[i + 1].X)*c;
                    sumY += (closedPolygon[i].Y + closedPolygon[i + 1].Y)*c;
                }
                // Standard polygon centroid, sum((xi+xi+1)·cross)/(6A), with A the signed area
                // (half the cross sum), so the orientation of the input does not matter.
                return new XY(sumX/(3*crossSum), sumY/(3*crossSum));
            }
            else
            {
                // A zero-area (collinear) polygon falls back to the average of its vertices.
                var sumX = 0.0;
                var sumY = 0.0;
                for (var i = 0; i < count; i++)
                {
                    sumX += (closedPolygon[i].X);
                    sumY += (closedPolygon[i].Y);
                }
                return new XY(sumX/count, sumY/count);
            }
        }

        /// <summary> 
        /// Gets the angle in radians.
        /// </summary> 
        /// <param name="point1">Starting point.</param> 
        /// <param name="point2">The point to calculate the angle for.</param>
        /// <returns>The angle in radians</returns>
        public static double GetAngleRadians(IPoint2D point1, IPoint2D point2)
        {
            var dy = point2.Y - point1.Y;
            var dx = point2.X - point1.X;
            return Math.Atan2(dy, dx);
        }

        /// <summary> 
        /// Returns the angle in degrees. 
        /// </summary> 
        /// <param name="point1">Starting point.</param> 
        /// <param name="point2">The point to calculate the angle for.</param>
        /// <returns>The angle in degrees.</returns>
        public static double GetAngle(IPoint2D point1, IPoint2D point2)
        {
            var dy = point2.Y - point1.Y;
            var dx = point2.X - point1.X;
            return Math.Atan2(dy, dx) * 180 / Math.PI;
        }

        /// <summary>
        /// Returns the minimum distance among a list of points.
        /// </summary>
        /// <param name="pointList">List of points</param>
        /// <returns>The minimum distance between any 2 points in the given list</returns>
        public static double GetMinimumDistanceAmongPoints(List<IPoint2D> pointList)
        {
            if (pointList.Count < 2)
            {
                // Fewer than two points gives 0, not infinity.
                return 0.0;
            }
            var distanceList = new List<double>();
            for (var i = 0; i < pointList.Count; i++)
            {
                for (var j = (i + 1); j < pointList.Count; j++)
                {
                    distanceList.Add(PointSupport.GetDistance(pointList[i], pointList[j]));
                }
            }
            distanceList.Sort();
            return distanceList[0];
        }

        /// <summary>
        /// Rotates a <see cref="IPoint2D"/> around another <see cref="IPoint2D"/> by angle theta (in degree).
        /// </summary>
        /// <param name="rotatePoint">The point to be rotated</param>
        /// <param name="rotateCenter">The point to rotate around</param>
        /// <param name="theta">The angle by which to change (in degree)</param>
        /// <returns>A new (rotated) point</returns>
        public static IPoint2D RotateAroundPoint(IPoint2D rotatePoint, IPoint2D rotateCenter, double theta)
        {
            var temp = new XY();
            temp.X = rotatePoint.X - rotateCenter.X;
            temp.Y = rotatePoint.Y - rotateCenter.Y;
            var rotatedPoint = new XY();
            // theta is converted to radians, which Math.Cos and Math.Sin take.
            var radians = theta*Math.PI/180;
            rotatedPoint.X = Math.Cos(radians)*temp.X - Math.Sin(radians)*temp.Y + rotateCenter.X;
            rotatedPoint.Y = Math.Sin(radians)*temp.X + Math.Cos(radians)*temp.Y + rotateCenter.Y;
            return rotatedPoint;
        }

        /// <summary>
        /// Calculates the crossproduct of two <see cref="IPoint2D"/> (vectors).
        /// </summary>
        /// <param name="point1">First point</param>
        /// <param name="point2">Second point</param>
        /// <returns>The cross product of 'point1' and 'point2' 
        /// (which is a 3d point reduced to a 2d-point)</returns>
        private static double CrossProduct(IPoint2D point1, IPoint2D point2)
        {
            return point1.X * point2.Y - point2.X * point1.Y;
        }

        private static bool AreLinesParallel(IPoint2D point1, IPoint2D point2, double tolerance)
        {
            IPoint2D point3 = new XY(point1.X, point2.X);
            IPoint2D point4 = new XY(point1.Y, point2.Y);

            return Math.Abs(CrossProduct(point3, point4)) < tolerance;
        }

        /// <summary>
        /// Checks if the X and Y coordinate of two <see cref="IPoint2D"/>-instances are equal, using a tolerance
        /// </summary>

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Method is internal")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Method is internal")]
        public static bool AreEqual(IPoint2D p1, IPoint2D p2, int tolerance)
        {
            return (AreEqual(p1.X, p2.X, tolerance) && AreEqual(p1.Y, p2.Y, tolerance));
        }


        /// <summary>
        /// Returns the intersection point of the line segments with the given end points. 
        /// `null` if both lines are parallel, or if the intersection point is outside the line segment.
        /// </summary>
        public static IPoint2D GetIntersectionPoint(IPoint2D start1, IPoint2D end1, IPoint2D start2, IPoint2D end2)
        {
            double x1minx0 = end1.X - start1.X;
            double x3minx2 = end2.X - start2.X;

            double y1miny0 = end1.Y - start1.Y;
            double y3miny2 = end2.Y - start2.Y;

            // Denominator
            //                |i     j     k |
            //                |negY0 posX0 0.0|
            // cross product =|negY2 posX2 0.0| = { (negY0 * posX2 + posX0 * negY2) - (posX0 * negY2 + (negY0 * posX2)}.k
            //                |0     0     1 |
            //                
            double denominator = (x1minx0 * y3miny2) - (y1miny0 * x3minx2);

            // Only exactly parallel lines are rejected. A denominator close to zero still divides
            // and can give a huge fraction.
            if (Math.Abs(denominator) > 0.0)
            {
                //now, see if the intersection is on the line-segments. Use fraction for that.

                double xMinX2 = start1.X - start2.X;
                double yMinY2 = start1.Y - start2.Y;

                double numerator = x3minx2 * yMinY2 - y3miny2 * xMinX2;
                double fractionA = numerator / denominator;
                // Both fractions include the endpoints, so segments that touch at an end do
                // intersect.
                if (fractionA >= 0.0 && fractionA <= 1.0)
                {
                    double numerator2;
                    numerator2 = x1minx0 * yMinY2 - y1miny0 * xMinX2;
                    double fractionB = numerator2 / denominator;
                    if (fractionB >= 0.0 && fractionB <= 1.0)
                    {
                        var xIntersection = start1.X + fractionA * (x1minx0);
                        var yIntersection = start1.Y + fractionA * (y1miny0);

                        return new XY(xIntersection, yIntersection);
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Checks whether x1 is equal to x2, using  a specified tolerance level.
        /// </summary>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="x1">The x1.</param>
        /// <param name="x2">The x2.</param>
        /// <returns>
        /// True, if x1 is equal to x2; False, otherwise.
        /// </returns>
        private static bool AreEqual(double x1, double x2, double tolerance)
        {
            // Two NaN values count as equal, so points with missing coordinates can still compare
            // equal.
            if (double.IsNaN(x1) && double.IsNaN(x2))
            {
                return true;
            }
            return Math.Abs(x1 - x2) < tolerance;
        }
    }
}
