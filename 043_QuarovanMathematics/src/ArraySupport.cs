namespace Quarovan.Mathematics
{
    /// <summary>
    /// Helpers for arrays of numbers.
    /// </summary>
    public static partial class ArraySupport
    {
        /// <summary>
        /// A jagged array of rowCount rows of columnCount zeros.
        /// </summary>
        public static double[][] CreateJaggedArray(int rowCount, int columnCount)
        {
            var array = new double[rowCount][];
            for (int i = 0; i < rowCount; i++)
            {
                array[i] = new double[columnCount];
            }
            return array;
        }
    }
}
