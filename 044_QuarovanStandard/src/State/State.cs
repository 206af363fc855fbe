/*
 * A keyed state element with a string ID that survives serialization and tracks whether it has
 * changed since the last AcceptChanges. Each change reported through OnStateChanged sets
 * HasChanges, and only AcceptChanges clears it.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Quarovan.Standard.State
{
    [Serializable]
    public class State: StateElement, ISerializable
    {
        /// <summary>
        /// Without an ID, a new GUID string is used, so each such state gets its own ID.
        /// </summary>
        public State(): this(Guid.NewGuid().ToString())
        {
        }

        public State(string id)
        {
            ID = id;
        }

        protected State(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            ID = (string)info.GetValue("id", typeof(string));
        }

        public object this[string key]
        {
            get => base[key];
            set => base[key] = value;
        }

        [DefaultValue(false)]
        public bool HasChanges { get; private set; }

        public string ID { get; }

        public void AcceptChanges()
        {
            HasChanges = false;
        }
        
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The ID is stored under "id", the key the serialization constructor reads back.
            info.AddValue("id", ID);
        }
        
        protected override void OnStateChanged(StateChangedEventArgs e)
        {
            base.OnStateChanged(e);
            HasChanges = true;
        }
    }
}
