/*
 * Keeps item names unique inside registered lists by listening to DataEventPublisher. When an item
 * reports a Name change, or a registered list reports objects that are still in it, the item is
 * renamed against the other items of that list. The registered lists and both subscriptions are
 * static and set up by the static constructor, so they last for the whole process, and Clear
 * empties only the lists. Renames are applied inside
 * DataEventPublisher.InvokeWithoutPublishingEvents. ProvideNewUniqueName only computes a free name
 * from a string and changes nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard
{
    /// <summary>
    /// Provides methods to ensure unique names for <see cref="IList"/> that contains items implementing <see cref="IName"/>.
    /// </summary>
    internal class UniqueNameProvider
    {
        /// <summary>
        /// A list registered twice is kept once, because Register checks Contains first.
        /// </summary>
        private static List<IList> collections;

        /// <summary>
        /// The subscriptions are made once per process; Clear does not remove them.
        /// </summary>
        static UniqueNameProvider()
        {
            collections = new List<IList>();
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
        }

        /// <summary>
        /// Clears the collections to observe.
        /// </summary>
        public static void Clear()
        {
            collections.Clear();
        }

        /// <summary>
        /// Register a collection to ensure unique IName's based on <see cref="IName.Name"/>
        /// </summary>
        /// <param name="lists">Containers of <see cref="IName"/></param>
        public static void Register(params IList[] lists)
        {
            foreach (var list in lists)
            {
                if (!collections.Contains(list))
                {
                    collections.Add(list);
                }
            }
        }

        /// <summary>
        /// Provides meaningfull unique names for a collection of objects that implements <see cref="IName"/>.
        /// </summary>
        /// <param name="collection">Collection to provide names for.</param>
        /// <param name="item">Item to provide name for.</param>
        /// <param name="translator">Applied to the auto generated names.</param>
        public static void ProvideUniqueName(IList collection, IName item, Func<string, string> translator = null)
        {
            // An empty name becomes the name of the first generic argument that TypeHelper finds
            // for the collection's type, passed through the translator when one is given.
            if (string.IsNullOrEmpty(item.Name))
            {
                        var itemType = TypeHelper.GetGenericArgumentsFromFirstGenericSuperClass(collection.GetType())[0];
                item.Name = translator == null ? itemType.Name : translator.Invoke(itemType.Name);
            }

            int indexer;
            // A name whose last brackets hold a number is bumped from its own number: with "Pipe
            // (2)" and "Pipe (3)" held by others, "Pipe (2)" becomes "Pipe (3)" and then "Pipe
            // (4)". If no other item has the name, it stays as it is.
            if (NameContainsIndexer(item.Name, out indexer))
            {
                var newName = item.Name;
                while (NameExists(collection, item, newName))
                {
                    // Replace changes every "(n)" in the name, not just the last one.
                    newName = newName.Replace(string.Format("({0})", indexer), string.Format("({0})", ++indexer));
                }
                DataEventPublisher.InvokeWithoutPublishingEvents(() => item.Name = newName);
                return;
            }
            // Any other duplicate gets " (n)" appended, counting from 1: with "Pipe" and "Pipe
            // (1)" taken, the item becomes "Pipe (2)". A whitespace-only name becomes a bare
            // number such as "1".
            if (string.IsNullOrWhiteSpace(item.Name) || NameExists(collection, item, item.Name))
            {
                string pattern = string.IsNullOrWhiteSpace(item.Name) ? "{0}" : item.Name + " ({0})";
                int index = 1;
                while (NameExists(collection, item, string.Format(pattern, index)))
                {
                    index++;
                }
                DataEventPublisher.InvokeWithoutPublishingEvents(() => item.Name = string.Format(pattern, index));
            }
        }

        /// <summary>
        /// Uses the last "(" and the last ")" anywhere in the name, which need not be at the end.
        /// "A (7)" and "A (7) b" give 7, while "A (07)", "A ( 7)" and "A (x)" give false, because
        /// the bracket text must equal the parsed int written back out.
        /// </summary>
        private static bool NameContainsIndexer(string originalName, out int indexer)
        {
            indexer = -1;
            if (string.IsNullOrEmpty(originalName)) return false;

            var trimmedName = originalName.TrimEnd();
            var openBracketPos = trimmedName.LastIndexOf("(", StringComparison.Ordinal);
            var closedBracketPos = trimmedName.LastIndexOf(")", StringComparison.Ordinal);

            if (openBracketPos < 0 || closedBracketPos < 0 || openBracketPos > closedBracketPos) return false;

            // Steps past "(" so the substring holds only the text between the brackets.
            openBracketPos ++;

            string index = trimmedName.Substring(openBracketPos, closedBracketPos - openBracketPos);

            return int.TryParse(index, out indexer) && index == indexer.ToString();
        }

        /// <summary>
        /// Unlike ProvideUniqueName, counting starts at 0 and no item is excluded, so with "Pipe"
        /// taken the result is "Pipe (0)"; a free name is returned as given.
        /// </summary>
        public static string ProvideNewUniqueName(IList collection, string item, Func<string, string> translator = null)
        {
            if (string.IsNullOrEmpty(item))
            {
                var itemType = TypeHelper.GetGenericArgumentsFromFirstGenericSuperClass(collection.GetType())[0];
                item = translator == null ? itemType.Name : translator.Invoke(itemType.Name);
            }
            if (string.IsNullOrWhiteSpace(item) || NameExists(collection, item))
            {
                string pattern = string.IsNullOrWhiteSpace(item) ? "{0}" : item + " ({0})";
                int index = 0;
                item = string.Format(pattern, index);
                while (NameExists(collection, item))
                {
                    index++;
                    item = string.Format(pattern, index);
                }
            }
            return item;
        }


        private static void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            var senderIName = sender as IName;
            if (senderIName != null)
            {
                // Runs when the event lists no properties or its Property is "Name", and checks
                // the item against every registered list that contains it.
                if (e.Properties.Length == 0 || e.Property != null && e.Property.Equals("Name"))
                {
                    foreach (var collection in collections)
                    {
                        if (collection.Contains(sender))
                        {
                            ProvideUniqueName(collection, senderIName);
                        }
                    }
                }
            }
        }

        private static void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // Handles only registered lists, and renames only objects that implement IName and are
            // still in the list; an event whose objects are no longer in the list does nothing.
            if (e.Objects != null && ((IEnumerable<object>)collections).Contains(sender))
            {
                foreach (var o in e.Objects)
                {
                    var toRenameIName = o as IName;
                    if (((IList)sender).Contains(o) && toRenameIName != null)
                    {
                        ProvideUniqueName((IList)sender, toRenameIName);
                    }
                }
            }
        }

        /// <summary>
        /// Every element is cast to IName, so a list holding other types throws
        /// InvalidCastException.
        /// </summary>
        private static bool NameExists(IList list, IName excludedItem, string newName)
        {
            foreach (IName o in list)
            {
                if (!ReferenceEquals(o, excludedItem) && o.Name == newName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks whether any item already has this name, with no item skipped, so the caller's own
        /// item counts as a clash.
        /// </summary>
        private static bool NameExists(IList list, string excludedItem)
        {
            foreach (IName o in list)
            {
                if (o.Name == excludedItem)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
