/*
 * Maps three keys to one value by nesting: an outer dictionary keyed by the first key holds a
 * two-key MultiDictionary for the other two. The indexer's setter creates inner dictionaries on
 * demand. The three-key Remove discards an inner dictionary once it is empty, so the outer
 * dictionary keeps only first keys that still lead to values.
 */
using System;
using System.Collections.Generic;

namespace Quarovan.Standard
{

    // use this class to manage dictionaries with a multi key
    // usage:
    // myMultiDictionary[key1][key2][key3]

    /// <summary>
    /// Combinable dictionary with three keys
    /// </summary>
    public class MultiDictionary3<T1, T2, T3, TU>
    {
        private Dictionary<T1, MultiDictionary<T2, T3, TU>> dictionary = new Dictionary<T1, MultiDictionary<T2, T3, TU>>();

        #region Methods

        public bool ContainsKey(T1 key1, T2 key2, T3 key3)
        {
            // The short-circuit avoids indexing the outer dictionary for an absent key1, which
            // would throw KeyNotFoundException.
            return dictionary.ContainsKey(key1) && dictionary[key1].ContainsKey(key2, key3);
        }

        public TU this[T1 key1, T2 key2, T3 key3]
        {
            get
            {
                if (ContainsKey(key1, key2, key3))
                {
                    return dictionary[key1][key2, key3];
                }
                else
                {
                    // A missing combination throws ArgumentException with all three keys in the
                    // message, rather than KeyNotFoundException.
                    throw new ArgumentException(string.Format("Key not found: {0}.{1}.{2}", key1, key2, key3));
                }
            }
            set
            {
                if (!dictionary.ContainsKey(key1))
                {
                    dictionary[key1] = new MultiDictionary<T2, T3, TU>();
                }
                dictionary[key1][key2, key3] = value;
            }
        }

        /// <summary>
        /// Drops every value stored under key1 at once. An absent key is ignored.
        /// </summary>
        public void Remove(T1 key1)
        {
            if(dictionary.ContainsKey(key1))
            {
                dictionary.Remove(key1);
            }
        }

        public void Remove(T1 key1, T2 key2, T3 key3)
        {
            if (dictionary.ContainsKey(key1))
            {
                dictionary[key1].Remove(key2, key3);
                // Pruning here keeps the outer dictionary free of empty inner dictionaries after
                // single removals.
                if (dictionary[key1].IsEmpty())
                {
                    dictionary.Remove(key1);
                }
            }
        }

        public void Clear()
        {
            dictionary.Clear();
        }

        #endregion
    }
}
