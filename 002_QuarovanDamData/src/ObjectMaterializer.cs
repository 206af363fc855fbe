using System;
using System.Collections.Generic;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The setters that fill an object of type <typeparamref name="T"/> from texts, by key (e.g.
    /// the column names of an import file). A setter turns the text into its property's value.
    /// </summary>
    public class ObjectMaterializer<T>
    {
        private readonly Dictionary<string, Action<T, string>> setters = new Dictionary<string, Action<T, string>>();

        public int Count => setters.Count;

        /// <summary>
        /// The setter of the key.
        /// </summary>
        /// <exception cref="KeyNotFoundException">No setter has the key.</exception>
        public Action<T, string> this[string key] => setters[key];

        /// <exception cref="ArgumentException">A setter with the key is there already.</exception>
        public void Add(string key, Action<T, string> setter)
        {
            setters.Add(key, setter);
        }

        public bool Remove(string key)
        {
            return setters.Remove(key);
        }
    }
}
