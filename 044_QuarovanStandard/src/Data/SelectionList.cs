/*
 * A DelegatedList that also holds one selected item. Removing or clearing that item resets the
 * selection, and reading Selection with none set picks the first item.
 */
namespace Quarovan.Standard.Data
{
    public class SelectionList<T> : DelegatedList<T>, ISelectionList<T>  where T:class
    {
        private T selection = null;

        public T Selection 
        {
            get 
            {
                if (selection == null)
                {
                    if (Count > 0)
                        selection = this[0];
                }
                return selection; 
            }
            set
            {
                selection=value;
            }
        }

        public override bool Remove(T item)
        {
            var result = base.Remove(item);
            // The selection is compared by reference and is reset only if the item was actually
            // removed.
            if (result && item == selection)
            {
                selection = null;
            }
            return result;
        }

        public override void RemoveAt(int index)
        {
            // The item is read before removal so it can be compared with the selection afterwards.
            var item = this[index];
            base.RemoveAt(index);
            if (item == selection)
            {
                selection = null;
            }
        }

        public override void Clear()
        {
            base.Clear();
            selection = null;
        }

        object ISelectionList.Selection
        {
            get { return Selection; }
            set { Selection = (T)value; }
        }
    }
}
