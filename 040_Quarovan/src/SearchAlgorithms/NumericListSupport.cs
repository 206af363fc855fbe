/*
 * Helpers for the grid search that build every combination of per-dimension values and find a
 * value in a list within a tolerance.
 */
using System.Collections.Generic;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SearchAlgorithms
{
    public static class NumericListSupport
    {
        /// <summary>
        /// returns a full factorial combinatoric table for input sourcelists
        /// </summary>
        /// <param name="sourceLists"></param>
        /// <returns></returns>
        public static List<List<double>> GetFullFactorialCombination(List<List<double>> sourceLists)
        {
            // Builds combinations from the last list to the first and reverses each at the end, so
            // the first list varies slowest: lists 1, 2 and 5, 6 give 1 5, 1 6, 2 5, 2 6. The
            // count is the product of the list sizes. An empty list yields no combinations, and no
            // lists yield one empty combination.
            var allLists = new List<List<double>>();
            allLists.Add(new List<double>());
            for (int i = sourceLists.Count - 1; i >= 0; i--)
            {
                var extendedLists = new List<List<double>>();
                extendedLists.AddRange(allLists);

                allLists.Clear();
                foreach (var item in sourceLists[i])
                {
                    foreach (var element in extendedLists)
                    {
                        var newList = new List<double>();
                        newList.AddRange(element);
                        newList.Add(item);
                        allLists.Add(newList);
                    }
                }
            }

            foreach (var list in allLists)
            {
                list.Reverse();
            }

            return allLists;
        }

        /// <summary>
        /// Returns the first index whose entry lies within tolerance of value, or -1 if none does.
        /// </summary>
        public static int GetIndex(List<double> list, double value, double tolerance)
        {
            for (var i = 0; i < list.Count; i++)
            {
                if (list[i].AlmostEquals(value, tolerance))
                {
                    return i;
                }
            }
            
            return -1;
        }
    }
}
