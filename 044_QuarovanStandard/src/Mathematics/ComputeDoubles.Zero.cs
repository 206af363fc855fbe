using System;

namespace Quarovan.Mathematics
{
    public static partial class ComputeDoubles
    {
        /// <summary>
        /// Whether the value lies within the tolerance of zero.
        /// </summary>
        public static bool IsZero(this double value, double tolerance = DefaultTolerance)
        {
            return Math.Abs(value) < tolerance;
        }

        /// <summary>
        /// Whether the values differ by at least the tolerance.
        /// </summary>
        public static bool IsNotEqual(this double value, double other, double tolerance = DefaultTolerance)
        {
            return !value.IsNearEqual(other, tolerance);
        }
    }
}
