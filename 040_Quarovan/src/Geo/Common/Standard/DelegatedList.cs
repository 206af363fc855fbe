using System;
using System.Collections.Generic;

namespace Quarovan.Geo.Common.Standard
{
    /// <summary>
    /// A plain list; calls on this type go straight to the list, past the hooks of <see cref="DelegatedList{T}"/>.
    /// </summary>
    public class VirtualList<T> : List<T>
    {
    }

    /// <summary>
    /// A list that calls <see cref="AddMethod"/> for every item added to it (also through <see cref="IList{T}"/>),
    /// and <see cref="RemoveMethod"/> for every item removed.
    /// </summary>
    public class DelegatedList<T> : VirtualList<T>, IList<T>
    {
        public Action<T> AddMethod { get; set; }

        public Action<T> RemoveMethod { get; set; }

        public new void Add(T item)
        {
            base.Add(item);
            AddMethod?.Invoke(item);
        }

        public new void Insert(int index, T item)
        {
            base.Insert(index, item);
            AddMethod?.Invoke(item);
        }

        public new bool Remove(T item)
        {
            bool removed = base.Remove(item);
            if (removed)
            {
                RemoveMethod?.Invoke(item);
            }
            return removed;
        }

        public new void RemoveAt(int index)
        {
            T item = this[index];
            base.RemoveAt(index);
            RemoveMethod?.Invoke(item);
        }

        public new void AddRange(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }

        void ICollection<T>.Add(T item) => Add(item);
        void IList<T>.Insert(int index, T item) => Insert(index, item);
        bool ICollection<T>.Remove(T item) => Remove(item);
        void IList<T>.RemoveAt(int index) => RemoveAt(index);
    }
}
