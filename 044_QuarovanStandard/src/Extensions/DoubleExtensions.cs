using System;

namespace Quarovan.Standard.Extensions
{
    /// <summary>
    /// Comparisons of doubles.
    /// </summary>
    public static class DoubleExtensions
    {
        /// <summary>
        /// True when the values differ by at most tolerance, or are both NaN.
        /// </summary>
        public static bool AlmostEquals(this double value, double other, double tolerance = 1e-9)
        {
            if (double.IsNaN(value) || double.IsNaN(other))
            {
                return double.IsNaN(value) && double.IsNaN(other);
            }
            return value.Equals(other) || Math.Abs(value - other) <= tolerance;
        }
    }
}
