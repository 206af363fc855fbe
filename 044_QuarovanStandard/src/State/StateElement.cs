/*
 * Keeps named values and raises StateChanged when setting a key changes its value. Serialization
 * writes each value under its key with the "value." prefix. The deserializing constructor reads
 * back only entries with that prefix, so entries that an override of GetObjectData adds under
 * other names stay out of the values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quarovan.Standard.State
{
    /// <summary>
    /// A set of named values. Setting a different value raises StateChanged.
    /// </summary>
    [Serializable]
    public class StateElement : ISerializable
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public StateElement()
        {
        }

        protected StateElement(SerializationInfo info, StreamingContext context)
        {
            foreach (SerializationEntry entry in info)
            {
                if (entry.Name.StartsWith(ValuePrefix))
                {
                    // Strips the prefix, so an entry "value.Depth" becomes the key "Depth".
                    values[entry.Name.Substring(ValuePrefix.Length)] = entry.Value;
                }
            }
        }

        private const string ValuePrefix = "value.";

        public event EventHandler<StateChangedEventArgs> StateChanged;

        /// <summary>
        /// The value stored under the key; null when there is none.
        /// </summary>
        public object this[string key]
        {
            get { return values.TryGetValue(key, out var value) ? value : null; }
            set
            {
                // The old value comes from the getter, so a missing key counts as null: setting
                // null on it stores the key but raises no event.
                var oldValue = this[key];
                values[key] = value;
                // Equals(object, object) compares boxed values by value, so setting 5 over 5
                // raises nothing.
                if (!Equals(oldValue, value))
                {
                    OnStateChanged(new StateChangedEventArgs(key, value, oldValue));
                }
            }
        }

        public IEnumerable<string> Keys => values.Keys;

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            foreach (var pair in values)
            {
                info.AddValue(ValuePrefix + pair.Key, pair.Value);
            }
        }

        protected virtual void OnStateChanged(StateChangedEventArgs e)
        {
            StateChanged?.Invoke(this, e);
        }
    }
}
