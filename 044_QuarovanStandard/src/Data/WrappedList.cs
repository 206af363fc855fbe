/*
 * Presents an IList<U> as a VirtualList<T>, for a base type T of U, without copying. Every member
 * reads from or writes to the wrapped list directly, so changes made through either are visible
 * through both. Items coming in as T are cast to U, which throws InvalidCastException for a
 * non-null item that is not a U; items going out need no cast.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard.Extensions;

namespace Quarovan.Standard.Data
{
    public class WrappedList<T, U> : VirtualList<T>
        where U : T
    {
        private readonly IList<U> internalList;
        
        public WrappedList(IList<U> internalList)
        {
            this.internalList = internalList;
        }
        public override void Add(T item)
        {
            internalList.Add((U)item);
        }

        public override void AddRange(IEnumerable<T> collection)
        {
            foreach (T item in collection)
            {
                internalList.Add((U)item);
            }
        }
        public override bool Remove(T item)
        {
            return internalList.Remove((U)item);
        }

        public override void RemoveAt(int index)
        {
            internalList.RemoveAt(index);
        }

        public override int Count { get { return internalList.Count; } }
        
        public override T this[int index]
        {
            get { return internalList[index]; }
            set { internalList[index] = (U) value; }
        }

        public override void Insert(int index, T item)
        {
            internalList.Insert(index, (U) item);
        }

        public override bool Contains(T item)
        {
            return internalList.Contains((U) item);
        }

        public override void Clear()
        {
            internalList.Clear();
        }

        public override int IndexOf(T item)
        {
            return internalList.IndexOf((U) item);
        }

        public override void Sort()
        {
            internalList.Sort();
        }

        public override void Reverse()
        {
            internalList.Reverse();
        }

        /// <summary>
        /// Cast&lt;T&gt; wraps the inner list lazily, so the enumerator sees the inner list as it
        /// is when it is walked.
        /// </summary>
        public override IEnumerator<T> GetEnumerator()
        {
            return internalList.Cast<T>().GetEnumerator();
        }

        public override T[] ToArray()
        {
            // The array is sized to the current count and filled in index order.
            T[] array = new T[internalList.Count];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = internalList[i];
            }
            return array;
        }

        /// <summary>
        /// Copies every item of the list into the target array, starting at arrayIndex.
        /// </summary>
        public override void CopyTo(T[] array, int arrayIndex)
        {
            // Each item is written straight into the caller's array.
            for (int i = 0; i < internalList.Count; i++)
            {
                // An array too short to take every item from arrayIndex onward raises
                // IndexOutOfRangeException partway through, with the earlier items already
                // written.
                array[arrayIndex + i] = internalList[i];
            }
        }

        /// <summary>
        /// Read-only state here, and ToString below, both come from the wrapped list.
        /// </summary>
        public override bool IsReadOnly { get { return internalList.IsReadOnly; } }

        public override string ToString()
        {
            return internalList.ToString();
        }
    }
}
