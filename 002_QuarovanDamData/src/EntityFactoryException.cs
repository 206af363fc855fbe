/*
 * An exception type whose four constructors pass straight to System.Exception; the protected
 * serialization constructor and Serializable attribute let instances be serialized and rebuilt.
 */
using System;
using System.Runtime.Serialization;

namespace Quarovan.Dam.Data
{
    [Serializable]
    public class EntityFactoryException : Exception
    {
        public EntityFactoryException()
        {
        }

        public EntityFactoryException(string message) : base(message)
        {
        }

        public EntityFactoryException(string message, Exception inner) : base(message, inner)
        {
        }

        protected EntityFactoryException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
