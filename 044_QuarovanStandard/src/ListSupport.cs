using System.Collections.Generic;

namespace Quarovan.Standard
{
    /// <summary>
    /// Comparing lists and packing x and y values into one array.
    /// </summary>
    public static class ListSupport
    {
        /// <summary>
        /// True when both lists hold equal items in the same order.
        /// </summary>
        public static bool AreEqual<T>(IList<T> list, IList<T> otherList)
        {
            if (ReferenceEquals(list, otherList))
            {
                return true;
            }
            if (list == null || otherList == null || list.Count != otherList.Count)
            {
                return false;
            }
            var comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < list.Count; i++)
            {
                if (!comparer.Equals(list[i], otherList[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// x0 y0 x1 y1 ...; the shorter array limits the pairs.
        /// </summary>
        public static double[] ZipValues(double[] xValues, double[] yValues)
        {
            int count = System.Math.Min(xValues.Length, yValues.Length);
            var values = new double[2 * count];
            for (int i = 0; i < count; i++)
            {
                values[2 * i] = xValues[i];
                values[2 * i + 1] = yValues[i];
            }
            return values;
        }

        /// <summary>
        /// Splits x0 y0 x1 y1 ... into x and y values; a last value without partner is dropped.
        /// </summary>
        public static void UnzipValues(double[] values, out double[] xValues, out double[] yValues)
        {
            int count = values.Length / 2;
            xValues = new double[count];
            yValues = new double[count];
            for (int i = 0; i < count; i++)
            {
                xValues[i] = values[2 * i];
                yValues[i] = values[2 * i + 1];
            }
        }
    }
}
