using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Standard.Extensions
{
    public static class ListSortExtensions
    {
        /// <summary>
        /// Sorts the list in place by the comparison (stable: equal items keep their order).
        /// </summary>
        public static void Sort<T>(this IList<T> list, Comparison<T> comparison)
        {
            var sorted = list.Select((item, index) => new { item, index })
                             .OrderBy(x => x.item, Comparer<T>.Create(comparison))
                             .ThenBy(x => x.index)
                             .Select(x => x.item).ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                list[i] = sorted[i];
            }
        }
    }
}
