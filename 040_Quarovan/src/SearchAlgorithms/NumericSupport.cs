/*
 * Hashing and equality for double arrays that compare values through their invariant-culture text
 * form and treat NaN positions as equal to each other.
 */
using System.Globalization;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SearchAlgorithms
{
    public static class NumericSupport
    {
        public static int GetHashCode(double[] x)
        {
            // Seeds with the length and folds in each element with multiplier 314159; overflow
            // wraps in the default unchecked context.
            var hashCode = x.Length;
            for (int i = 0; i < x.Length; i++)
            {
                var xi = !double.IsNaN(x[i])
                    ? SerializedX(x[i])
                    : double.NaN;

                hashCode = hashCode * 314159 + xi.GetHashCode();
            }

            return hashCode;
        }

        public static double SerializedX(double x)
        {
            // Round-trips the value through its invariant-culture text, so values with the same
            // text become equal.
            return double.Parse(x.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        public static bool XEqual(double[] x, double[] y)
        {
            if (x.Length != y.Length)
            {
                return false;
            }

            for (int i = 0; i < x.Length; i++)
            {
                // Positions where both values are NaN count as matching; all other positions must
                // agree after the text round trip.
                if (!(double.IsNaN(x[i]) && double.IsNaN(y[i])))
                {
                    if (!(SerializedX(x[i]) - SerializedX(y[i])).AlmostZero(double.Epsilon))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
