using System;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Raised when building the phreatic and pore-pressure lines fails. It adds no state of its
    /// own, so the inherited Exception serialization carries everything it holds. Deserialization
    /// needs the protected constructor to rebuild it.
    /// </summary>
    [Serializable]
    public class PLLinesCreatorException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PLLinesCreatorException" /> class.
        /// </summary>
        public PLLinesCreatorException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PLLinesCreatorException" /> class.
        /// </summary>
        /// <param name="message">The error message.</param>
        public PLLinesCreatorException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PLLinesCreatorException" /> class.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="inner">The inner exception.</param>
        public PLLinesCreatorException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PLLinesCreatorException" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected PLLinesCreatorException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
