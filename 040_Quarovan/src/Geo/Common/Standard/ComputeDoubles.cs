using System;

namespace Quarovan.Geo.Common.Standard
{
    /// <summary>
    /// Comparisons of doubles within a tolerance.
    /// </summary>
    public static class ComputeDoubles
    {
        /// <summary>
        /// Tolerance used when a comparison is given none.
        /// </summary>
        public const double DefaultTolerance = 1e-7;

        public static bool AlmostZero(this double value, double tolerance = DefaultTolerance)
        {
            return Math.Abs(value) <= tolerance;
        }

        public static bool AlmostEquals(this double value, double other, double tolerance = DefaultTolerance)
        {
            return ObjectExtensions.AlmostEquals(value, other, tolerance);
        }

        public static bool IsLessThan(this double value, double other, double tolerance = DefaultTolerance)
        {
            return value < other - tolerance;
        }

        public static bool IsLessThanOrEqualTo(this double value, double other, double tolerance = DefaultTolerance)
        {
            return value <= other + tolerance;
        }

        public static bool IsGreaterThanOrEqualTo(this double value, double other, double tolerance = DefaultTolerance)
        {
            return value >= other - tolerance;
        }
    }

    /// <summary>
    /// Helpers on plain values and objects.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// True when both values differ at most <paramref name="tolerance"/>, or both are NaN.
        /// </summary>
        public static bool AlmostEquals(double value, double other, double tolerance)
        {
            if (double.IsNaN(value) || double.IsNaN(other))
            {
                return double.IsNaN(value) && double.IsNaN(other);
            }
            return Math.Abs(value - other) <= tolerance;
        }
    }

    public static class GeneralMathRoutines
    {
        /// <summary>
        /// The value at <paramref name="fraction"/> (0 gives <paramref name="value1"/>, 1 gives <paramref name="value2"/>).
        /// </summary>
        public static double LinearInterpolate(double value1, double value2, double fraction)
        {
            return value1 + (value2 - value1) * fraction;
        }
    }
}
