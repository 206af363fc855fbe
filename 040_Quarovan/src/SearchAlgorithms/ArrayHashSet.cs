/*
 * Stores double arrays grouped by NumericSupport.GetHashCode: values records which hashes exist,
 * and lists holds the arrays for each hash. Add creates the list when a hash is first used and
 * skips any array XEqual to one already stored, so members are unique under XEqual.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.SearchAlgorithms
{
    /// <summary>
    /// Alternative for a HashSet where the Key is an array of doubles.
    /// No cloning or copying is performed.
    /// Hash codes are cached, for faster lookup.
    /// </summary>
    public class ArrayHashSet
    {
        private readonly HashSet<int> values = new HashSet<int>();
        private readonly Dictionary<int, List<double[]>> lists = new Dictionary<int, List<double[]>>();

        public bool Contains(params double[] array)
        {
            int key = NumericSupport.GetHashCode(array);
            // Add and Clear update both tables together, so a hash in values has a list. The inner
            // scan rules out unequal arrays that share the hash.
            if (values.Contains(key) && lists.ContainsKey(key))
            {
                foreach (double[] item in lists[key])
                {
                    if (NumericSupport.XEqual(item, array))
                    {
                        return true;
                    }
                }
                return false;
            }
            return false;
        }

        public void Add(params double[] array)
        {
            int key = NumericSupport.GetHashCode(array);
            if (!values.Contains(key))
            {
                values.Add(key);
                lists[key] = new List<double[]>();
                lists[key].Add(array);
            }
            else
            {
                if (!lists[key].Any(item => NumericSupport.XEqual(item, array)))
                {
                    lists[key].Add(array);
                }
            }
        }

        public void Clear()
        {
            values.Clear();
            lists.Clear();
        }
    }
}
