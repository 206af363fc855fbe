using System;
using System.Collections.Generic;

namespace Quarovan.Mathematics
{
    /// <summary>
    /// Interpolation and circle-segment intersection, as the stability
    /// kernel uses them.
    /// </summary>
    public static partial class Routines2D
    {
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
