/*
 * Maps double arrays to reference values by bucketing on NumericSupport.GetHashCode and confirming
 * each match with NumericSupport.XEqual. A hash that holds one entry lives in values. Once two
 * unequal arrays share a hash, both move into a list in lists and the values entry is removed, so
 * a hash is in at most one of the two tables. Reads return null when no equal array is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.SearchAlgorithms
{
    /// <summary>
    /// Alternative for a Dictionary where the Key is an array of doubles.
    /// Hash codes are cached, for faster lookup.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ArrayDictionary<T> where T : class
    {
        /// <summary>
        /// Holds the single entry for a hash that no other stored array shares.
        /// </summary>
        private readonly Dictionary<int, Tuple<double[], T>> values = new Dictionary<int, Tuple<double[], T>>();
        /// <summary>
        /// Holds the buckets for hashes shared by unequal arrays, with entries kept in insertion
        /// order.
        /// </summary>
        private readonly Dictionary<int, List<Tuple<double[], T>>> lists = new Dictionary<int, List<Tuple<double[], T>>>();

        public T this[params double[] array]
        {
            get
            {
                int key = NumericSupport.GetHashCode(array);
                if (values.ContainsKey(key))
                {
                    // A matching hash is not enough: an unequal array with the same hash yields
                    // null here.
                    return NumericSupport.XEqual(values[key].Item1, array) ? values[key].Item2 : null;
                }
                if (lists.ContainsKey(key))
                {
                    foreach (Tuple<double[], T> tuple in lists[key])
                    {
                        if (NumericSupport.XEqual(tuple.Item1, array))
                        {
                            return tuple.Item2;
                        }
                    }
                }
                return null;
            }
            set
            {
                int key = NumericSupport.GetHashCode(array);
                // The first array with this hash goes into values, not into a list.
                if (!values.ContainsKey(key) && !lists.ContainsKey(key))
                {
                    values[key] = new Tuple<double[], T>(array, value);
                    return;
                }
                if (lists.ContainsKey(key))
                {
                    // Replaces the entry of an equal array already in the bucket, or appends a new
                    // one otherwise.
                    int index = lists[key].FindIndex(t => NumericSupport.XEqual(t.Item1, array));
                    if (index >= 0)
                    {
                        lists[key][index] = new Tuple<double[], T>(array, value);
                        return;
                    }
                    lists[key].Add(new Tuple<double[], T>(array, value));
                    return;
                }
                if (values.ContainsKey(key))
                {
                    var a = values[key];
                    var b = new Tuple<double[], T>(array, value);
                    if (NumericSupport.XEqual(a.Item1, array))
                    {
                        values[key] = b;
                        return;
                    }
                    // On a collision between unequal arrays, the existing entry and the new one
                    // move together into a new list.
                    lists[key] = new List<Tuple<double[], T>>();
                    lists[key].Add(a);
                    lists[key].Add(b);
                    values.Remove(key);
                }
            }
        }
        public void Clear()
        {
            values.Clear();
            lists.Clear();
        }

        /// <summary>
        /// Removes the entry whose array is XEqual to the given one. A list that becomes empty
        /// stays in lists, so later sets for that hash append to it.
        /// </summary>
        public void Remove(params double[] array)
        {
            int key = NumericSupport.GetHashCode(array);
            if (values.ContainsKey(key))
            {
                if (NumericSupport.XEqual(values[key].Item1, array))
                {
                    values.Remove(key);
                }
            }
            else if (lists.ContainsKey(key))
            {
                // Iterates over a copy because the list is changed inside the loop.
                foreach (var item in lists[key].ToArray())
                {
                    if (NumericSupport.XEqual(item.Item1, array))
                    {
                        lists[key].Remove(item);
                    }
                }
            }
        }
    }
}
