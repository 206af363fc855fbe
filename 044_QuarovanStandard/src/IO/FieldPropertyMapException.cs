using System;
using System.Runtime.Serialization;

namespace Quarovan.Standard.IO
{
    /// <summary>
    /// Some field property map problem.
    /// </summary>
    [Serializable]
    public class FieldPropertyMapException : Exception
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public FieldPropertyMapException()
        {
        }

        /// <summary>
        /// Constructor that calls the base constructor.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public FieldPropertyMapException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor that calls the base constructor.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="inner">Inner exception.</param>
        public FieldPropertyMapException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Protected constructor that is called for serialzation.
        /// </summary>
        /// <param name="info">Serialiation info.</param>
        /// <param name="context">Serialization context.</param>
        protected FieldPropertyMapException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
