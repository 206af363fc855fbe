namespace Quarovan.Probabilistic.Calculation.Proxies
{
    /// <summary>
    /// This class defines a filter to filter away one or more cases within the full factorial design.
    /// </summary>
    internal class Filter
    {
        public Filter(int size, bool defaultValue, params int[] oppositeValues)
        {
            Values = new bool[size];

            for (var i = 0; i < size; i++)
            {
                Values[i] = defaultValue;
            }

            for (var i = 0; i < oppositeValues.Length; i++)
            {
                // Indices outside 0..size-1, such as -1, are ignored silently.
                if (oppositeValues[i] >= 0 && oppositeValues[i] < size)
                {
                    Values[oppositeValues[i]] = !defaultValue;
                } 
            }
        }

        /// <summary>
        /// Gets the size of the Values array
        /// </summary>
        public int Size
        {
            get { return Values.Length; }
        }

        /// <summary>
        /// Gets/sets the flags that are going to be used to filter
        /// </summary>
        public bool[] Values { get; private set; }

        /// <summary>
        /// Appends another filter to the filter. The sizes of both filters will be added.
        /// </summary>
        /// <param name="filter">Filter to append</param>
        public void Append(Filter filter)
        {
            // Concatenates this filter with the other; the other's flags follow at offset Size.
            var newValues = new bool[Size + filter.Size];
            for (var i = 0; i < Size; i++)
            {
                newValues[i] = Values[i];
            }

            for (var i = 0; i < filter.Size; i++)
            {
                newValues[i + Size] = filter.Values[i];
            }

            Values = newValues;
        }
    }
}
