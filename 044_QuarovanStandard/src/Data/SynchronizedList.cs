/*
 * Builds a list as the concatenation of one or more source sequences, optionally filtered, and
 * rebuilds it whenever the data event publisher reports that one of the sources was modified.
 * Edits made here are written back: additions go to the first source if it is an IList, and
 * removals go to every source that is one. After each rebuild, DataListModified is raised for this
 * list only when its contents differ from before.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;

namespace Quarovan.Standard.Data
{
    public class SynchronizedList<T> : VirtualList<T>
    {
        public delegate bool FilterDelegate<in U>(U item);

        private readonly List<IEnumerable> sources = new List<IEnumerable>();
        private MethodInfo method = null;
        private object target = null;

        public SynchronizedList()
        {
            DataEventPublisher.ProjectPublisher.DataListModified += ProjectPublisher_DataListModified;
        }
        private void ProjectPublisher_DataListModified(object sender, PublishEventArgs e)
        {
            if (sender is IEnumerable && sources.Contains((IEnumerable) sender))
            {
                SynchronizeList();
            }
        }

        public override void Add(T item)
        {
            base.Add(item);
            if (sources.Count>0 && sources[0] is IList)
                ((IList)sources[0]).Add(item);
        }

        public override void AddRange(IEnumerable<T> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
        
        public override bool Remove(T item)
        {
            base.Remove(item);
            foreach (var source in sources)
            {
                if (source is IList)
                    ((IList) source).Remove(item);
            }
            // Returns true even when the item was in neither this list nor any source.
            return true;
        }
        
        public override void RemoveAt(int index)
        {
            var item = this[index];
            base.RemoveAt(index);
            foreach (var source in sources)
            {
                if (source is IList)
                    ((IList)source).Remove(item);
            }
        }
        
        public void Synchronize<U>(params IEnumerable<U>[] sources)
        {
            Synchronize(null, sources);
        }
        
        public void Synchronize<U>(FilterDelegate<U> filter, params IEnumerable<U>[] sources)
        {
            this.sources.Clear();
            this.sources.AddRange(sources);
            if (filter != null)
            {
                // The filter is stored as its MethodInfo and target and later invoked by
                // reflection, which lets a filter over any item type U be kept in untyped fields.
                method = filter.Method;
                target = filter.Target;
            }
            else
            {
                method = null;
                target = null;
            }
            SynchronizeList();
        }

        private void SynchronizeList()
        {
            // The old contents are copied before Clear so the rebuilt list can be compared with
            // them.
            List<T> originalList = new List<T>(this);
            Clear();
            foreach (var source in sources)
            {
                foreach (var item in source)
                {
                    if (method != null)
                    {
                        if ((bool)method.Invoke(target, new[] {item}))
                        {
                            // base.Add is used so that rebuilding does not write items back into
                            // the sources; each item must cast to T. Example: sources [1, 2] and
                            // [3] with a filter accepting values above 1 give [2, 3].
                            base.Add((T) item);
                        }
                    }
                    else
                    {
                        base.Add((T)item);
                    }
                }
            }
            
            if (!ListSupport.AreEqual<T>(originalList,this))
               DataEventPublisher.DataListModified(this);
        }
    }
}
