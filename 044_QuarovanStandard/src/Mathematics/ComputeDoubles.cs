/*
 * Comparisons of doubles with an absolute tolerance, 1e-9 by default. Near-equality includes a
 * difference exactly equal to the tolerance.
 */
using System;

namespace Quarovan.Mathematics
{
    /// <summary>
    /// Comparisons of doubles with a tolerance: values closer than the tolerance count as equal.
    /// </summary>
    public static partial class ComputeDoubles
    {
        public const double DefaultTolerance = 1e-9;

        public static bool IsNearEqual(this double value, double other, double tolerance = DefaultTolerance)
        {
            return Math.Abs(value - other) <= tolerance;
        }

        /// <summary>
        /// With tolerance 0.1, 1.0 is less than 1.2 but not less than 1.05, while 1.05 counts as
        /// less than or equal to 1.0; the strict forms need the gap to exceed the tolerance.
        /// </summary>
        public static bool IsLessThan(this double value, double other, double tolerance = DefaultTolerance)
        {
            return value < other - tolerance;
        }

        public static bool IsLessThanOrEqualTo(this double value, double other, double tolerance = DefaultTolerance)
        {
            return value <= other + tolerance;
        }

        public static bool IsGreaterThan(this double value, double other, double tolerance = DefaultTolerance)
        {
            return value > other + tolerance;
        }

        public static bool IsGreaterThanOrEqualTo(this double value, double other, double tolerance = DefaultTolerance)
        {
            return value >= other - tolerance;
        }
    }
}
