using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Keeps the lists whose items a <see cref="SpatialEditor"/> shows, so that a shown item can be
    /// removed from its list and a list already shown can be recognised. Clearing the editor's
    /// shapes leaves this record alone; <see cref="Clear"/> empties it.
    /// </summary>
    public class SpatialEditorPropertyManager
    {
        private readonly SpatialEditor editor;
        private readonly List<IList> lists = new List<IList>();
        private readonly Dictionary<object, IList> listOfItem = new Dictionary<object, IList>(new ReferenceEqualityComparer<object>());

        public SpatialEditorPropertyManager(SpatialEditor editor)
        {
            this.editor = editor;
        }

        public bool ContainsList(IList list)
        {
            return lists.Any(l => ReferenceEquals(l, list));
        }

        /// <summary>
        /// Shows every item of the list in the editor and records the list of each item shown.
        /// </summary>
        public void AddList(IEnumerable list)
        {
            var sourceList = list as IList;
            if (sourceList != null && !ContainsList(sourceList))
            {
                lists.Add(sourceList);
            }
            foreach (var item in list.Cast<object>().ToList())
            {
                if (editor.AddObject(item) != null && sourceList != null)
                {
                    listOfItem[item] = sourceList;
                }
            }
        }

        /// <summary>
        /// Removes the item from the list it was shown from; an item not recorded is ignored.
        /// </summary>
        public void RemoveFromList(object item)
        {
            if (item != null && listOfItem.TryGetValue(item, out var list))
            {
                list.Remove(item);
                listOfItem.Remove(item);
            }
        }

        public void Clear()
        {
            lists.Clear();
            listOfItem.Clear();
        }
    }
}
