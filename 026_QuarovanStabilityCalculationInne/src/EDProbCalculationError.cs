/*
 * Exception type that carries either a message alone or a message plus the inner exception that
 * caused it.
 */
using System;

namespace Quarovan.Stability.Calculation.Inner
{
    public class EDProbCalculationError : Exception
    {
        public EDProbCalculationError(string message)
            : base(message)
        { }

        public EDProbCalculationError(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
