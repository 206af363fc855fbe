/*
 * Keeps a shared list of registered collections and gives named items names that no other item in
 * the same collection uses. A static constructor attaches two publisher handlers: one reacts when
 * an item's Name changes, the other when items in a registered list are modified, and both route
 * into ProvideUniqueName. Clashes are resolved by raising a parenthesised number already in the
 * name or by appending one. ProvideNewUniqueName works out a free name as a plain string without
 * touching any item.
 */
using System;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Standard
{
    public class UniqueNameProvider
    {
        /// <summary>
        /// Registered lists, shared by all callers for the life of the process; membership is
        /// tested with List.Contains, so lists are compared by their own Equals.
        /// </summary>
        private static readonly List<IList> collections;

        /// <summary>
        /// Runs once, before the class is first used, so each publisher handler is attached a
        /// single time; Clear empties the registrations but leaves the handlers attached.
        /// </summary>
        static UniqueNameProvider()
        {
            collections = new List<IList>();

            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
        }

        public static void Clear()
        {
            collections.Clear();
        }

        /// <summary>
        /// A list that is already registered is skipped, so registering the same list twice leaves
        /// one entry.
        /// </summary>
        public static void Register(params IList[] lists)
        {
            foreach (IList list in lists)
            {
                if (!collections.Contains(list))
                {
                    collections.Add(list);
                }
            }
        }

        /// <summary>
        ///     Provides an unique name to the specified item that does not occur in the provided collection.
        /// </summary>
        /// <param name="collection">Collection to search in.</param>
        /// <param name="item">Item to search for.</param>
        /// <param name="translator">Optional translation of the item type name used when the item has no name.</param>
        public static void ProvideUniqueName(IList collection, IName item, Func<string, string> translator = null)
        {
            // An unnamed item first takes the name of the first generic argument that TypeHelper
            // finds for the collection's type, optionally passed through translator, before
            // uniqueness is checked.
            if (string.IsNullOrEmpty(item.Name))
            {
                Type itemType = TypeHelper.GetGenericArgumentsFromFirstGenericSuperClass(collection.GetType())[0];
                item.Name = translator == null ? itemType.Name : translator(itemType.Name);
            }
            // A name carrying a parenthesised integer has that integer raised until no other item
            // uses the name; e.g. "Pump (1)" already held by another item becomes "Pump (2)", or
            // "Pump (3)" if that is also taken.
            if (NameContainsIndexer(item.Name, out var indexer))
            {
                var searchName = item.Name;
                while (NameExists(collection, item, searchName))
                {
                    // When the digits are not written exactly as the parsed number, the text from
                    // the last "(" to the last ")" is rebuilt; e.g. "Pump (01)" parses as 1, "(1)"
                    // is not found, so the name becomes "Pump (2)".
                    searchName = searchName.Contains($"({indexer})")
                        ? searchName.Replace($"({indexer})", $"({++indexer})")
                        : searchName.Substring(0, searchName.LastIndexOf("(", StringComparison.Ordinal)) + $"({++indexer}" +
                          searchName.Substring(searchName.LastIndexOf(")", StringComparison.Ordinal));
                }
                DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                {
                    item.Name = searchName;
                });
            }
            else if (String.IsNullOrWhiteSpace(item.Name) || NameExists(collection, item, item.Name))
            {
                // Blank names become bare numbers and other names get " (n)" appended, counting
                // from 1; e.g. a second "Pump" becomes "Pump (1)", or "Pump (2)" when "Pump (1)"
                // exists. A name that is neither blank nor taken is left as it is.
                string pattern = string.IsNullOrWhiteSpace(item.Name) ? "{0}" : item.Name + " ({0})";
                var index = 1;
                while (NameExists(collection, item, string.Format(pattern, index)))
                {
                    index++;
                }
                DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                {
                    item.Name = string.Format(pattern, index);
                });
            }
        }

        /// <summary>
        /// Returns a free name without changing any item. Unlike ProvideUniqueName it counts from
        /// 0, so a taken "Pump" is tried as "Pump (0)" first, and it never raises a number already
        /// in the name.
        /// </summary>
        public static string ProvideNewUniqueName(IList collection, string item, Func<string, string> translator = null)
        {
            if (string.IsNullOrEmpty(item))
            {
                Type itemType = TypeHelper.GetGenericArgumentsFromFirstGenericSuperClass(collection.GetType())[0];
                item = translator == null ? itemType.Name : translator(itemType.Name);
            }

            if (String.IsNullOrWhiteSpace(item) || NameExists(collection, item))
            {
                string pattern = string.IsNullOrWhiteSpace(item) ? "{0}" : item + " ({0})";
                var index = 0;
                item = string.Format(pattern, index);
                while (NameExists(collection, item))
                {
                    index++;
                    item = string.Format(pattern, index);
                }
            }

            return item;
        }

        /// <summary>
        /// True when the text between the last "(" and the last ")" of the trimmed name parses as
        /// an integer, which is returned in indexer. Text after the ")" is allowed, so "A (2) b"
        /// yields 2, while "A (x)" and ")A(" give false.
        /// </summary>
        private static bool NameContainsIndexer(string originalName, out int indexer)
        {
            indexer = -1;

            if (String.IsNullOrEmpty(originalName))
            {
                return false;
            }
            var trimmedOriginalName = originalName.TrimEnd();
            var intro = trimmedOriginalName.LastIndexOf("(", StringComparison.Ordinal);
            var outro = trimmedOriginalName.LastIndexOf(")", StringComparison.Ordinal);
            if (intro < 0 || outro < 0 || intro > outro)
            {
                return false;
            }
            intro++;
            return int.TryParse(trimmedOriginalName.Substring(intro, outro - intro), out indexer);
        }

        /// <summary>
        /// When an IName object changes its Name, or changes with no property list, it is renamed
        /// as needed in every registered list that holds it; no translator is passed here.
        /// </summary>
        private static void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            if (sender is IName)
            {
                // Name property changed
                if (e.Properties.Length == 0 || (e.Property != null && (e.Property.Equals("Name"))))
                {
                    foreach (IList collection in collections)
                    {
                        if (collection.Contains(sender))
                        {
                            ProvideUniqueName(collection, (IName) sender);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only registered lists are handled. Each reported object that is still in the list and
        /// implements IName is checked, so removed items are skipped.
        /// </summary>
        private static void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // List has changed: provide unique names to all named items
            if (e.Objects != null && collections.Contains(sender))
            {
                foreach (object item in e.Objects)
                {
                    if (((IList) sender).Contains(item) && item is IName)
                    {
                        ProvideUniqueName((IList) sender, (IName) item);
                    }
                }
            }
        }

        #region private methods

        /// <summary>
        /// Compares each element's Name with newName and skips excludedItem by reference, so an
        /// item never clashes with itself. Cast needs every element to implement IName and throws
        /// InvalidCastException otherwise.
        /// </summary>
        private static bool NameExists(IList list, IName excludedItem, string newName)
        {
            foreach (var item in list.Cast<IName>())
            {
                if (!ReferenceEquals(item, excludedItem) && item.Name == newName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Does the same check with no exclusion, for a candidate name that no item holds yet.
        /// </summary>
        private static bool NameExists(IList list, string excludedItem)
        {
            foreach (IName item in list)
            {
                if (item.Name == excludedItem)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
