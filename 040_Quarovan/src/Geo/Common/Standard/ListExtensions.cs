using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Geo.Common.Standard
{
    /// <summary>
    /// List operations for lists that are handed out as <see cref="IList{T}"/>.
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// Sorts the list in place by the default order of its items.
        /// </summary>
        public static void Sort<T>(this IList<T> list)
        {
            if (list is List<T> plainList)
            {
                plainList.Sort();
                return;
            }
            T[] sorted = list.OrderBy(item => item, Comparer<T>.Default).ToArray();
            for (int i = 0; i < sorted.Length; i++)
            {
                list[i] = sorted[i];
            }
        }

        /// <summary>
        /// Adds the items one by one, through the list's own Add.
        /// </summary>
        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            foreach (T item in items.ToArray())
            {
                list.Add(item);
            }
        }
    }
}
