/*
 * Event payload for a change to one keyed value: the key, the new value and, with the
 * three-argument constructor, the previous value. With the two-argument constructor OldValue stays
 * null, so a handler cannot tell a missing old value from a real null. All three properties are
 * settable after construction.
 */
using System;

namespace Quarovan.Standard.State
{
    internal class StateChangedEventArgs : EventArgs
    {
        private string key;
        private object newValue;
        private object oldValue;

        public StateChangedEventArgs(string key, object newValue)
        {
            this.key = key;
            this.newValue = newValue;
        }

        public StateChangedEventArgs(string key, object newValue, object oldValue)
        {
            this.key = key;
            this.newValue = newValue;
            this.oldValue = oldValue;
        }

        public string Key
        {
            get
            {
                return key;
            }
            set
            {
                key = value;
            }
        }

        public object NewValue
        {
            get
            {
                return newValue;
            }
            set
            {
                newValue = value;
            }
        }

        public object OldValue
        {
            get
            {
                return oldValue;
            }
            set
            {
                oldValue = value;
            }
        }
    }
}
