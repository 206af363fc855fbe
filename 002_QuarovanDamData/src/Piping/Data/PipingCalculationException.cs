using System;

namespace Quarovan.Piping.Data
{
    /// <summary>
    /// Raised when the input of a piping calculation is out of range.
    /// </summary>
    public class PipingCalculationException : Exception
    {
        public PipingCalculationException(string message) : base(message)
        {
        }
    }
}
