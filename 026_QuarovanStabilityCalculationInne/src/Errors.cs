/*
 * Declares two exception classes with no members of their own, so callers can catch each kind
 * separately.
 */
using System;

namespace Quarovan.Stability.Calculation.Inner
{
    public class EDSoilError : Exception
    {
        public EDSoilError(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the caught exception as InnerException, so its stack trace survives the rewrap.
        /// </summary>
        public EDSoilError(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public class EDLayerError : Exception
    {
        public EDLayerError(string message) : base(message)
        {
        }

        public EDLayerError(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
