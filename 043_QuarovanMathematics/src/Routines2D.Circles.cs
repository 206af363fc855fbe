using System;
using System.Collections.Generic;

namespace Quarovan.Mathematics
{
    /// <summary>
    /// Distance, interpolation, point-in-polygon and circle-line intersection, as the stability
    /// kernel uses them.
    /// </summary>
    public static partial class Routines2D
    {
        private const double Epsilon = 1E-9;

        public static double Compute2DDistance(double aX1, double aY1, double aX2, double aY2)
        {
            double dx = aX1 - aX2;
            double dy = aY1 - aY2;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Y at x on the straight line through (x1, y1) and (x2, y2); y1 when x1 equals x2.
        /// </summary>
        public static double LinInpolY(double aX1, double aY1, double aX2, double aY2, double aX)
        {
            if (Math.Abs(aX2 - aX1) < Epsilon)
            {
                return aY1;
            }
            return aY1 + (aY2 - aY1) * (aX - aX1) / (aX2 - aX1);
        }

        /// <summary>
        /// Where the point lies with respect to the closed polygon (the last point joins the
        /// first): on an edge, inside (crossing count odd) or outside.
        /// </summary>
        public static PointInPolygon CheckIfPointIsInPolygon(List<Point2D> polygon, double x, double z)
        {
            int count = polygon.Count;
            bool inside = false;
            for (int i = 0, j = count - 1; i < count; j = i++)
            {
                Point2D a = polygon[j];
                Point2D b = polygon[i];
                double cross = (b.X - a.X) * (z - a.Y) - (b.Y - a.Y) * (x - a.X);
                if (Math.Abs(cross) < Epsilon
                    && x >= Math.Min(a.X, b.X) - Epsilon && x <= Math.Max(a.X, b.X) + Epsilon
                    && z >= Math.Min(a.Y, b.Y) - Epsilon && z <= Math.Max(a.Y, b.Y) + Epsilon)
                {
                    return PointInPolygon.OnPolygonEdge;
                }
                if ((b.Y > z) != (a.Y > z) && x < a.X + (b.X - a.X) * (z - a.Y) / (b.Y - a.Y))
                {
                    inside = !inside;
                }
            }
            return inside ? PointInPolygon.InsidePolygon : PointInPolygon.OutsidePolygon;
        }

        /// <summary>
        /// Intersections of the circle (centre aX, aY; radius aR) with the segment from (aX1, aY1)
        /// to (aX2, aY2); note the order x1, x2, y1, y2. A touching line gives one point.
        /// </summary>
        public static List<Point2D> IntersectCircleline(double aX, double aY, double aR, double aX1, double aX2, double aY1, double aY2)
        {
            var result = new List<Point2D>();
            double dx = aX2 - aX1;
            double dy = aY2 - aY1;
            double fx = aX1 - aX;
            double fy = aY1 - aY;
            double a = dx * dx + dy * dy;
            if (a < Epsilon)
            {
                return result;
            }
            double b = 2.0 * (fx * dx + fy * dy);
            double c = fx * fx + fy * fy - aR * aR;
            double discriminant = b * b - 4.0 * a * c;
            if (discriminant < -Epsilon)
            {
                return result;
            }
            double root = Math.Sqrt(Math.Max(0.0, discriminant));
            double t1 = (-b - root) / (2.0 * a);
            double t2 = (-b + root) / (2.0 * a);
            if (t1 >= -Epsilon && t1 <= 1.0 + Epsilon)
            {
                result.Add(new Point2D(aX1 + t1 * dx, aY1 + t1 * dy));
            }
            if (root > Epsilon && t2 >= -Epsilon && t2 <= 1.0 + Epsilon)
            {
                result.Add(new Point2D(aX1 + t2 * dx, aY1 + t2 * dy));
            }
            return result;
        }
    }
}
