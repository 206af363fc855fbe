using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Standard.Extensions
{
    /// <summary>
    /// List operations for any IList.
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// A dictionary with every (distinct) item as key and the same start value for each.
        /// </summary>
        public static Dictionary<TKey, TValue> GetStandardDictionary<TKey, TValue>(this IEnumerable<TKey> keys, TValue value)
        {
            return keys.Distinct().ToDictionary(k => k, k => value);
        }

        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
            {
                list.Add(item);
            }
        }

        /// <summary>
        /// Sorts the list in place with the default comparer of T.
        /// </summary>
        public static void Sort<T>(this IList<T> list)
        {
            var sorted = list.ToList();
            sorted.Sort();
            for (int i = 0; i < sorted.Count; i++)
            {
                list[i] = sorted[i];
            }
        }
    }
}
