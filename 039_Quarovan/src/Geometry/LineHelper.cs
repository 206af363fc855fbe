using System.Collections.Generic;
using System.Linq;
using Quarovan.Mathematics;

namespace Quarovan.Geometry
{
    /// <summary>
    /// Helper class for calculations on 2d line elements.
    /// </summary>
    public static class LineHelper
    {
        #region Public methods        

        /// <summary>
        /// Gets the strict intersection point of the given lines.
        /// </summary>
        /// <param name="line1">The line1.</param>
        /// <param name="line2">The line2.</param>
        /// <param name="intersectPoint">The intersect point.</param>
        /// <returns>
        /// When there is a single intersection point, <c>true</c> is returned, otherwise <c>false</c>
        /// </returns>
        public static bool GetStrictIntersectionPoint(Line line1, Line line2, ref GeometryPoint intersectPoint)
        {            
            // The Z coordinate is mapped to the Y of Point2D, and it is mapped back below.
            var p1 = new Point2D(line1.BeginPoint.X, line1.BeginPoint.Z);
            var p2 = new Point2D(line1.EndPoint.X, line1.EndPoint.Z);
            var p3 = new Point2D(line2.BeginPoint.X, line2.BeginPoint.Z);
            var p4 = new Point2D(line2.EndPoint.X, line2.EndPoint.Z);

            var intersectionPoint = new Point2D();
            var intersectResult = Routines2D.DetermineIf2DLinesIntersectStrickly(p1, p2, p3, p4, ref intersectionPoint);

            // The caller's point is updated whenever a point comes back, even when the result is
            // not a single point. The caller must pass a non-null point.
            if (intersectionPoint != null)
            {
                intersectPoint.X = intersectionPoint.X;
                intersectPoint.Z = intersectionPoint.Y;
            }
            return intersectResult == LineIntersection.SinglePoint;
        }

        /// <summary>
        /// Gets the line intersection point with extrapolation.
        /// </summary>
        /// <param name="p1">line 1 - begin point.</param>
        /// <param name="p2">line 1 - end point.</param>
        /// <param name="p3">line 2 - begin point.</param>
        /// <param name="p4">line 2 - end point.</param>
        /// <returns>The intersection point, or null if the points do not intersect.</returns>
        public static GeometryPoint GetIntersectionPointWithExtrapolation(GeometryPoint p1, GeometryPoint p2, GeometryPoint p3, GeometryPoint p4)
        {
            return IntersectionPointWithExtrapolation(p1, p2, p3, p4);
        }

        /// <summary>
        /// Gets the slope of the line by calculating dz/dx.
        /// </summary>
        /// <returns>Slope of the line.</returns>
        public static double GetSlope(GeometryPoint point1, GeometryPoint point2)
        {
            // Vertical or coincident X gives 0 instead of an infinite slope. For example, (0,0) to
            // (2,1) gives 0.5.
            return (!(System.Math.Abs(point1.X - point2.X) > 0.0)) ? 0.0 : ((point1.Z - point2.Z) / (point1.X - point2.X));
        }

        /// <summary>
        /// Gets the intersection point with extrapolation.
        /// </summary>
        /// <param name="thisLine">this line.</param>
        /// <param name="otherLine">the other line.</param>
        /// <returns>The intersection point of both lines</returns>
        public static GeometryPoint IntersectionPointWithExtrapolation(this Line thisLine, Line otherLine)
        {
            return IntersectionPointWithExtrapolation(thisLine.BeginPoint, thisLine.EndPoint, otherLine.BeginPoint, otherLine.EndPoint);
        }

