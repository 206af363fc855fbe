/*
 * Exception type for state errors, with the usual message, inner-exception and serialization
 * constructors, so it can be serialized like other exceptions.
 */
using System;
using System.Runtime.Serialization;

namespace Quarovan.Standard.State
{
    [Serializable]
    public class StateException: Exception
    {
        public StateException()
        {
        }

        public StateException(string message) : base(message)
        {
        }

        public StateException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected StateException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }
    }
}
