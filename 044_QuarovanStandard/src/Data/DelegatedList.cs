using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Standard.Data
{
    /// <summary>
    /// A list that calls AddMethod for each item added or inserted and DeleteMethod for each item
    /// removed, so its owner can link and unlink the items. DeleteRequestMethod may refuse a
    /// removal. Changes made through the VirtualList base (a cast) call none of them.
    /// </summary>
    public partial class DelegatedList<T> : VirtualList<T>, IList<T>, IList where T : class
    {
        public SingleArgumentDelegate<T> AddMethod { get; set; }

        public SingleArgumentDelegate<T> DeleteMethod { get; set; }

        /// <summary>
        /// Asked before an item is removed; returning false keeps the item.
        /// </summary>
        public SingleArgumentRequestDelegate<T> DeleteRequestMethod { get; set; }

        public new virtual T this[int index]
        {
            get { return base[index]; }
            set
            {
                var old = base[index];
                if (ReferenceEquals(old, value))
                {
                    return;
                }
                base[index] = value;
                if (old != null)
                {
                    DeleteMethod?.Invoke(old);
                }
                AddMethod?.Invoke(value);
            }
        }

        public new virtual void Add(T item)
        {
            base.Add(item);
            AddMethod?.Invoke(item);
        }

        public new virtual void AddRange(IEnumerable<T> collection)
        {
            foreach (var item in collection.ToList())
            {
                Add(item);
            }
        }

        public new virtual void Insert(int index, T item)
        {
            base.Insert(index, item);
            AddMethod?.Invoke(item);
        }

        public new virtual bool Remove(T item)
        {
            if (DeleteRequestMethod != null && !DeleteRequestMethod(item))
            {
                return false;
            }
            var removed = base.Remove(item);
            if (removed)
            {
                DeleteMethod?.Invoke(item);
            }
            return removed;
        }

        public new virtual void RemoveAt(int index)
        {
            var item = base[index];
            if (DeleteRequestMethod != null && !DeleteRequestMethod(item))
            {
                return;
            }
            base.RemoveAt(index);
            DeleteMethod?.Invoke(item);
        }

        /// <summary>
        /// Removes all items; DeleteMethod is called for each of them.
        /// </summary>
        public new virtual void Clear()
        {
            var items = ToArray();
            base.Clear();
            if (DeleteMethod != null)
            {
                foreach (var item in items)
                {
                    DeleteMethod(item);
                }
            }
        }
    }
}
