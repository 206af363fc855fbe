/*
 * Captures an object's data as a snapshot and writes a snapshot back, using reflection unless the
 * object implements IState. GetState and SetState test the subject in the same order, so a
 * snapshot must go back to an object of the same kind: an IList pairs with an object[], an
 * IDictionary with a DictionaryEntry[], and any other object with a Hashtable keyed by property
 * name. Collection properties are copied into arrays on capture and refilled in place on restore.
 * Restores of IList data publish events through DataEventPublisher, except when an ArrayList
 * property is restored.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard.State
{
    internal class StateSupport
    {
        /// <summary>
        /// With no property names, every public property that passes IsPropertySupported is
        /// captured; otherwise only the named ones, and unknown names are dropped because
        /// GetProperty yields null. Collection values are copied into new arrays, so later changes
        /// to the live collection leave the snapshot alone; the elements themselves are not copied.
        /// </summary>
        public static object GetState(object subject, params string[] properties)
        {
            if (subject is IState)
            {
                return ((IState)subject).GetState(properties);
            }
            if (subject is IList)
            {
                return GetListState((IList)subject);
            }
            if (subject is IDictionary)
            {
                return GetDictionaryState((IDictionary)subject);
            }
            IEnumerable<PropertyInfo> propertyInfos = GetSupportedPropertyInfos(subject.GetType(), properties);
            Hashtable state = new Hashtable();
            foreach (PropertyInfo propertyInfo in propertyInfos)
            {
                object value = propertyInfo.GetValue(subject, null);
                // ArrayList is tested before IList because it is an IList too; both branches store
                // a flat object[] copy.
                if (value is ArrayList)
                {
                    object[] arrayListState = ((ArrayList)value).ToArray();
                    state[propertyInfo.Name] = arrayListState;
                    continue;
                }
                if (value is IList)
                {
                    state[propertyInfo.Name] = GetListState(value as IList);
                    continue;
                }
                if (value is IDictionary)
                {
                    state[propertyInfo.Name] = GetDictionaryState(value as IDictionary);
                    continue;
                }
                state[propertyInfo.Name] = value;
            }
            return state;
        }

        /// <summary>
        /// For plain objects, Hashtable keys that do not name a supported property are ignored, and
        /// read-only non-collection properties are skipped without error. The casts assume the
        /// state came from GetState for the same kind of subject; any other shape throws
        /// InvalidCastException.
        /// </summary>
        public static void SetState(object subject, object state, params string[] properties)
        {
            if (subject is IState)
            {
                ((IState)subject).SetState(state, properties);
            }
            else if (subject is IList)
            {
                SetListState((IList)subject, (object[])state);
                // Raised with no objects, so listeners learn that the list changed without being
                // told which items changed.
                DataEventPublisher.DataListModified(subject, new object[0]);
            }
            else if (subject is IDictionary)
            {
                SetDictionaryState((IDictionary)subject, (DictionaryEntry[])state);
            }
            else
            {
                Hashtable values = (Hashtable)state;
                var type = subject.GetType();

                foreach (string s in values.Keys)
                {
                    PropertyInfo propertyInfo = type.GetProperty(s);
                    if (IsPropertySupported(propertyInfo))
                    {
                        // Collection properties are refilled in place rather than replaced, so
                        // every holder of that collection instance sees the restored contents, and
                        // collections without a setter can still be restored.
                        object currentVal = subject.GetType().GetProperty(s).GetValue(subject, null);
                        if (currentVal is ArrayList)
                        {
                            // ArrayList restores publish no events, unlike the IList branch below.
                            object[] o = (object[])values[s];
                            var arrayList = (ArrayList)currentVal;
                            arrayList.Clear();
                            arrayList.AddRange(o);
                            continue;
                        }

                        if (currentVal is IList)
                        {
                            var list = currentVal as IList;
                            object[] o = (object[])values[s];
                            SetListState(list, o);
                            // The list first reports its own modification, then the owner reports
                            // property s as changed.
                            DataEventPublisher.DataListModified(list, new object[0]);
                            DataEventPublisher.AfterChange(subject, new object[] { s });
                            continue;
                        }

                        if (currentVal is IDictionary)
                        {
                            DictionaryEntry[] o = (DictionaryEntry[])values[s];
                            var dict = currentVal as IDictionary;
                            SetDictionaryState(dict, o);
                            DataEventPublisher.AfterChange(subject, new object[] { s });
                            continue;
                        }

                        if (propertyInfo.CanWrite)
                        {
                            propertyInfo.SetValue(subject, values[s], null);
                        }
                    }
                }
            }
        }

        private static IEnumerable<PropertyInfo> GetSupportedPropertyInfos(System.Type type, ICollection<string> properties)
        {
            IEnumerable<PropertyInfo> enumerablePropertyInfos = properties.Count == 0
                                                                    ? new List<PropertyInfo>(type.GetProperties())
                                                                    : properties.Select(type.GetProperty);

            return enumerablePropertyInfos.Where(IsPropertySupported);
        }

        private static bool IsPropertySupported(PropertyInfo property)
        {
            // Indexers named Item are excluded because GetValue with no index arguments throws for
            // them. Collection properties qualify without a setter since they are restored in
            // place; any other property needs a setter.
            return property != null && 
                   !property.Name.Equals("Item") && 
                   property.CanRead && 
                   (typeof(IList).IsAssignableFrom(property.PropertyType) || 
                    typeof(IDictionary).IsAssignableFrom(property.PropertyType) || property.CanWrite);
        }

        private static DictionaryEntry[] GetDictionaryState(IDictionary dictionary)
        {
            // The array is sized from Count before enumerating, so the dictionary must not change
            // during the copy.
            int count = dictionary.Count;
            var state = new DictionaryEntry[count];

            int index = 0;
            foreach (DictionaryEntry item in dictionary)
            {
                state[index++] = item;
            }
            return state;
        }

        private static object[] GetListState(IList list)
        {
            int count = list.Count;
            object[] state = new object[count];

            int index = 0;
            foreach (object item in list)
            {
                state[index++] = item;
            }
            return state;
        }

        private static void SetDictionaryState(IDictionary collection, IEnumerable<DictionaryEntry> values)
        {
            // Cleared before adding, so a state with duplicate keys makes Add throw after the old
            // entries are already gone.
            collection.Clear();

            foreach (DictionaryEntry valuePair in values)
            {
                collection.Add(valuePair.Key, valuePair.Value);
            }
        }

        private static void SetListState(IList collection, IEnumerable<object> values)
        {
            collection.Clear();
            // A null state leaves the list empty instead of throwing.
            if (values != null)
            {
                foreach (object o in values)
                {
                    collection.Add(o);
                }
            }
        }
    }
}
