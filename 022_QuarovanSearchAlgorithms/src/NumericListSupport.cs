/*
 * Provides helpers for grid search: expanding per-dimension value lists into every combination,
 * and finding a value's index within a tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SearchAlgorithms
{
    public static class NumericListSupport
    {
        /// <summary>
        /// Builds combinations from the last list backward and reverses each one at the end, so the
        /// first list varies slowest. For example, [[1, 2], [5, 6]] gives [1, 5], [1, 6], [2, 5],
        /// [2, 6]. No lists at all yields one empty combination, and any empty list yields none.
        /// </summary>
        public static List<List<double>> GetFullFactorialCombination(List<List<double>> sourceLists)
        {
            var result = new List<List<double>>();
            result.Add(new List<double>());
            for (int i = sourceLists.Count - 1; i >= 0; i--)
            {
                var resultLastLoop = new List<List<double>>();
                resultLastLoop.AddRange(result);
                result.Clear();
                foreach (var item in sourceLists[i])
                {
                    foreach (var list in resultLastLoop)
                    {
                        var nList = new List<double>();
                        nList.AddRange(list);
                        nList.Add(item);
                        result.Add(nList);
                    }
                }
            }

            foreach (var finalList in result)
            {
                finalList.Reverse();
            }

            return result;
        }

        /// <summary>
        /// Returns the first index whose value is within tolerance, or -1 when no value matches.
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
