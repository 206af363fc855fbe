/*
 * Signals that an entity already exists. Its four constructors pass straight to System.Exception,
 * and the protected serialization constructor with the Serializable attribute lets instances be
 * serialized and rebuilt.
 */
using System;
using System.Runtime.Serialization;

namespace Quarovan.Dam.Data
{
    [Serializable]
    public class EntityAlreadyExistException : Exception
    {
      
        public EntityAlreadyExistException()
        {
        }

      
        public EntityAlreadyExistException(string message) : base(message)
        {
        }

     
        public EntityAlreadyExistException(string message, Exception inner) : base(message, inner)
        {
        }

      
        protected EntityAlreadyExistException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