        /// <summary>
        /// Intersects_s the circle_line_ in interval.
        /// </summary>
        /// <param name="Xm">The xm.</param>
        /// <param name="Ym">The ym.</param>
        /// <param name="R">The R.</param>
        /// <param name="line">The line.</param>
        /// <param name="AStartX">The a start X.</param>
        /// <param name="AEndX">The a end X.</param>
        /// <returns>
        /// Whether circle intersects a line in a specific interval.
        /// </returns>
        public static bool Intersect_Circle_line_InInterval(double Xm, double Ym, double R,
                                                            Line line, double AStartX, double AEndX)
        {
            var circleIntersectLinePoints = Intersect_Circle_line(Xm, Ym, R, line);
            for (var index = 0; index < circleIntersectLinePoints.Count; index++)
            {
                // Interval ends can be given in either order.
                if (circleIntersectLinePoints[index].X >= System.Math.Min(AEndX, AStartX) &&
                    circleIntersectLinePoints[index].X <= System.Math.Max(AEndX, AStartX))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Intersects_s the circle_line.
        /// </summary>
        /// <param name="Xm">The xm.</param>
        /// <param name="Ym">The ym.</param>
        /// <param name="R">The R.</param>
        /// <param name="line">The line.</param>
        /// <returns>list of intersection points with circle.</returns>
        public static List<GeometryPoint> Intersect_Circle_line(double Xm, double Ym, double R, Line line)
        {
            // Routine results have Y in the vertical; this maps it to Z, with Y = 0.
            return Routines2D.IntersectCircleline(Xm, Ym, R,
                                                  line.BeginPoint.X, line.EndPoint.X,
                                                  line.BeginPoint.Z, line.EndPoint.Z)
                             .Select(p => new GeometryPoint(p.X, 0, p.Y)).ToList();
        }

        /// <summary>
        /// Circles the intersects_s line.
        /// </summary>
        /// <param name="Xm">The xm.</param>
        /// <param name="Ym">The ym.</param>
        /// <param name="R">The R.</param>
        /// <param name="line">The line.</param>
        /// <returns>Whether the circle intersects the line.</returns>
        public static bool CircleIntersectsLine(double Xm, double Ym, double R, Line line)
        {
            var circleIntersectLinePoints = Intersect_Circle_line(Xm, Ym, R, line);
            return circleIntersectLinePoints.Count > 0;
        }

        /// <summary>
        /// Surfaces the intersection points with circle.
        /// </summary>
        /// <param name="xMid">The x mid.</param>
        /// <param name="zMid">The z mid.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="pointss">The points.</param>
        public static List<GeometryPoint> ExtendedSurfaceIntersectionPointsWithCircle(double xMid, double zMid, double radius,
                                                                                       IList<GeometryPoint> pointss)
        {
            // Points with NaN X are dropped before the ends are extended.
            var points = pointss.Where(p => !double.IsNaN(p.X)).ToList();
            if (points.Count >= 2)
            {
                var xLeft = xMid - radius;
                var xRight = xMid + radius;

                // vertical extension to left side
                if (xLeft < points[0].X)
                {
                    // Adds a horizontal extension at the first point's Z out to the circle's left
                    // edge. For example, a centre at x=10 with r=4 extends to x=6 when the first
                    // point has X > 6. This assumes the points are sorted by X.
                    points.Insert(0, new GeometryPoint(xLeft, 0, points[0].Z));
                }

                // vertical extension to right side
                if (xRight > points[points.Count - 1].X)
                {
                    // Same as on the left, extending to xMid+radius at the last point's Z.
                    points.Insert(points.Count, new GeometryPoint(xRight, 0, points[points.Count - 1].Z));
                }
            }

            return IntersectionPointsWithCircle(xMid, zMid, radius, points);
        }

        /// <summary>
		/// Surfaces the intersection points with circle.
		/// </summary>
		/// <param name="xMid">The x mid.</param>
		/// <param name="zMid">The z mid.</param>
		/// <param name="radius">The radius.</param>
		/// <param name="points">The points.</param>
		public static List<GeometryPoint> IntersectionPointsWithCircle(double xMid, double zMid, double radius,
                                                                        IList<GeometryPoint> points)
        {
            var list = new List<GeometryPoint>();
            if (points.Count >= 2)
            {
                // find intersecting line segments
                for (int j = 0; j < points.Count - 1; j++)
                {
                    var start = points[j];
                    var end = points[j + 1];

                    // Segments whose bounding box misses the circle's box are skipped before the
                    // exact test.
                    if (System.Math.Max(start.X, end.X) < xMid - radius ||
                        System.Math.Min(start.X, end.X) > xMid + radius ||
                        System.Math.Max(start.Z, end.Z) < zMid - radius ||
                        System.Math.Min(start.Z, end.Z) > zMid + radius)
                        continue;

                    var line = new Line { BeginPoint = start, EndPoint = end };
                    list.AddRange(Intersect_Circle_line(xMid, zMid, radius, line));
                }
            }

            // return all intersection points found
            return list;
        }

        /// <summary>
        /// Gets the intersection point with linear extrapolation.
        /// </summary>
        /// <param name="p1">line 1 - begin point.</param>
        /// <param name="p2">line 1 - end point.</param>
        /// <param name="p3">line 2 - begin point.</param>
        /// <param name="p4">line 2 - end point.</param>
        /// <returns>The intersection point, or null if the points do not intersect.</returns>
        private static GeometryPoint IntersectionPointWithExtrapolation(GeometryPoint p1, GeometryPoint p2, GeometryPoint p3, GeometryPoint p4)
        {
            GeometryPoint intersectPoint = null;

            var start1 = new Point2D(p1.X, p1.Z);
            var end1 = new Point2D(p2.X, p2.Z);
            var start2 = new Point2D(p3.X, p3.Z);
            var end2 = new Point2D(p4.X, p4.Z);

            var intersectionPoint = new Point2D();
            Routines2D.DetermineIf2DLinesIntersectWithExtrapolation(start1, end1,
                                                                          start2, end2, ref intersectionPoint);


            // Parallel lines can give no point; in that case null is returned.
            if (intersectionPoint != null)
            {
                intersectPoint = new GeometryPoint
                {
                    X = intersectionPoint.X,
                    Z = intersectionPoint.Y
                };
            }
            return intersectPoint;
        }
        #endregion
    }
}
