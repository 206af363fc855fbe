using System;

namespace Quarovan.Standard.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Whether a number (of any numeric type) equals the other within the tolerance; anything
        /// that is no number is never almost equal.
        /// </summary>
        public static bool AlmostEquals(this object value, double other, double tolerance = 1e-9)
        {
            return value is IConvertible && !(value is string) && Convert.ToDouble(value).AlmostEquals(other, tolerance);
        }

        /// <summary>
        /// The value converted to T, culture invariant (a text "1.5" gives the double 1.5).
        /// </summary>
        public static T ToType<T>(this object value)
        {
            return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
