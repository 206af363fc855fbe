/*
 * Describes one state change: the key, the new value and, when known, the old value.
 */
using System;

namespace Quarovan.Standard.State
{
    public class StateChangedEventArgs: EventArgs
    {
        /// <summary>
        /// OldValue stays null with this constructor.
        /// </summary>
        public StateChangedEventArgs(string key, object newValue)
        {
            Key = key;
            NewValue = newValue;
        }

        public StateChangedEventArgs(string key, object newValue, object oldValue)
        {
            Key = key;
            NewValue = newValue;
            OldValue = oldValue;
        }

        public string Key { get; set; }

        public object NewValue { get; set; }

        public object OldValue { get; set; }
    }
}
