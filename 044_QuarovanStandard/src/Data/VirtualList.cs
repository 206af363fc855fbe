/*
 * A list whose items live in an inner List<T> but whose members are mostly virtual, so a subclass
 * can override them to react to or reroute changes. Searching, copying, enumerating and sorting
 * read the items through the virtual Count and indexer, and the non-generic IList members cast and
 * forward to the generic ones. Enumeration always runs over an array snapshot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Standard.Data
{
    /// <summary>
    /// A list whose members are all virtual, so subclasses can keep the items elsewhere or react
    /// to changes. By default the items are kept in an inner List.
    /// </summary>
    public class VirtualList<T> : IList<T>, IList, ISortableList, IFindList<T>
    {
        private readonly List<T> items = new List<T>();

        public virtual int Count => items.Count;

        public virtual bool IsReadOnly => false;

        public virtual T this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public virtual void Add(T item)
        {
            items.Add(item);
        }

        public virtual void AddRange(IEnumerable<T> collection)
        {
            // Copies the source first, so adding a list to itself, or a source that Add changes,
            // does not fail mid-enumeration. Each item goes through the virtual Add.
            foreach (var item in collection.ToList())
            {
                Add(item);
            }
        }

        public virtual void Insert(int index, T item)
        {
            items.Insert(index, item);
        }

        public virtual bool Remove(T item)
        {
            return items.Remove(item);
        }

        public virtual void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        public virtual void Clear()
        {
            items.Clear();
        }

        public virtual bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        /// <summary>
        /// Uses the default equality comparer, so a null item matches a null stored at any
        /// position. Contains depends on this result.
        /// </summary>
        public virtual int IndexOf(T item)
        {
            var comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < Count; i++)
            {
                if (comparer.Equals(this[i], item))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// There is no size check up front. For example, with Count 3, arrayIndex 2 and an array of
        /// length 4, slots 2 and 3 are written, then the third write throws.
        /// </summary>
        public virtual void CopyTo(T[] array, int arrayIndex)
        {
            for (int i = 0; i < Count; i++)
            {
                array[arrayIndex + i] = this[i];
            }
        }

        public virtual T[] ToArray()
        {
            var array = new T[Count];
            CopyTo(array, 0);
            return array;
        }

        public virtual IEnumerator<T> GetEnumerator()
        {
            // Enumerates a copy, so the list may be changed while enumerating.
            return ((IEnumerable<T>)ToArray()).GetEnumerator();
        }

        public virtual void Sort()
        {
            Sort(Comparer<T>.Default.Compare);
        }

        /// <summary>
        /// Not virtual: it goes through the Comparison overload, so overriding that overload
        /// changes both.
        /// </summary>
        public void Sort(IComparer<T> comparer)
        {
            Sort(comparer.Compare);
        }

        /// <summary>
        /// Sorts a snapshot, so the comparison never sees a half-sorted list. The result is then
        /// written back position by position.
        /// </summary>
        public virtual void Sort(Comparison<T> comparison)
        {
            var sorted = ToArray().ToList();
            sorted.Sort(comparison);
            for (int i = 0; i < sorted.Count; i++)
            {
                items[i] = sorted[i];
            }
        }

        public virtual void Reverse()
        {
            items.Reverse();
        }

        /// <summary>
        /// With no match this returns default(T), which cannot be told apart from a matching
        /// default item. FindIndex gives -1 in that case.
        /// </summary>
        public T Find(Predicate<T> match)
        {
            return this.FirstOrDefault(x => match(x));
        }

        public List<T> FindAll(Predicate<T> match)
        {
            return this.Where(x => match(x)).ToList();
        }

        public int FindIndex(Predicate<T> match)
        {
            for (int i = 0; i < Count; i++)
            {
                if (match(this[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        public T FindLast(Predicate<T> match)
        {
            return this.LastOrDefault(x => match(x));
        }

        public int FindLastIndex(Predicate<T> match)
        {
            for (int i = Count - 1; i >= 0; i--)
            {
                if (match(this[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #region IList

        /// <summary>
        /// The returned index assumes Add appended the item at the end. A value that cannot be cast
        /// to T throws.
        /// </summary>
        int IList.Add(object value)
        {
            ((IList<T>)this).Add((T)value);
            return Count - 1;
        }

        bool IList.Contains(object value)
        {
            // The is-test is false for null, so this returns false for null even when the list
            // holds a null item.
            return value is T && ((IList<T>)this).Contains((T)value);
        }

        int IList.IndexOf(object value)
        {
            return value is T ? ((IList<T>)this).IndexOf((T)value) : -1;
        }

        void IList.Insert(int index, object value)
        {
            ((IList<T>)this).Insert(index, (T)value);
        }

        void IList.Remove(object value)
        {
            // A value of another type is ignored rather than throwing.
            if (value is T)
            {
                ((IList<T>)this).Remove((T)value);
            }
        }

        void IList.RemoveAt(int index)
        {
            ((IList<T>)this).RemoveAt(index);
        }

        void IList.Clear()
        {
            ((IList<T>)this).Clear();
        }

        object IList.this[int index]
        {
            get { return ((IList<T>)this)[index]; }
            set { ((IList<T>)this)[index] = (T)value; }
        }

        bool IList.IsFixedSize => false;

        void ICollection.CopyTo(Array array, int index)
        {
            for (int i = 0; i < Count; i++)
            {
                array.SetValue(this[i], index + i);
            }
        }

        /// <summary>
        /// Exposes the inner list itself as the lock object.
        /// </summary>
        object ICollection.SyncRoot => items;

        bool ICollection.IsSynchronized => false;

        #endregion
    }
}
