/*
 * Takes a snapshot of an object's state and writes a snapshot back. GetState returns an object[]
 * for a list, a DictionaryEntry[] for a dictionary, and otherwise a Hashtable mapping property
 * names to values, turning list and dictionary property values into those same arrays. SetState
 * expects exactly these shapes, restores collections by clearing and refilling the existing
 * instances, and reports changes through DataEventPublisher. Snapshots copy collection contents
 * only, so the items themselves stay shared with the subject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard.State
{
    public class StateSupport
    {
        public static object GetState(object subject, params string[] properties)
        {
            if (subject is IState state)
            {
                return state.GetState(properties);
            }

            if (subject is IList list)
            {
                return GetListState(list);
            }

            if (subject is IDictionary dictionary)
            {
                return GetDictionaryState(dictionary);
            }

            // An empty properties list means every public property. Names that match no property
            // are dropped by the support check.
            IEnumerable<PropertyInfo> propertyInfos = GetSupportedPropertyInfos(subject.GetType(), properties);

            var subjectState = new Hashtable();
            foreach (PropertyInfo propertyInfo in propertyInfos)
            {
                var value = propertyInfo.GetValue(subject, null);
                
                // ArrayList is tested before IList because it is also an IList, and both branches
                // produce an object[] copy.
                if (value is ArrayList arrayList)
                {
                    object[] values = arrayList.ToArray();
                    subjectState[propertyInfo.Name] = values;
                }
                else if (value is IList valueList)
                {
                    subjectState[propertyInfo.Name] = GetListState(valueList);
                }
                else if (value is IDictionary valueDictionary)
                {
                    subjectState[propertyInfo.Name] = GetDictionaryState(valueDictionary);
                }
                else
                {
                    // Other values, including null, are stored as they are; a collection property
                    // that is null lands here too.
                    subjectState[propertyInfo.Name] = value;
                }
            }

            return subjectState;
        }

        public static void SetState(object subject, object state, params string[] properties)
        {
            if (subject is IState stateSubject)
            {
                stateSubject.SetState(state, properties);
            }
            else
            {
                if (subject is IList)
                {
                    // The state must be the object[] that GetState made for a list, or the cast
                    // throws. A null state leaves the list empty.
                    SetListState((IList) subject, (object[]) state);
                    DataEventPublisher.DataListModified(subject);
                    return;
                }

                if (subject is IDictionary)
                {
                    // A dictionary subject is refilled without publishing any event, unlike a list
                    // subject.
                    SetDictionaryState((IDictionary) subject, (DictionaryEntry[]) state);
                    return;
                }

                var stateTable = (Hashtable) state;
                Type type = subject.GetType();

                // Keys that name no property of the subject's type, or an unsupported one, are
                // skipped.
                foreach (string propertyKey in stateTable.Keys)
                {
                    PropertyInfo property = type.GetProperty(propertyKey);
                    if (IsPropertySupported(property))
                    {
                        var propertyValue = subject.GetType().GetProperty(propertyKey).GetValue(subject, null);

                        // An ArrayList property is refilled in place, and no event is published
                        // for it.
                        if (propertyValue is ArrayList arrayList)
                        {
                            object[] values = (object[])stateTable[propertyKey];
                            ArrayList propertyArrayList = arrayList;
                            propertyArrayList.Clear();
                            propertyArrayList.AddRange(values);
                        }
                        else if (propertyValue is IList valueList)
                        {
                            // Other lists keep their instance: they are cleared and refilled, then
                            // both a list change and a property change are published.
                            var propertyList = valueList;
                            var stateList = (object[])stateTable[propertyKey];
                            SetListState(propertyList, stateList);
                            DataEventPublisher.DataListModified(propertyList);
                            DataEventPublisher.AfterChange(subject, propertyKey);
                        }
                        else if (propertyValue is IDictionary)
                        {
                            // Dictionaries are refilled in place, and only the property change is
                            // published.
                            var propertyDictionary = propertyValue as IDictionary;
                            var valuePairs = (DictionaryEntry[])stateTable[propertyKey];
                            SetDictionaryState(propertyDictionary, valuePairs);
                            DataEventPublisher.AfterChange(subject, propertyKey);
                        }
                        else if (property.CanWrite)
                        {
                            // Plain values, and collection properties that are currently null, are
                            // assigned through the setter. A read-only plain property is left as
                            // it is.
                            property.SetValue(subject, stateTable[propertyKey], null);
                        }
                    }
                }
            }
        }

        private static IEnumerable<PropertyInfo> GetSupportedPropertyInfos(Type type, ICollection<string> properties)
        {
            // Type.GetProperty finds public properties only and returns null for unknown names.
            IEnumerable<PropertyInfo> propertyInfos = properties.Count == 0
                ? new List<PropertyInfo>(type.GetProperties())
                : properties.Select(type.GetProperty);

            return propertyInfos.Where(IsPropertySupported);
        }

        private static bool IsPropertySupported(PropertyInfo property)
        {
            // Indexers, named Item, are excluded because they need arguments. A collection
            // property may be read-only because its contents are restored in place, while any
            // other property must be writable.
            return property != null
                   && !property.Name.Equals("Item")
                   && property.CanRead
                   && (typeof(IList).IsAssignableFrom(property.PropertyType)
                       || typeof(IDictionary).IsAssignableFrom(property.PropertyType)
                       || property.CanWrite);
        }

        private static DictionaryEntry[] GetDictionaryState(IDictionary dictionary)
        {
            var dictionaryEntry = new DictionaryEntry[dictionary.Count];
            var position = 0;
            foreach (DictionaryEntry entry in dictionary)
            {
                dictionaryEntry[position++] = entry;
            }

            return dictionaryEntry;
        }

        private static object[] GetListState(IList list)
        {
            var values = new object[list.Count];
            var position = 0;
            foreach (object value in list)
            {
                values[position++] = value;
            }

            return values;
        }

        private static void SetDictionaryState(IDictionary collection, IEnumerable<DictionaryEntry> values)
        {
            // Clearing first makes the dictionary match the snapshot exactly; Add throws if the
            // entries repeat a key.
            collection.Clear();
            foreach (DictionaryEntry value in values)
            {
                collection.Add(value.Key, value.Value);
            }
        }

        private static void SetListState(IList collection, IEnumerable<object> values)
        {
            collection.Clear();
            // A null snapshot is treated as empty, so the list ends up cleared.
            if (values != null)
            {
                foreach (object value in values)
                {
                    collection.Add(value);
                }
            }
        }
    }
}
