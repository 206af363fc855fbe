/*
 * Stores values under pairs of keys as a map from the first key to an inner map from the second
 * key to the value. The indexer's setter creates an inner map the first time a first key is used.
 * Remove(key1, key2) drops an inner map once it is empty, so every inner map holds at least one
 * pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Standard
{
    // use this class to manage dictionaries with a double key
    // usage:
    // myMultiDictionary[key1, key2]

    public class MultiDictionary<T1, T2, TU>
    {
        private readonly Dictionary<T1, Dictionary<T2, TU>> dictionary = new Dictionary<T1, Dictionary<T2, TU>>();

        public bool ContainsKey(T1 key1)
        {
            return dictionary.ContainsKey(key1);
        }

        public bool ContainsKey(T1 key1, T2 key2)
        {
            // TryGetValue comes first, so a missing first key gives false instead of failing on
            // the inner lookup.
            return dictionary.TryGetValue(key1, out var inner) && inner.ContainsKey(key2);
        }

        public TU this[T1 key1, T2 key2]
        {
            get
            {
                if (ContainsKey(key1, key2))
                {
                    return dictionary[key1][key2];
                }
                // A missing pair throws ArgumentException rather than returning a default; for
                // keys "a" and 3 the message is "Key not found: a.3".
                throw new ArgumentException(string.Format("Key not found: {0}.{1}", key1, key2));
            }
            set
            {
                if (!dictionary.ContainsKey(key1))
                {
                    dictionary[key1] = new Dictionary<T2, TU>();
                }
                dictionary[key1][key2] = value;
            }
        }

        /// <summary>
        /// All values, for all key pairs.
        /// </summary>
        public IEnumerable<TU> Values => dictionary.Values.SelectMany(d => d.Values);

        public void Remove(T1 key1)
        {
            dictionary.Remove(key1);
        }

        public void Remove(T1 key1, T2 key2)
        {
            if (dictionary.TryGetValue(key1, out var inner))
            {
                inner.Remove(key2);
                // Dropping the emptied inner map keeps ContainsKey(key1) and IsEmpty true only
                // while a pair remains under that key.
                if (inner.Count == 0)
                {
                    dictionary.Remove(key1);
                }
            }
        }

        public bool IsEmpty()
        {
            // Counting first keys is enough because no inner map is left empty.
            return dictionary.Count == 0;
        }

        public void Clear()
        {
            dictionary.Clear();
        }
    }
}
