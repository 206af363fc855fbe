using System;

namespace Quarovan.Mathematics
{
    public static partial class ArraySupport
    {
        /// <summary>
        /// The array with rowCount rows: existing rows are kept, new rows get columnCount
        /// default values. A null array counts as empty.
        /// </summary>
        public static T[][] ExtendJaggedArray<T>(T[][] array, int rowCount, int columnCount)
        {
            int oldCount = array == null ? 0 : array.Length;
            Array.Resize(ref array, rowCount);
            for (int i = oldCount; i < rowCount; i++)
            {
                array[i] = new T[columnCount];
            }
            return array;
        }
    }
}
