/*
 * Stores values under a pair of keys by wrapping both keys in one KeyValuePair, which serves as
 * the key of an inner Dictionary. The order of the keys matters, so (a, b) and (b, a) are separate
 * entries.
 */
using System.Collections.Generic;

namespace Quarovan.Geo.Common.Standard
{
    /// <summary>
    /// A dictionary with a pair of keys.
    /// </summary>
    public class MultiDictionary<TKey1, TKey2, TValue>
    {
        private readonly Dictionary<KeyValuePair<TKey1, TKey2>, TValue> items = new Dictionary<KeyValuePair<TKey1, TKey2>, TValue>();

        public TValue this[TKey1 key1, TKey2 key2]
        {
            // Throws KeyNotFoundException when the pair was never set; use ContainsKey first where
            // that can happen.
            get { return items[new KeyValuePair<TKey1, TKey2>(key1, key2)]; }
            // Adds the pair, or overwrites its earlier value.
            set { items[new KeyValuePair<TKey1, TKey2>(key1, key2)] = value; }
        }

        public IEnumerable<TValue> Values => items.Values;

        public bool ContainsKey(TKey1 key1, TKey2 key2)
        {
            return items.ContainsKey(new KeyValuePair<TKey1, TKey2>(key1, key2));
        }

        public void Clear()
        {
            items.Clear();
        }
    }
}
