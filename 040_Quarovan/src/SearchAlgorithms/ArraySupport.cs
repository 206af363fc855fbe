namespace Quarovan.SearchAlgorithms
{
    /// <summary>
    /// Support class for working with arrays.
    /// </summary>
    public static class ArraySupport
    {
        /// <summary>
        /// Create a jagged array.
        /// </summary>
        /// <param name="size1">The number of rows.</param>
        /// <param name="size2">The number of columns.</param>
        /// <returns></returns>
        public static double[][] CreateJaggedArray(int size1, int size2)
        {
            // Every row is allocated with size2 zeros, so no row is null.
            double[][] jagged = new double[size1][];
            for (int i = 0; i < size1; i++)
            {
                jagged[i] = new double[size2];
            }
            return jagged;
        }
    }
}
