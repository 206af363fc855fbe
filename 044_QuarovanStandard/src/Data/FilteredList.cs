/*
 * Keeps a filtered mirror of a source DelegatedList that stays in step in both directions. Setting
 * SourceList or FilterMethod rebuilds the items from the source, keeping those the filter accepts,
 * or all of them when no filter is set. Hooks installed on the source copy later source additions
 * and removals here, and this list's own hooks push its additions and removals back to the source.
 * The shared updating flag stops each change from echoing back through the other list's hook.
 */
namespace Quarovan.Standard.Data
{
    public class FilteredList<T>:DelegatedList<T> where T:class
    {
        private SingleArgumentRequestDelegate<T> filterMethod;
        private DelegatedList<T> sourceList = null;
        /// <summary>
        /// True while a change started here is being applied to this list or the source, so the
        /// hooks on either side ignore the callbacks it causes.
        /// </summary>
        private bool updating = false;
        private bool initialized = false;
        public FilteredList(){}
        public DelegatedList<T> SourceList
        {
            get
            {
                return sourceList;
            }
            set
            {
                if (!ReferenceEquals(sourceList,value))
                {
                    sourceList = value;
                    // The hooks are assigned only when a source list is set.
                    if (sourceList != null)
                    {
                        sourceList.AddMethod = AddSourceItem;
                        sourceList.DeleteMethod = DeleteSourceItem;
                    }
                    // This list's own hooks are installed once, on the first source assignment.
                    if (!initialized)
                    {
                        AddMethod = AddFilteredItem;
                        DeleteMethod = DeleteFilteredItem;
                        initialized = true;
                    }
                    UpdateItems();
                }
            }
        }

        private void UpdateItems()
        {
            // The flag makes any hook fired by the Clear and Add calls below leave the source
            // untouched.
            updating = true;
            Clear();
            if (sourceList != null)
            {
                foreach (T item in sourceList)
                {
                    if ((filterMethod == null) || filterMethod(item))
                    {
                        Add(item);
                    }
                }
            }
            updating = false;
        }

        public SingleArgumentRequestDelegate<T> FilterMethod
        {
            get
            {
                return filterMethod;
            }
            set
            {
                // Delegate inequality compares method and target, so assigning the same method of
                // the same object again does not rebuild the list.
                if (filterMethod != value)
                {
                    filterMethod = value;
                    UpdateItems();
                }
            }
        }

        private void AddSourceItem(T item)
        {
            if (!updating)
            {
                // With no filter set, every item added to the source is added here as well.
                if ((filterMethod == null) || filterMethod(item))
                {
                    updating = true;
                    Add(item);
                    updating = false;
                }
            }
        }

        private void DeleteSourceItem(T item)
        {
            if (!updating)
            {
                updating = true;
                Remove(item);
                updating = false;
            }
        }

        private void AddFilteredItem(T item)
        {
            if (!updating)
            {
                // Items added here reach the source whether or not they pass the filter.
                if (sourceList != null)
                {
                    updating = true;
                    sourceList.Add(item);
                    updating = false;
                }
            }
        }

        private void DeleteFilteredItem(T item)
        {
            if (!updating)
            {
                if (sourceList != null)
                {
                    updating = true;
                    sourceList.Remove(item);
                    updating = false;
                }
            }
        }
    }    
}
