using System;

namespace Quarovan.DamPiping.SellmeijerVNKCalculator
{
    /// <summary>
    /// Error raised when a piping calculation fails. The Serializable attribute relies on the
    /// protected serialization constructor, because deserializing this exception fails without it.
    /// Any field added later must also be saved and restored through SerializationInfo.
    /// </summary>
    [Serializable]
    public class PipingCalculationException : Exception
    {
        /// <summary>
        /// Constructor of the exception.
        /// </summary>
        public PipingCalculationException()
        {

        }
 
        /// <summary>
        /// Constructor of the exception.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public PipingCalculationException(string message) 
            : base(message)
        {

        }

        /// <summary>
        /// Constructor of the exception.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="inner">Inner exception which invoked this exception.</param>
        public PipingCalculationException(string message, Exception inner) 
            : base(message, inner)
        {

        }

        /// <summary>
        /// Constructor of the exception.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context"> Streaming context.</param>
        protected PipingCalculationException(System.Runtime.Serialization.SerializationInfo info,
                                             System.Runtime.Serialization.StreamingContext context) 
            : base(info, context)
        {

        }
    }
}
