using System.Globalization;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SearchAlgorithms
{
    /// <summary>
    /// Provides support methods for numeric functions.
    /// </summary>
    public static class NumericSupport
    {
        /// <summary>
        /// Provide a serialized hash code of the double array. In this way differences beyond serialization precision
        /// will not lead to different hash codes.
        /// </summary>
        public static int GetHashCode(double[] x)
        {
            // Seeding with the length helps arrays of different sizes hash differently.
            int result = x.Length;

            foreach (var t in x)
            {
                // NaN is hashed directly, matching XEqual, which treats paired NaNs as equal.
                var serializedDouble = !double.IsNaN(t) ? SerializedX(t) : double.NaN;
                result = (result * 314159) + serializedDouble.GetHashCode();
            }

            return result;
        }

        /// <summary>
        /// Round-trips the value through invariant-culture text. Equality and hashing therefore
        /// only see the precision that survives this text form.
        /// </summary>
        public static double SerializedX(double x)
        {
            return double.Parse(x.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Arrays of equal length are equal when each position is NaN in both, or the values agree
        /// after serialization.
        /// </summary>
        public static bool XEqual(double[] x, double[] y)
        {
            if (x.Length != y.Length)
            {
                return false;
            }

            for (int i = 0; i < x.Length; i++)
            {
                if (double.IsNaN(x[i]) && double.IsNaN(y[i])) continue;
                if (!(SerializedX(x[i]) - SerializedX(y[i])).AlmostZero(double.Epsilon)) return false;
            }

            return true;
        }
    }
}
