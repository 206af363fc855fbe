using System;

namespace Quarovan.Mathematics
{
    /// <summary>
    /// Routines on lines in a plane; coordinates are the X and Y of <see cref="Point2D"/> (X and
    /// Z of a cross-section).
    /// </summary>
    public static partial class Routines2D
    {
        /// <summary>
        /// Intersection of the segments point1-point2 and point3-point4, ends included. True with
        /// the crossing in intersectionPoint when they meet; false, leaving it as it was, when
        /// they do not or are parallel. Example: (0,0)-(2,2) and (0,2)-(2,0) meet at (1,1).
        /// </summary>
        public static bool DetermineIf2DLinesIntersectStrickly(Point2D point1, Point2D point2, Point2D point3, Point2D point4,
                                                               ref Point2D intersectionPoint)
        {
            double dx = point2.X - point1.X, dy = point2.Y - point1.Y;
            double ex = point4.X - point3.X, ey = point4.Y - point3.Y;
            double denominator = dx * ey - dy * ex;
            if (Math.Abs(denominator) < Point2D.Epsilon)
            {
                return false;
            }

            // Fractions along the first (t) and second (u) segment.
            double t = ((point3.X - point1.X) * ey - (point3.Y - point1.Y) * ex) / denominator;
            double u = ((point3.X - point1.X) * dy - (point3.Y - point1.Y) * dx) / denominator;
            if (t < -Point2D.Epsilon || t > 1 + Point2D.Epsilon || u < -Point2D.Epsilon || u > 1 + Point2D.Epsilon)
            {
                return false;
            }

            intersectionPoint = new Point2D(point1.X + t * dx, point1.Y + t * dy);
            return true;
        }

        /// <summary>
        /// Whether two values differ by no more than the tolerance.
        /// </summary>
        public static bool AreEqual(double x1, double x2, double tolerance)
        {
            return Math.Abs(x1 - x2) <= tolerance;
        }
    }
}
