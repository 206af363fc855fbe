using System.Collections.Generic;

namespace Quarovan.Standard.EventPublisher
{
    /// <summary>
    /// Changes a list and announces the change through <see cref="DataEventPublisher"/>.
    /// </summary>
    public static class ListNotifyExtensions
    {
        public static void AddAndNotify<T>(this IList<T> list, T item)
        {
            DataEventPublisher.BeforeChange(list);
            list.Add(item);
            DataEventPublisher.DataListModified(list, ListModifyAction.Add, item);
        }

        /// <summary>
        /// Removes the item; only a removal that took place is announced. True when it was removed.
        /// </summary>
        public static bool RemoveAndNotify<T>(this IList<T> list, T item)
        {
            DataEventPublisher.BeforeChange(list);
            var removed = list.Remove(item);
            if (removed)
            {
                DataEventPublisher.DataListModified(list, ListModifyAction.Remove, item);
            }
            return removed;
        }
    }
}
