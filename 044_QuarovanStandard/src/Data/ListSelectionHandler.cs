/*
 * Tracks which item of a list is selected by listening to the project publisher. A
 * selection-change event whose sender is in the list becomes the new selection. A list-modified
 * event for this very list clears a selection that is no longer in it. Each change is announced as
 * an AfterChange of the given property on the parent.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard.Data
{
    public class ListSelectionHandler<T> where T:class
    {
        private readonly IList<T> list;
        private readonly object parent;
        private readonly string selectionProperty;
        private T selection = null;

        public ListSelectionHandler(IList<T> list, object parent, string selectionProperty)
        {
            this.list = list;
            this.parent = parent;
            this.selectionProperty = selectionProperty;
            DataEventPublisher.ProjectPublisher.DataListModified += ProjectPublisher_DataListModified;
            DataEventPublisher.ProjectPublisher.SelectionChanged += ProjectPublisher_SelectionChanged;
        }

        private void ProjectPublisher_SelectionChanged(object sender, PublishEventArgs e)
        {
            var newSelection = sender as T;
            if (newSelection!=null && list.Contains(newSelection))
            {
                selection = newSelection;
                SendEvent();
            }
        }

        private void ProjectPublisher_DataListModified(object sender, PublishEventArgs e)
        {
            // Only events whose sender is this exact list instance count; changes to other lists
            // are ignored.
            if (selection != null && sender==list)
            {
                if(!list.Contains(selection))
                {
                    selection = null;
                    SendEvent();
                }
            }
        }

        private void SendEvent()
        {
            DataEventPublisher.AfterChange(parent, selectionProperty);
        }

        public T Selection
        {
            get
            {
                // With nothing selected, the first item is chosen lazily and no change event is
                // sent for it.
                if (selection==null && list.Any())
                    selection = list[0];
                return selection; 
            }
        }
    }
}
