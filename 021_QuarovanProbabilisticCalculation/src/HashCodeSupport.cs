/*
 * Compares and hashes double arrays after passing each value through an invariant-culture string
 * round trip, so arrays that XEqual treats as equal also get the same hash code.
 */
using System.Globalization;

namespace Quarovan.Probabilistic.Calculation
{
    public static class HashCodeSupport
    {
        public static int GetHashCode(double[] x)
        {
            int hashCode = x.Length;
            foreach (var value in x)
            {
                var roundedValue = SerializedX(value);
                // The hash starts from the array length and folds in each rounded value with the
                // multiplier 314159, so element order changes the result.
                hashCode = hashCode * 314159 + roundedValue.GetHashCode();
            }

            return hashCode;
        }

        public static double SerializedX(double x)
        {
            return double.Parse(x.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        public static bool XEqual(double[] x, double[] y)
        {
            // first check arguments to see whether they are different
            if (x.Length != y.Length)
            {
                return false;
            }

            for (var i = 0; i < x.Length; i++)
            {
                // NaN never equals itself, so arrays with a NaN element are never XEqual.
                if (SerializedX(x[i]) != SerializedX(y[i]))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
