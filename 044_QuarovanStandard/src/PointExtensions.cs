using System;

namespace Quarovan.Standard
{
    /// <summary>
    /// Comparisons of points.
    /// </summary>
    public static class PointExtensions
    {
        /// <summary>
        /// True when both coordinates differ by at most tolerance.
        /// </summary>
        public static bool AreEqual(this IPoint2D point, IPoint2D other, double tolerance)
        {
            return Math.Abs(point.X - other.X) <= tolerance && Math.Abs(point.Y - other.Y) <= tolerance;
        }
    }
}
