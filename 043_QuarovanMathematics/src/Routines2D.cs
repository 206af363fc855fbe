using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Mathematics
{
    /// <summary>
    /// Routines on lines in a plane; coordinates are the X and Y of <see cref="Point2D"/> (X and
    /// Z of a cross-section).
    /// </summary>
    public static partial class Routines2D
    {
        private const double Epsilon = 1e-9;

        public static double Compute2DDistance(double x1, double y1, double x2, double y2)
        {
            return Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        }

        /// <summary>
        /// Whether the points lie within tolerance of each other along both axes.
        /// </summary>
        public static bool DetermineIfPointsCoincide(Point2D point1, Point2D point2, double tolerance)
        {
            return Math.Abs(point1.X - point2.X) <= tolerance && Math.Abs(point1.Y - point2.Y) <= tolerance;
        }

        /// <summary>
        /// Whether point lies within tolerance of the segment lineStart to lineEnd.
        /// </summary>
        public static bool DoesPointExistInLine(Point2D lineStart, Point2D lineEnd, Point2D point, double tolerance)
        {
            GetPointOnLineClosestTo(point.X, point.Y, lineStart.X, lineStart.Y, lineEnd.X, lineEnd.Y, out var x, out var y);
            return Compute2DDistance(point.X, point.Y, x, y) <= tolerance;
        }

        /// <summary>
        /// The point of the segment (x1,y1)-(x2,y2) closest to (x,y).
        /// </summary>
        public static void GetPointOnLineClosestTo(double x, double y, double x1, double y1, double x2, double y2,
                                                   out double closestX, out double closestY)
        {
            var dx = x2 - x1;
            var dy = y2 - y1;
            var lengthSquared = dx * dx + dy * dy;
            var t = lengthSquared < Epsilon * Epsilon ? 0 : ((x - x1) * dx + (y - y1) * dy) / lengthSquared;
            t = Math.Max(0, Math.Min(1, t));
            closestX = x1 + t * dx;
            closestY = y1 + t * dy;
        }

        /// <summary>
        /// Distance from (x,y) to the infinite line through (x1,y1) and (x2,y2).
        /// </summary>
        public static double CalculateDistanceToLine(double x, double y, double x1, double y1, double x2, double y2)
        {
            var length = Compute2DDistance(x1, y1, x2, y2);
            if (length < Epsilon)
            {
                return Compute2DDistance(x, y, x1, y1);
            }
            return Math.Abs((x2 - x1) * (y1 - y) - (x1 - x) * (y2 - y1)) / length;
        }

        /// <summary>
        /// Squared distance from point to the segment lineStart to lineEnd.
        /// </summary>
        public static double CalculateSquaredDistance(Point2D point, Point2D lineStart, Point2D lineEnd)
        {
            GetPointOnLineClosestTo(point.X, point.Y, lineStart.X, lineStart.Y, lineEnd.X, lineEnd.Y, out var x, out var y);
            return (point.X - x) * (point.X - x) + (point.Y - y) * (point.Y - y);
        }

        /// <summary>
        /// Squared distance between the segments a1-a2 and b1-b2: zero when they cross, else the
        /// least squared distance from an end point of one to the other.
        /// </summary>
        public static double CalculateSquaredDistance(Point2D a1, Point2D a2, Point2D b1, Point2D b2)
        {
            if (DetermineIf2DLinesIntersectStrickly(a1, a2, b1, b2, out _, Epsilon) == LineIntersection.Intersects)
            {
                return 0;
            }
            return new[]
            {
                CalculateSquaredDistance(a1, b1, b2), CalculateSquaredDistance(a2, b1, b2),
                CalculateSquaredDistance(b1, a1, a2), CalculateSquaredDistance(b2, a1, a2)
            }.Min();
        }

        /// <summary>
        /// Angle in degrees of the direction from (x1,y1) to (x2,y2), anticlockwise from the X axis.
        /// </summary>
        public static double GetAngle(double x1, double y1, double x2, double y2)
        {
            return Math.Atan2(y2 - y1, x2 - x1) * 180.0 / Math.PI;
        }

        /// <summary>
        /// Intersection of the lines through p1-p2 and p3-p4, extended as far as needed: Intersects
        /// with the point, or Parallel (Collinear when on one line) without.
        /// </summary>
        public static LineIntersection DetermineIf2DLinesIntersectWithExtrapolation(Point2D p1, Point2D p2, Point2D p3, Point2D p4,
                                                                                   ref Point2D intersectionPoint)
        {
            double rx = p2.X - p1.X, ry = p2.Y - p1.Y, sx = p4.X - p3.X, sy = p4.Y - p3.Y;
            var denominator = rx * sy - ry * sx;
            var scale = Math.Sqrt((rx * rx + ry * ry) * (sx * sx + sy * sy));
            if (Math.Abs(denominator) <= Epsilon * Math.Max(1.0, scale))
            {
                return CalculateDistanceToLine(p3.X, p3.Y, p1.X, p1.Y, p2.X, p2.Y) <= Epsilon
                    ? LineIntersection.Collinear
                    : LineIntersection.Parallel;
            }
            var t = ((p3.X - p1.X) * sy - (p3.Y - p1.Y) * sx) / denominator;
            intersectionPoint = new Point2D(p1.X + t * rx, p1.Y + t * ry);
            return LineIntersection.Intersects;
        }

        /// <summary>
        /// Intersection of the segments p1-p2 and p3-p4: Intersects when they meet (within tolerance,
        /// end points included), with the point; Parallel or Collinear when their lines do not cross
        /// (collinear segments touching end to end meet in that end point); otherwise NoIntersection.
        /// </summary>
        public static LineIntersection DetermineIf2DLinesIntersectStrickly(Point2D p1, Point2D p2, Point2D p3, Point2D p4,
                                                                          out Point2D intersectionPoint, double tolerance)
        {
            intersectionPoint = null;
            var point = new Point2D();
            var result = DetermineIf2DLinesIntersectWithExtrapolation(p1, p2, p3, p4, ref point);
            if (result == LineIntersection.Intersects)
            {
                if (DoesPointExistInLine(p1, p2, point, tolerance) && DoesPointExistInLine(p3, p4, point, tolerance))
                {
                    intersectionPoint = point;
                    return LineIntersection.Intersects;
                }
                return LineIntersection.NoIntersection;
            }
            if (result == LineIntersection.Collinear)
            {
                // Segments that only share an end point meet there.
                var overlap = Math.Min(Math.Max(Project(p1, p2, p1), Project(p1, p2, p2)), Math.Max(Project(p1, p2, p3), Project(p1, p2, p4))) -
                              Math.Max(Math.Min(Project(p1, p2, p1), Project(p1, p2, p2)), Math.Min(Project(p1, p2, p3), Project(p1, p2, p4)));
                if (Math.Abs(overlap) <= tolerance)
                {
                    foreach (var end in new[] { p1, p2 })
                    {
                        if (DetermineIfPointsCoincide(end, p3, tolerance) || DetermineIfPointsCoincide(end, p4, tolerance))
                        {
                            intersectionPoint = new Point2D(end.X, end.Y);
                            return LineIntersection.Intersects;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// As above with a tolerance of 0.001; intersectionPoint is left as it was when no point is
        /// found. Example: (0,0)-(2,2) and (0,2)-(2,0) meet at (1,1).
        /// </summary>
        public static LineIntersection DetermineIf2DLinesIntersectStrickly(Point2D p1, Point2D p2, Point2D p3, Point2D p4,
                                                                          ref Point2D intersectionPoint)
        {
            var result = DetermineIf2DLinesIntersectStrickly(p1, p2, p3, p4, out var point, GeometryTolerance);
            if (point != null)
            {
                intersectionPoint = point;
            }
            return result;
        }

        /// <summary>
        /// Inside, on the edge (within 1e-6) or outside the polygon (closed by its first point).
        /// </summary>
        public static PointInPolygon CheckIfPointIsInPolygon(IList<Point2D> polygon, double x, double y)
        {
            var count = polygon.Count;
            if (count < 3)
            {
                return PointInPolygon.OutsidePolygon;
            }
            var point = new Point2D(x, y);
            var inside = false;
            for (int i = 0, j = count - 1; i < count; j = i++)
            {
                var pi = polygon[i];
                var pj = polygon[j];
                if (DoesPointExistInLine(pj, pi, point, 1e-6))
                {
                    return PointInPolygon.OnPolygonEdge;
                }
                if ((pi.Y > y) != (pj.Y > y) && x < (pj.X - pi.X) * (y - pi.Y) / (pj.Y - pi.Y) + pi.X)
                {
                    inside = !inside;
                }
            }
            return inside ? PointInPolygon.InsidePolygon : PointInPolygon.OutsidePolygon;
        }

        /// <summary>
        /// Signed area by the shoelace formula: positive when the points run anticlockwise.
        /// </summary>
        public static double Determine2DPolygonArea(IList<Point2D> polygon)
        {
            var sum = 0.0;
            for (var i = 0; i < polygon.Count; i++)
            {
                var next = polygon[(i + 1) % polygon.Count];
                sum += polygon[i].X * next.Y - next.X * polygon[i].Y;
            }
            return sum / 2;
        }

        /// <summary>
        /// Orientation of the polygon (Y up): fewer than three distinct points give NotEnoughUniquePoints,
        /// no area gives PointsOnLine.
        /// </summary>
        public static Standard.Clockwise IsClockWise(IEnumerable<Point2D> polygon)
        {
            var distinct = new List<Point2D>();
            foreach (var point in polygon)
            {
                if (!distinct.Any(p => DetermineIfPointsCoincide(p, point, Epsilon)))
                {
                    distinct.Add(point);
                }
            }
            if (distinct.Count < 3)
            {
                return Standard.Clockwise.NotEnoughUniquePoints;
            }
            var area = Determine2DPolygonArea(polygon.ToList());
            if (Math.Abs(area) < Epsilon)
            {
                return Standard.Clockwise.PointsOnLine;
            }
            return area < 0 ? Standard.Clockwise.IsClockwise : Standard.Clockwise.AntiClockwise;
        }

        private const double GeometryTolerance = 1e-3;

        private static double Project(Point2D lineStart, Point2D lineEnd, Point2D point)
        {
            var dx = lineEnd.X - lineStart.X;
            var dy = lineEnd.Y - lineStart.Y;
            var length = Math.Sqrt(dx * dx + dy * dy);
            return length < Epsilon ? 0 : ((point.X - lineStart.X) * dx + (point.Y - lineStart.Y) * dy) / length;
        }
    }
}
