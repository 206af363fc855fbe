using System.Collections.Generic;
using System.Linq;
using static System.Math;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Helper for working with lines
    /// </summary>
    public static class LineHelper
    {
        /// <summary>
        /// Extended surface intersection points with circle.
        /// </summary>
        /// <param name="xMid">The x Middle.</param>
        /// <param name="zMid">The z Middle.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="pointss">The points.</param>
        /// <returns>The points</returns>
        public static List<Point2D> ExtendedSurfaceIntersectionPointsWithCircle(double xMid, double zMid, double radius,
            IList<Point2D> pointss)
        {
            // Points with NaN X are dropped; a NaN Z is kept.
            List<Point2D> points = pointss.Where(p => !double.IsNaN(p.X)).ToList();
            if (points.Count >= 2)
            {
                double myMinX = xMid - radius;
                double myMaxX = xMid + radius;
                // The surface is extended horizontally at its end levels to the circle's full
                // width, so a circle reaching past the ends still finds crossings. E.g. centre X
                // 10, radius 5, first X 7 adds a point at X 5.
                if (myMinX < points[0].X)
                {
                    points.Insert(0, new Point2D { X = myMinX, Z = points[0].Z });
                }
                if (myMaxX > points[points.Count - 1].X)
                {
                    points.Insert(points.Count, new Point2D { X = myMaxX, Z = points[points.Count - 1].Z });
                }
            }
            return IntersectionPointsWithCircle(xMid, zMid, radius, points);
        }

        /// <summary>
        /// Intersection points with circle.
        /// </summary>
        /// <param name="xMid">The x Middle.</param>
        /// <param name="zMid">The z Middle.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="points">The points.</param>
        /// <returns>The points</returns>
        public static List<Point2D> IntersectionPointsWithCircle(double xMid, double zMid, double radius, IList<Point2D> points)
        {
            List<Point2D> intersectionPoints = new List<Point2D>();
            if (points.Count >= 2)
            {
                for (int i = 0; i < points.Count - 1; i++)
                {
                    Point2D p1 = points[i];
                    Point2D p2 = points[i + 1];
                    // Segments whose bounding box misses the circle's bounding square are skipped
                    // before the exact test.
                    if (!(Max(p1.X, p2.X) < xMid - radius || Min(p1.X, p2.X) > xMid + radius ||
                        Max(p1.Z, p2.Z) < zMid - radius || Min(p1.Z, p2.Z) > zMid + radius))
                    {
                        Line line = new Line
                        {
                            BeginPoint = p1,
                            EndPoint = p2,
                        };
                        intersectionPoints.AddRange(Intersect_Circle_line(xMid, zMid, radius, line));
                    }
                }
            }
            return intersectionPoints;
        }

        /// <summary>
        /// Intersects the circle line.
        /// </summary>
        /// <param name="xm">The xm.</param>
        /// <param name="zm">The zm.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="line">The line.</param>
        /// <param name="minX">The minimum x.</param>
        /// <param name="maxX">The maximum x.</param>
        /// <returns></returns>
        public static bool IntersectCircleLine(double xm, double zm, double radius, Line line, double minX, double maxX)
        {
            var intersectionPoints = Intersect_Circle_line(xm, zm, radius, line);

            for (int i = 0; i < intersectionPoints.Count; i++)
            {
                // minX and maxX may be given in either order.
                if(intersectionPoints[i].X >= Min(maxX, minX) && intersectionPoints[i].X <= Max(maxX, minX))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Intersects the circle line.
        /// </summary>
        /// <param name="xMid">The x Middle.</param>
        /// <param name="yMid">The y Middle.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="line">The line.</param>
        /// <returns></returns>
        private static List<Point2D> Intersect_Circle_line(double xMid, double yMid, double radius, Line line)
        {
            return Routines2D.IntersectCircleline(xMid, yMid, radius, line.BeginPoint.X, line.EndPoint.X,
                line.BeginPoint.Z, line.EndPoint.Z);
        }
    }
}
