/*
 * Declares a serializable exception type that adds no state of its own and only passes a message,
 * inner exception or serialization data on to Exception.
 */
using System;

namespace Quarovan.DamEngine.Calculators.PlLinesCreator
{
    [Serializable]
    public class PLLinesCreatorException : Exception
    {
        public PLLinesCreatorException()
        {
        }

        public PLLinesCreatorException(string message) : base(message)
        {
        }

        public PLLinesCreatorException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Rebuilds the exception from stored serialization data, as the Serializable attribute
        /// expects.
        /// </summary>
        protected PLLinesCreatorException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
