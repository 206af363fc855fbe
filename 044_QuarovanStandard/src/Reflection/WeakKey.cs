using System;

namespace Quarovan.Standard.Reflection
{
    /// <summary>
    /// Class containing a weak reference to a given key.
    /// </summary>
    [Serializable]
    public class WeakKey : WeakReference
    {
        public WeakKey(object key) : base(key) { }
        
        protected WeakKey(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Null once the key object has been garbage collected.
        /// </summary>
        public object Key
        {
            get { return Target; }
        }
    }
}
